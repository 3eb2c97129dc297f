/*
 * On a tap, casts a ray from the main camera and loads the main menu if the hit collider is named
 * back.
 */
using UnityEngine;

public class Script : MonoBehaviour 
{
	Ray ray;
	RaycastHit rayCastHit;
	
	void Update () 
	{				
		
		if (Input.GetMouseButtonDown(0))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast (ray, out rayCastHit ))
				
				if (rayCastHit.collider.name == "back")
				{
					Application.LoadLevel("mainmenu");
				}
		}
	}
}
