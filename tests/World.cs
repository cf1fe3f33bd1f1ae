using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in's world is static: tests that step frames run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean world, clean PlayerPrefs, no input and a new UnlockManager.
/// </summary>
public abstract class World
{
	protected World()
	{
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		foreach (KeyCode key in Enum.GetValues<KeyCode>())
		{
			Input.SetKey(key, false);
		}
		Engine.Step(0);
		typeof(XSingleton<UnlockManager>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		UnityEngine.Random.InitState(3);
		Scenes.Register();
	}

	protected static void Step(int frames = 1)
	{
		Program.Step(frames);
	}

	/// <summary>What the game printed (logs, Java bridge calls, vibrations) while the action ran.</summary>
	protected static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static List<Vector3> Shape()
	{
		// The 9-point concave shape of FillCloseTest and CutRingTest.
		return new List<Vector3> { new Vector2(0, 0), new Vector2(0.5f, 0.5f), new Vector2(1, 0.25f), new Vector2(1.5f, 0.5f),
			new Vector2(2, 0.5f), new Vector2(1.8f, 0), new Vector2(1.9f, -0.5f), new Vector2(0.6f, -0.5f), new Vector2(0.7f, 0.3f) };
	}

	protected static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
	}

	protected static double TrianglesArea(Mesh mesh)
	{
		Vector3[] v = mesh.vertices;
		int[] t = mesh.triangles;
		double area = 0;
		for (int i = 0; i < t.Length; i += 3)
		{
			area += FillCloseGraphicsWithTriangles.PolygonSurface(new List<Vector3> { v[t[i]], v[t[i + 1]], v[t[i + 2]] });
		}
		return area;
	}
}
