/*
 * Skins the sword with a purchased texture at start. When it touches a DangerObject, it replays
 * the swing animation, shows the trail and plays the swipe sound, then hides the trail 0.3 seconds
 * after the last hit.
 */
using UnityEngine;

public class Sword : MonoBehaviour {

	public Animation swordImageAnimation;
	
	public GameObject swordTrail;
	public GameObject SwordObject;
	
	public Texture CricketBat;
	public Texture Crowbar;
	public Texture Hammer;
	public Texture HandAxe;
	public Texture Drumstick;
	public Texture Saber;
	
	public Sounds sounds;
	
	/// <summary>
	/// Each purchase is checked in this order and each match overwrites _MainTex, so with several
	/// bought the last match wins, saber above all. With none bought, the material keeps its own
	/// texture.
	/// </summary>
	void Start ()
	{
		AndroidPurchases.Load();
		
		if (AndroidPurchases.HasPurchased("cricketbat"))
		{
			SwordObject.renderer.material.SetTexture("_MainTex", CricketBat);
		}
		
		if (AndroidPurchases.HasPurchased("crowbar"))
		{
			SwordObject.renderer.material.SetTexture("_MainTex", Crowbar);
		}

		if (AndroidPurchases.HasPurchased("hammer"))
		{
			SwordObject.renderer.material.SetTexture("_MainTex", Hammer);
		}

		if (AndroidPurchases.HasPurchased("handaxe"))
		{
			SwordObject.renderer.material.SetTexture("_MainTex", HandAxe);
		}
	
		if (AndroidPurchases.HasPurchased("drumstick"))
		{
			SwordObject.renderer.material.SetTexture("_MainTex", Drumstick);
		}
		
		if (AndroidPurchases.HasPurchased("saber"))
		{
			SwordObject.renderer.material.SetTexture("_MainTex", Saber);
		}
		
	}	
	
	
	/// <summary>
	/// Only colliders tagged DangerObject react. Cancelling the pending reset first makes each new
	/// hit restart the 0.3 second window, so rapid hits keep the trail on.
	/// </summary>
	void OnTriggerEnter (Collider collision)
	{
		if (collision.tag == "DangerObject")
		{
			CancelInvoke("TurnOffSwordTrailAndResetAnimation");
			swordImageAnimation.Stop();
			swordImageAnimation.Play();
			
			swordTrail.SetActiveRecursively(true);
			
			Invoke("TurnOffSwordTrailAndResetAnimation", 0.3f);
			
			sounds.Play_SwordSwipeSound();
		}
	}
	
	/// <summary>
	/// Run by name through Invoke; stops the animation and hides the trail.
	/// </summary>
	void TurnOffSwordTrailAndResetAnimation ()
	{
		swordImageAnimation.Stop();
	
		swordTrail.SetActiveRecursively(false);
	}
}
