// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which
// can't run here: only the members that the game's scripts and the example's engine part call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static GameObject Instantiate (GameObject original)
		{
			return new GameObject (original.name + "(Clone)");
		}

		// Nothing is unloaded here, so every object already lives across scene loads.
		public static void DontDestroyOnLoad (Object target)
		{
		}

		public static implicit operator bool (Object exists)
		{
			return exists != null;
		}
	}

	public class GameObject : Object
	{
		// Every object made since the engine started; the example clears it when the game starts anew.
		public static List<GameObject> all = new List<GameObject> ();
		public string name;
		public Transform transform;
		bool active = true;
		List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public bool activeSelf { get { return active; } }

		public void SetActive (bool value)
		{
			active = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> ()
		{
			foreach (Component component in components) {
				if (component is T found)
					return found;
			}
			return default (T);
		}

		public static GameObject Find (string name)
		{
			return all.Find (g => g.name == name && g.active);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		// Calls the method of that name on this component, private ones too, as the engine does.
		public void SendMessage (string methodName)
		{
			// Unity sends the message to every MonoBehaviour on the object and by default logs an
			// error when none has the method; this calls only this component's method and does
			// nothing when it is missing.
			GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);
		}
	}

	public class Transform : Component
	{
		List<Transform> children = new List<Transform> ();

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public void SetParent (Transform parent)
		{
			// The old parent keeps this child in its list here, unlike Unity, which moves the
			// child.
			parent.children.Add (this);
		}
	}

	public class MonoBehaviour : Component
	{
		// Running coroutines; the engine resumes each once a frame.
		public List<IEnumerator> coroutines = new List<IEnumerator> ();

		public void StartCoroutine (IEnumerator routine)
		{
			if (routine.MoveNext ())
				coroutines.Add (routine);
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AudioSource : Component
	{
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}

		public void Pause ()
		{
			isPlaying = false;
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public static readonly Color black = new Color { a = 1 };
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key)
		{
			return prefs.TryGetValue (key, out object value) ? (int)value : 0;
		}

		public static void SetInt (string key, int value)
		{
			prefs [key] = value;
		}

		public static string GetString (string key)
		{
			return prefs.TryGetValue (key, out object value) ? (string)value : "";
		}

		public static void SetString (string key, string value)
		{
			prefs [key] = value;
		}

		public static void DeleteAll ()
		{
			prefs.Clear ();
		}
	}

	public static class Application
	{
		public static void OpenURL (string url)
		{
			Console.WriteLine ("open URL: " + url);
		}
	}

	public enum FullScreenMovieControlMode { Hidden }

	public static class Handheld
	{
		public static void PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Console.WriteLine ("movie: " + path);
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header)
		{
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Color color;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	public static class SceneManager
	{
		// The game's build settings: scene names by build index.
		public static string[] scenes = { "Intro", "Menu", "Select", "Race" };
		public static event Action<Scene> sceneLoaded;
		static int active;

		public static Scene GetActiveScene ()
		{
			return new Scene { buildIndex = active, name = scenes [active] };
		}

		public static void LoadScene (int sceneBuildIndex)
		{
			// Unity finishes the load in the next frame; this stub switches at once and raises
			// sceneLoaded before returning.
			active = sceneBuildIndex;
			Console.WriteLine ("scene loaded: " + sceneBuildIndex + " " + scenes [active]);
			sceneLoaded?.Invoke (GetActiveScene ());
		}

		public static void LoadScene (string sceneName)
		{
			LoadScene (Array.IndexOf (scenes, sceneName));
		}
	}
}
