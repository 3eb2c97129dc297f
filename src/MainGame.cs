/*
 * Runs one level and handles screen taps. Start restores the saved level number and carried-over
 * score from PlayerPrefs, then reads the character's height every 0.1 seconds to show the distance
 * left. Score rises through the bonus and kill methods and is kept in the static scoreInGame.
 * Reaching the target height calls LevelComplete, which raises the saved level and stores the
 * score for the next run. GameOver saves a new best score and resets both saved values to level 1
 * and zero. Taps are routed by the name of the collider hit by a ray from the camera.
 */
using UnityEngine;

public class MainGame : MonoBehaviour {
	
	/// <summary>
	/// Reused on each tap for the screen ray and what it hit.
	/// </summary>
	Ray ray;
	RaycastHit rayCastHit;
	
	/// <summary>
	/// Static, so the value lives on the class and survives scene loads until Start overwrites it
	/// from PlayerPrefs.
	/// </summary>
	[System.NonSerialized]
	static public int scoreInGame;
	
	public TextMesh scoreInGame3DText;
	
	public TextMesh bestScore3DText;
	
	public GameObject PostGamePopUp;
	
	public GameObject exitGameButton;
	
	public int scoreGivenForBonusObject = 50;
	
	public int scoreGivenForDangerObjectKill = 100;
	
	public Sounds soundsObject;
	
	public TextMesh DistanceInGame3DText;
	
	public Transform CharacterAndMainCameraTransform;
	
	public GameObject LevelCompletePopUp;
	
	public TextMesh levelNumber3DText;
	
	/// <summary>
	/// Height the character must reach; with 100, the level ends once the whole-number y reaches
	/// 100.
	/// </summary>
	public int distanceNeededToCompleteLevel = 100;
	
	void Start ()
	{
		// Hidden at start so the popup only appears when GameOver turns it on.
		PostGamePopUp.SetActiveRecursively(false);
		
		// the update distance ran function is invoked repeatedly after a delay of 0.1 seconds (and is repeated every 0.1 seconds from that moment on)
		InvokeRepeating("UpdateDistanceRan", 0.1f, 0.1f);
		
		// A missing key reads as 0, so a fresh install lands here.
		if (PlayerPrefs.GetInt("acc_levelNumber") <= 0) // this condition will become true for the first the player plays the game
		{
			PlayerPrefs.SetInt("acc_levelNumber", 1);
		}
		
		levelNumber3DText.text = PlayerPrefs.GetInt("acc_levelNumber").ToString();
		
		// A missing key reads 0, so the first level starts from zero.
		scoreInGame = PlayerPrefs.GetInt("scoreFromPreviousLevel"); // for levels beyond level 1, the player retains the score from previous level
		scoreInGame3DText.text = scoreInGame.ToString();
	}
	
	void Update ()
	{
		// Casts a ray from the main camera through the pointer and acts on the first collider hit,
		// matched by its GameObject name; a miss does nothing.
		if (Input.GetMouseButtonDown(0))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast (ray, out rayCastHit ))
				
				if (rayCastHit.collider.name == "playAgainButton")
				{
					Application.LoadLevel("acc_mainGameScene");
				}
				
				else if (rayCastHit.collider.name == "leaderboardsButton")
				{
					Showleaderboards();
				}
				
				else if (rayCastHit.collider.name == "rateGameButton")
				{
					ShowRateGameLink();
				}
				
				else if (rayCastHit.collider.name == "exitGameButton")
				{
					DoExitGame();
				}
				
				else if (rayCastHit.collider.name == "playAgainButton")
				{
					Application.LoadLevel("acc_mainGameScene");
				}
				
				else if (rayCastHit.collider.name == "removeAds")
				{
					Application.OpenURL("http://links.example/removeads");
				}
				
				else if (rayCastHit.collider.name == "title")
				{
					// Returning here skips the Escape and Space checks below for that frame.
					return;
				} 
				
				else if (rayCastHit.collider.name == "playButton")
				{
					Application.LoadLevel("acc_mainGameScene");
				}
				
				else if (rayCastHit.collider.name == "facebook")
				{
					Application.OpenURL("https://social.example/studio");
				}
				else if (rayCastHit.collider.name == "ecg")
				{
					Application.OpenURL("http://studio.example/");
				}
				
				else if (rayCastHit.collider.name == "htp")
				{
					Application.LoadLevel("example");
				}
				
