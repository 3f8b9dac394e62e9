using UnityEngine;
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new run of the program, on the example's scene, with the log captured.
/// </summary>
public abstract class SceneTest
{
	protected StringWriter log = new StringWriter();
	protected TutorialManager tutorials;
	protected Account account;

	protected SceneTest()
	{
		Engine.Reset();
		Console.SetOut(log);
	}

	protected void Start()
	{
		Scene.Build();
		Engine.Frame();
		tutorials = TutorialManager.instance;
		account = Account.instance;
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}
}
