// Stand-in for the Unity engine, which cannot run here: only the members the game calls, plus
// Engine, the host's frame step. Nothing is drawn, no scene is loaded and no sound plays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public bool activeSelf = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.name = name;
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		public List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Transform FindChild(string childName)
		{
			return children.FirstOrDefault(c => c.name == childName);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the routine to its first yield now, and on later frames from there.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(new Engine.Routine { routine = routine });
		}

		/// <summary>
		/// Calls the named method of this component on a later frame, once time has run on by delay.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Engine.Resume(new Engine.Routine { routine = Call(method, time) });
		}

		private IEnumerator Call(MethodInfo method, float time)
		{
			yield return new WaitForSeconds(time);
			method.Invoke(this, null);
		}
	}

	public class AudioListener : Behaviour
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>
		/// The file in the program's Resources folder whose name without its last extension is path.
		/// </summary>
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path) : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	/// <summary>
	/// Kept in memory for the life of the process.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time;
		/// <summary>
		/// The fixed frame step of the stand-in; never 0.
		/// </summary>
		public static readonly float unscaledDeltaTime = 1f / 60;
	}

	/// <summary>
	/// Waits in scaled time, so it waits for ever while timeScale is 0.
	/// </summary>
	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Application
	{
		public static string loadedLevelName = string.Empty;

		public static void OpenURL(string url)
		{
			Debug.Log("Opening " + url);
		}

		/// <summary>
		/// Records the level; no scene is loaded.
		/// </summary>
		public static void LoadLevel(string levelName)
		{
			Debug.Log("Loading level " + levelName);
			loadedLevelName = levelName;
		}
	}

	/// <summary>
	/// The host's part: the objects of the scene, and the frame step that starts them and runs their
	/// invokes and coroutines.
	/// </summary>
	public static class Engine
	{
		internal class Routine
		{
			public IEnumerator routine;
			public int frame;
			public float resumeAt;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		private static List<Routine> routines = new List<Routine>();
		private static int frameCount;

		internal static void Resume(Routine r)
		{
			routines.Remove(r);
			if (!r.routine.MoveNext())
				return;
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			r.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
			r.frame = frameCount;
			routines.Add(r);
		}

		/// <summary>
		/// One frame: Awake then Start for components added since the last frame on active objects,
		/// then the due invokes and coroutines, then time advances.
		/// </summary>
		public static void Frame()
		{
			frameCount++;
			List<Component> added = objects.Where(o => o.activeSelf).SelectMany(o => o.components).Where(c => !c.started).ToList();
			added.ForEach(c => c.started = true);
			foreach (string message in new[] { "Awake", "Start" })
				foreach (Component c in added)
					c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);

			foreach (Routine r in routines.ToList())
				if (r.frame < frameCount && Time.time >= r.resumeAt)
					Resume(r);

			Time.time += Time.timeScale * Time.unscaledDeltaTime;
		}

		/// <summary>
		/// As a new start of the program: no objects, routines, saved prefs or billing state, and time
		/// at 0.
		/// </summary>
		public static void Reset()
		{
			objects.Clear();
			routines.Clear();
			PlayerPrefs.ints.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Application.loadedLevelName = string.Empty;
			Unibiller.Clear();
		}
	}
}
