/*
 * Holds the game's audio sources and plays them on request; the die sound is picked at random from
 * three.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {

	public AudioSource bonusCollectSound;
	public AudioSource swordSwipeSound;
	public AudioSource DangerObjectDieSound1;
	public AudioSource DangerObjectDieSound2;
	public AudioSource DangerObjectDieSound3;
	
	public void Play_bonusCollectSound ()
	{
		// Stopping first makes each call start the clip over from the beginning.
		bonusCollectSound.Stop();
		bonusCollectSound.Play();
	}
	
	public void Play_SwordSwipeSound ()
	{
		swordSwipeSound.Stop();
		swordSwipeSound.Play();
	}
	
	public void Play_DangerObjectDieSound ()
	{
		// Integer Random.Range excludes the upper bound, so randomNum is 0, 1 or 2, each equally
		// likely.
		int randomNum = Random.Range(0, 3);
		
		if (randomNum == 0)
		{
			DangerObjectDieSound1.Play();
		}
		else if (randomNum == 1)
		{
			DangerObjectDieSound2.Play();
		}
		else if (randomNum == 2)
		{
			DangerObjectDieSound3.Play();
		}
	}
}
