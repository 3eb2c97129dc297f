// Stand-in for the Unity engine, which cannot run here: only the members that src/, the example host
// and the tests call. Each effect Unity would show or do outside the game is printed as one line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public virtual string name { get; set; }

	public static void Destroy(Object obj)
	{
		// Unlike Unity, which defers destruction until after the current frame's updates and also
		// accepts components, this removes the object and its descendants at once and fails for
		// anything but a GameObject.
		var gameObject = (GameObject)obj;
		Console.WriteLine("Destroy " + gameObject.name);
		Engine.objects.RemoveAll(o => o.Under(gameObject));
	}

	public static void DontDestroyOnLoad(Object obj)
	{
		((GameObject)obj).kept = true;
	}
}

public class GameObject : Object
{
	public string tag = "Untagged";
	public bool active = true;
	public Transform transform;
	public Renderer renderer = new Renderer();
	internal bool kept;
	internal List<Component> components = new List<Component>();

	public GameObject(string name, GameObject parent = null)
	{
		this.name = name;
		transform = new Transform { gameObject = this, parent = parent == null ? null : parent.transform };
		Engine.objects.Add(this);
	}

	public T AddComponent<T>() where T : Component, new()
	{
		var component = new T { gameObject = this };
		components.Add(component);
		Engine.Call(component, "Awake");
		return component;
	}

	public T GetComponent<T>() where T : Component
	{
		return components.OfType<T>().FirstOrDefault();
	}

	public static GameObject Find(string name)
	{
		return Engine.objects.FirstOrDefault(o => o.active && o.name == name);
	}

	public void SetActiveRecursively(bool state)
	{
		foreach (var o in Tree())
			o.active = state;
		Console.WriteLine(name + (state ? " shown" : " hidden"));
	}

	public void BroadcastMessage(string method, object argument = null)
	{
		foreach (var o in Tree())
			foreach (var component in o.components.ToList())
				Engine.Call(component, method, argument);
	}

	List<GameObject> Tree()
	{
		return Engine.objects.Where(o => o.Under(this)).ToList();
	}

	internal bool Under(GameObject gameObject)
	{
		return this == gameObject || transform.parent != null && transform.parent.gameObject.Under(gameObject);
	}
}

public class Component : Object
{
	public GameObject gameObject;

	public Transform transform
	{
		get { return gameObject.transform; }
	}

	public string tag
	{
		get { return gameObject.tag; }
	}

	public override string name
	{
		get { return gameObject.name; }
	}
}

public class MonoBehaviour : Component
{
	internal bool started;

	public void Invoke(string method, float delay)
	{
		InvokeRepeating(method, delay, 0);
	}

	public void InvokeRepeating(string method, float delay, float rate)
	{
		Engine.invokes.Add(new Invocation { behaviour = this, method = method, time = Engine.time + delay, rate = rate });
	}

	public void CancelInvoke(string method)
	{
		Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == method);
	}
}

class Invocation
{
	public MonoBehaviour behaviour;
	public string method;
	public double time;
	public float rate;
}

public class Transform : Component
{
	public Vector3 position;
	public Transform parent;
}

public struct Vector3
{
	public float x, y;
}

public struct Rect
{
	/// <summary>
	/// The arguments are dropped, so every Rect is the same; Unity keeps position and size.
	/// </summary>
	public Rect(float x, float y, float width, float height)
	{
	}
}

public struct Ray
{
	public Vector3 origin;
}

public struct RaycastHit
{
	public Collider collider;
}

public class Collider : Component
{
}

public static class Physics
{
	public static bool Raycast(Ray ray, out RaycastHit hit)
	{
		hit = new RaycastHit();
		// Unlike Unity, which casts along the ray, this stub takes the first active collider
		// within 0.5 of the ray origin in x and y and ignores direction.
		hit.collider = Engine.objects.Where(o => o.active).Select(o => o.GetComponent<Collider>())
			.FirstOrDefault(c => c != null && Math.Abs(c.transform.position.x - ray.origin.x) <= 0.5f && Math.Abs(c.transform.position.y - ray.origin.y) <= 0.5f);
		return hit.collider != null;
	}
}

public class Camera : Component
{
	public static Camera main
	{
		get { return Engine.objects.Where(o => o.active && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(); }
	}

	public Ray ScreenPointToRay(Vector3 position)
	{
		// The screen point becomes the ray origin unchanged, whereas Unity projects it through the
		// camera.
		return new Ray { origin = position };
	}
}

public enum KeyCode
{
	None,
	Escape,
	Space
}

public static class Input
{
	public static Vector3 mousePosition;
	internal static bool mouseDown;
	internal static KeyCode key;

	public static bool GetMouseButtonDown(int button)
	{
		return button == 0 && mouseDown;
	}

