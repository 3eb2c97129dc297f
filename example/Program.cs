// The example host, doing the Unity editor's part: it builds the scenes the scripts load (in place of the
// engine's scene files), loads "logo", then plays the commands read on standard input (see README.md).
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	/// <summary>
	/// One frame at 60 frames per second; the "wait" command also uses this rate when it turns
	/// seconds into a frame count.
	/// </summary>
	const float frame = 1f / 60;

	static void Main()
	{
		Register();
		Engine.Load("logo");
		string line;
		while ((line = Console.ReadLine()) != null)
			Command(line);
	}

	internal static void Register()
	{
		// Each entry stands in for a scene file: Engine.Load clears the objects that are not kept
		// and then runs the builder registered under that name.
		Engine.scenes["logo"] = () =>
		{
			new GameObject("logo").AddComponent<LogoScene>();
			var music = new GameObject("music");
			music.AddComponent<MusicThing>();
			music.AddComponent<AudioSource>().Play();
		};
		// All three menu and game scene names build the same set of objects, so the menu buttons
		// and the game object exist together.
		Engine.scenes["mainmenu"] = Engine.scenes["acc_mainMenuScene"] = Engine.scenes["acc_mainGameScene"] = Game;
		Engine.scenes["example"] = () => new GameObject("instructions").AddComponent<InstructionsScreen>().aTexture = new Texture2D { name = "instructions" };
		Engine.scenes["Instructions2"] = Engine.scenes["shop"] = () =>
		{
			new GameObject("screen").AddComponent<Script>();
			// The back button sits at x = 0, so a tap on it lands where it is.
			Button("back", 0, null);
		};
	}

	static void Game()
	{
		// Each button sits at x equal to its index, one unit apart; the stub raycast accepts a hit
		// within 0.5, so a tap at a button's own position finds only that button.
		string[] buttons = { "playButton", "htp", "shop", "facebook", "ecg", "removeAds", "title", "leaderboardsButton", "rateGameButton", "exitGameButton" };
		for (int i = 0; i < buttons.Length; i++)
			Button(buttons[i], i, null);
		var game = new GameObject("game").AddComponent<MainGame>();
		game.scoreInGame3DText = Text("score");
		game.bestScore3DText = Text("best");
		game.DistanceInGame3DText = Text("distance");
		game.levelNumber3DText = Text("level");
		game.PostGamePopUp = Popup("PostGamePopUp", 20, true);
		game.LevelCompletePopUp = Popup("LevelCompletePopUp", 21, false);
		game.exitGameButton = GameObject.Find("exitGameButton");
		var sounds = new GameObject("sounds");
		game.soundsObject = sounds.AddComponent<Sounds>();
		// Every public AudioSource field of Sounds gets a child named after the field, so a played
		// sound prints its field name.
		foreach (var field in typeof(Sounds).GetFields())
			if (field.FieldType == typeof(AudioSource))
				field.SetValue(game.soundsObject, new GameObject(field.Name, sounds).AddComponent<AudioSource>());
		var rig = new GameObject("CharacterAndMainCamera");
		game.CharacterAndMainCameraTransform = rig.transform;
		// Builds the chain rig → CharacterObject → sword, so destroying CharacterObject also
		// removes the sword and its children.
		var swordObject = new GameObject("sword", new GameObject("CharacterObject", rig));
		var sword = swordObject.AddComponent<Sword>();
		sword.swordImageAnimation = swordObject.AddComponent<Animation>();
		sword.swordTrail = new GameObject("swordTrail", swordObject) { active = false };
		sword.SwordObject = new GameObject("SwordObject", swordObject);
		// Each Texture field is filled with a texture named after the field, which is how the
		// sword's skin shows up by name.
		foreach (var field in typeof(Sword).GetFields())
			if (field.FieldType == typeof(Texture))
				field.SetValue(sword, new Texture { name = field.Name });
		sword.sounds = game.soundsObject;
		new GameObject("ChartboostPersistentObject").AddComponent<ChartboostAds>();
	}

	static GameObject Button(string name, float x, GameObject parent)
	{
		// The camera is made once, by the first button, so the later taps have a Camera.main to
		// cast rays from.
		if (Camera.main == null)
			new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
		var button = new GameObject(name, parent);
		button.transform.position = new Vector3 { x = x };
		button.AddComponent<Collider>();
		return button;
	}

	static GameObject Popup(string name, float x, bool active)
	{
		var popup = new GameObject(name) { active = active };
		Button("playAgainButton", x, popup).active = active;
		return popup;
	}

	static TextMesh Text(string name)
	{
		return new GameObject(name).AddComponent<TextMesh>();
	}

	internal static void Command(string line)
	{
		// A limit of three keeps spaces in the last part, so a "send" message name or a "pref"
		// value may itself contain spaces.
		var words = line.Split(' ', 3);
		switch (words[0])
		{
			case "tap":
				// Without a target the tap goes to x = -9, far from every button.
				Input.mousePosition = words.Length > 1 ? GameObject.Find(words[1]).transform.position : new Vector3 { x = -9 };
				Input.mouseDown = true;
				Engine.Frame(frame);
				break;
			case "key":
				// Enum.Parse throws on a name that KeyCode does not have, which ends the loop in
				// Main.
				Input.key = Enum.Parse<KeyCode>(words[1]);
				Engine.Frame(frame);
				break;
			case "wait":
				// Seconds become whole frames by rounding: "wait 2.9" gives 174 frames and "wait
				// 0.15" gives 9.
				for (int i = (int)Math.Round(Number(words[1]) * 60); i > 0; i--)
					Engine.Frame(frame);
				break;
			case "climb":
				// Only y is set, so x goes back to 0.
				GameObject.Find("CharacterAndMainCamera").transform.position = new Vector3 { y = Number(words[1]) };
				break;
			case "send":
				GameObject.Find(words[1]).BroadcastMessage(words[2]);
				break;
			case "hit":
				// The collider's object is inactive, so Find, frames and raycasts skip it while
				// its tag reaches the sword's trigger handler.
				var collider = new GameObject("hit") { tag = words[1], active = false }.AddComponent<Collider>();
				GameObject.Find("sword").BroadcastMessage("OnTriggerEnter", collider);
				break;
			case "pref":
				PlayerPrefs.SetString(words[1], words[2]);
				break;
		}
	}

	static float Number(string text)
	{
		// Invariant culture reads "37.8" the same way whatever the machine's locale is.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
