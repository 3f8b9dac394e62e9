using UnityEngine;
using System;
using System.Linq;
using System.Reflection;

/// <summary>
/// Does the host's part: builds the scene, starts it, then for each argument "Type.Method" or
/// "Type.Method:argument" calls that public method on the scene's object, as a click or a game
/// event would, runs two seconds of frames and prints the state.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scene.Build();
		Engine.Frame();
		Print("start", null);

		foreach (string arg in args)
		{
			string[] call = arg.Split(':');
			string[] names = call[0].Split('.');
			Type type = typeof(Account).Assembly.GetType(names[0]);
			MethodInfo method = type.GetMethod(names[1]);
			object[] arguments = call.Length > 1 ? new[] { Convert.ChangeType(call[1], method.GetParameters()[0].ParameterType) } : null;
			object result = method.Invoke(UnityEngine.Object.FindObjectOfType(type), arguments);

			for (int i = 0; i < 120; i++)
				Engine.Frame();
			Print(arg, result);
		}
	}

	static bool Visible(Transform transform)
	{
		dfControl control = transform.GetComponent<dfControl>();
		return (control == null || control.IsVisible) && (transform.parent == null || Visible(transform.parent));
	}

	static void Print(string call, object result)
	{
		Account account = Account.instance;
		TutorialManager tutorials = TutorialManager.instance;
		string state = tutorials.tutorialState < tutorials.Tutorials.Count ? tutorials.Tutorials[tutorials.tutorialState].state.ToString() : "-";
		string shown = string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(dfControl)).Cast<dfControl>().Where(c => Visible(c.transform))
			.Select(c => c is dfLabel ? c.transform.parent.name + "/" + c.name + " \"" + ((dfLabel)c).Text + "\"" : c.name));
		Console.WriteLine(string.Format("{0}: money {1}, diamonds {2}, fuel {3}, ads {4}, tutorial {5} state {6}, completed {7}, timeScale {8}, sound {9}, level \"{10}\", shown [{11}]{12}",
			call, account.Money, account.Diamonds, account.Fuel, account.Ads, tutorials.tutorialState, state, tutorials.TutorialsCompleted,
			Time.timeScale, GameManager.instance.audioListener.enabled ? "on" : "off", Application.loadedLevelName, shown, result == null ? "" : ", returned " + result));
	}
}
