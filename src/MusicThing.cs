/*
 * Keeps this GameObject alive when new scenes load.
 */
using UnityEngine;

public class MusicThing : MonoBehaviour {

	void Awake ()
	{
		DontDestroyOnLoad(transform.gameObject);
	}
}