				else if (rayCastHit.collider.name == "shop")
				{
					Application.LoadLevel("shop");
				}
		}
		
		
		// Because of the else, Escape wins over Space in the same frame; Space pauses the editor
		// through Debug.Break.
		if (Input.GetKeyDown(KeyCode.Escape)) // for android back button
		{
			Application.LoadLevel("acc_mainMenuScene");
		}
		
		else if (Input.GetKeyDown(KeyCode.Space))
		{
			Debug.Break();
		}
	}
	
	/// <summary>
	/// Adds the bonus value, e.g. 120 + 50 = 170, plays the collect sound and refreshes the shown
	/// score.
	/// </summary>
	void PlayerCollectedABonusObject ()
	{
		scoreInGame = scoreInGame + scoreGivenForBonusObject;
		soundsObject.Play_bonusCollectSound();
		scoreInGame3DText.text = scoreInGame.ToString();
	}
	
	/// <summary>
	/// Same as the bonus path but uses the kill value and plays no sound.
	/// </summary>
	void PlayerKilledADangerObject ()
	{
		scoreInGame = scoreInGame + scoreGivenForDangerObjectKill;
		scoreInGame3DText.text = scoreInGame.ToString();
	}
	
	/// <summary>
	/// A missing best score reads 0, so any positive score becomes the new best. A record is saved
	/// before the text reads it, so the shown best includes this game. Resetting the level and the
	/// carried score makes the next game start at level 1 with zero.
	/// </summary>
	void GameOver ()
	{
		if (scoreInGame > PlayerPrefs.GetInt("bestScore"))
		{
			PlayerPrefs.SetInt("bestScore", scoreInGame);
		}
		
		bestScore3DText.text = "Best Score\n" + PlayerPrefs.GetInt("bestScore").ToString();
		
		// The ad object is looked up by name and only messaged when it is present.
		if (GameObject.Find("ChartboostPersistentObject") != null) { GameObject.Find("ChartboostPersistentObject").BroadcastMessage("ShowChartboostAd"); }
		
		PlayerPrefs.SetInt("acc_levelNumber", 1);
		PlayerPrefs.SetInt("scoreFromPreviousLevel", 0);
		
		PostGamePopUp.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Removes the character and tells the character-and-camera object to stop. It then saves level
	/// + 1 and the current score, so the next Start resumes from them.
	/// </summary>
	void LevelComplete ()
	{
		Destroy(GameObject.Find("CharacterObject"));
	
		GameObject.Find("CharacterAndMainCamera").BroadcastMessage("CharacterDiedOrLevelComplete_stopMoving");
		
		PlayerPrefs.SetInt("acc_levelNumber", PlayerPrefs.GetInt("acc_levelNumber") + 1);
		PlayerPrefs.SetInt("scoreFromPreviousLevel", scoreInGame);
		
		LevelCompletePopUp.SetActiveRecursively(true);
	}
	
	void Showleaderboards()
	{
		Social.ShowLeaderboardUI();
	}
	
	/// <summary>
	/// Picks the rating link stored for the saved store name; any other or missing store name opens
	/// nothing.
	/// </summary>
	void ShowRateGameLink ()
	{
		if (PlayerPrefs.GetString("appstore") == "google" )
		{
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_google"));
		}
		else if (PlayerPrefs.GetString("appstore") == "amazon" )
		{
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_amazon"));
		}
		else if (PlayerPrefs.GetString("appstore") == "ios" )
		{
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_ios"));
		}
		else if (PlayerPrefs.GetString("appstore") == "slideme" )
		{
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_slideme"));
		}
		else if (PlayerPrefs.GetString("appstore") == "opera" )
		{
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_opera"));
		}
		else if (PlayerPrefs.GetString("appstore") == "samsung" )
		{
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_samsung"));
		}
		else if (PlayerPrefs.GetString("appstore") == "mobango" )
		{
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_mobango"));
		}
	}
	
	/// <summary>
	/// Sends the ad message at once, then quits two seconds later; Invoke finds ExitGameNow by its
	/// string name.
	/// </summary>
	void DoExitGame ()
	{
		Debug.Log("exit game tapped");
		
		GameObject.Find("ChartboostPersistentObject").BroadcastMessage("ShowChartboostAd_invoked");
		
		Invoke("ExitGameNow",2);
	}
	
	void ExitGameNow ()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Shows the distance left as the target minus the truncated height; with a target of 100 and y
	/// = 37.8, it shows 63. At zero or below, the repeat is cancelled first so LevelComplete runs
	/// once.
	/// </summary>
	void UpdateDistanceRan ()
	{
		int distanceRan = (distanceNeededToCompleteLevel - (int)CharacterAndMainCameraTransform.position.y);
		
		DistanceInGame3DText.text = distanceRan.ToString();

		if (distanceRan <= 0)
		{
			CancelInvoke("UpdateDistanceRan");
			
			LevelComplete();
		}
	}
}
