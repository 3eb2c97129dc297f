/*
 * Draws a full-screen instructions image; a tap opens the next instructions scene and Escape
 * returns to the main menu.
 */
using UnityEngine;

public class InstructionsScreen : MonoBehaviour
{
	public Texture2D aTexture;
	
	void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), aTexture);
	
		if (Input.GetMouseButtonDown(0))
		{
			Application.LoadLevel("Instructions2");
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) // for android back button
		{
			Application.LoadLevel("acc_mainMenuScene");
		}
	}
}
