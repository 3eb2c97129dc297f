/*
 * Caps the frame rate at 60, then opens the main menu three seconds after starting.
 */
using UnityEngine;

public class LogoScene : MonoBehaviour {
	
	void Start ()
	{
		Application.targetFrameRate = 60;
		Invoke("LoadMainMenu", 3);
	}
	
	void LoadMainMenu ()
	{
		Application.LoadLevel("mainmenu");
	}
}