	public static bool GetKeyDown(KeyCode keyCode)
	{
		return key == keyCode;
	}
}

public static class Application
{
	public static int targetFrameRate
	{
		set { Console.WriteLine("targetFrameRate " + value); }
	}

	public static void LoadLevel(string name)
	{
		Console.WriteLine("LoadLevel " + name);
		Engine.pendingLevel = name;
	}

	public static void OpenURL(string url)
	{
		Console.WriteLine("OpenURL " + url);
	}

	public static void Quit()
	{
		Console.WriteLine("Quit");
	}
}

public static class PlayerPrefs
{
	internal static Dictionary<string, object> values = new Dictionary<string, object>();

	public static int GetInt(string key)
	{
		return values.GetValueOrDefault(key) as int? ?? 0;
	}

	public static void SetInt(string key, int value)
	{
		values[key] = value;
	}

	public static string GetString(string key)
	{
		return values.GetValueOrDefault(key) as string ?? "";
	}

	public static void SetString(string key, string value)
	{
		values[key] = value;
	}

	public static void DeleteAll()
	{
		values.Clear();
	}
}

public class TextMesh : Component
{
	string shown;

	public string text
	{
		get { return shown; }
		set
		{
			if (value != shown)
				Console.WriteLine(name + ": " + value.Replace("\n", " "));
			shown = value;
		}
	}
}

public class Texture : Object
{
}

public class Texture2D : Texture
{
}

public class Renderer
{
	public Material material = new Material();
}

public class Material
{
	public Texture mainTexture;

	public void SetTexture(string property, Texture texture)
	{
		mainTexture = texture;
		Console.WriteLine("SetTexture " + property + " " + texture.name);
	}
}

public static class GUI
{
	public static void DrawTexture(Rect position, Texture image)
	{
		if (!Engine.inGUI)
			throw new NullReferenceException("GUI outside OnGUI");
		if (image != Engine.drawn)
			Console.WriteLine("DrawTexture " + image.name);
		Engine.drawn = image;
	}
}

public static class Screen
{
	public static int width = 800;
	public static int height = 480;
}

public static class Debug
{
	public static void Log(object message)
	{
		Console.WriteLine("Log " + message);
	}

	public static void Break()
	{
		Console.WriteLine("Break");
	}
}

public class AudioSource : Component
{
	public void Play()
	{
		Console.WriteLine("Play " + name);
	}

	/// <summary>
	/// Empty here, while Unity stops playback.
	/// </summary>
	public void Stop()
	{
	}
}

public class Animation : Component
{
	public bool isPlaying;

	public void Play()
	{
		isPlaying = true;
	}

	public void Stop()
	{
		isPlaying = false;
	}
}

public static class Random
{
	static System.Random random = new System.Random();

	public static int Range(int min, int max)
	{
		return random.Next(min, max);
	}
}

public static class Social
{
	public static void ShowLeaderboardUI()
	{
		Console.WriteLine("ShowLeaderboardUI");
	}
}

// The host's clock and scene list, not Unity API.
public static class Engine
{
	public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<Invocation> invokes = new List<Invocation>();
	internal static double time;
	internal static string pendingLevel;
	internal static bool inGUI;
	internal static Texture drawn;

	public static void Frame(float seconds)
	{
		time += seconds;
		// Each behaviour runs its Start, Update, OnGUI and due invocations before the next one
		// begins, whereas Unity runs every Update before any OnGUI.
		foreach (var o in objects.Where(o => o.active).ToList())
			foreach (var behaviour in o.components.OfType<MonoBehaviour>().ToList())
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
				Call(behaviour, "Update");
				inGUI = true;
				Call(behaviour, "OnGUI");
				inGUI = false;
				foreach (var i in invokes.Where(i => i.behaviour == behaviour && i.time <= time).ToList())
				{
					if (i.rate > 0)
						i.time += i.rate;
					else
						invokes.Remove(i);
					Call(behaviour, i.method);
				}
			}
		Input.mouseDown = false;
		Input.key = KeyCode.None;
		if (pendingLevel != null)
			Load(pendingLevel);
	}

	internal static void Load(string level)
	{
		pendingLevel = null;
		objects.RemoveAll(o => !objects.Any(k => k.kept && o.Under(k)));
		scenes[level]();
	}

	internal static void Reset()
	{
		objects.Clear();
		invokes.Clear();
		PlayerPrefs.DeleteAll();
		time = 0;
		drawn = null;
	}

	internal static void Call(Component component, string method, object argument = null)
	{
		var m = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m == null)
			return;
		try
		{
			m.Invoke(component, m.GetParameters().Length == 0 ? null : new[] { argument });
		}
		catch (TargetInvocationException e)
		{
			Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
		}
	}
}
