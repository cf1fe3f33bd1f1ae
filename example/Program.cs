using System;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part (builds the scenes, sets input, steps frames of 1/60 s) and
/// plays as a user would, printing what the user reads.
/// </summary>
public static class Program
{
	public static void Step(int frames = 1)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step(1f / 60);
		}
	}

	/// <summary>Presses the mouse and drags it from the press point toward the heading, in degrees.</summary>
	public static void Drag(float heading, int frames)
	{
		Input.mousePosition = new Vector3(500, 500);
		Input.SetKey(KeyCode.Mouse0, true);
		Step();
		Input.mousePosition += new Vector3(Mathf.Cos(heading * Mathf.Deg2Rad), Mathf.Sin(heading * Mathf.Deg2Rad)) * 100;
		Step(frames);
		Input.SetKey(KeyCode.Mouse0, false);
	}

	public static void Main()
	{
		Scenes.Register();
		MainMenuUIControl menu = Scenes.BuildMenu();
		Step();
		Console.WriteLine(menu.heighestScore.text);

		PlayerRecord record = menu.GetComponent<PlayerRecord>();
		record.nameInput.text = "Robin";
		menu.InputFieldValueChanged();
		record.SaveName();
		Console.WriteLine("Name: " + record.nameInput.text);

		// The skin choice: a swipe to the left shows the next skin, then the panel is closed.
		menu.OpenSelectRole();
		Step();
		Input.mousePosition = new Vector3(600, 800);
		Input.SetKey(KeyCode.Mouse0, true);
		Step();
		Input.mousePosition = new Vector3(300, 800);
		Input.SetKey(KeyCode.Mouse0, false);
		Step(20);
		SelectRoleUI select = menu.selectRoleBottom.GetComponent<SelectRoleUI>();
		Console.WriteLine("Next skin: " + select.Info.text + ", " + select.ProgressText.text);
		menu.SaveSelectRole();
		menu.CloseSelectRole();

		menu.GotoPlay();
		Step(2);
		CubePlayer player = CubeMananger.Instance.player;
		Console.WriteLine("Playing as " + player.name);

		// Out of the area and back, which claims; then a loop into the own trail, which ends the round.
		float[] plan = { 90, 36, 180, 36, 270, 36, 0, 40, 0, 50, 90, 36, 180, 36, 270, 36, 270, 30 };
		for (int i = 0; i < plan.Length && player; i += 2)
		{
			Drag(plan[i], (int)plan[i + 1]);
			if (player)
			{
				float cover = (float)(player.score / (Mathf.PI * 100)) * 100;
				Console.WriteLine(string.Format("Score {0:F2}, cover {1:F2}%, kills {2}", player.score, cover, player.killTotalNumber));
			}
		}
		for (int frame = 0; frame < 600 && player; frame++)
		{
			Step();
		}

		Console.WriteLine(string.Format("Best cover {0:F2}%", PlayerPrefs.GetFloat("highestScore") * 100));
		string unlocked = "";
		for (int i = 0; XSingleton<UnlockManager>.Instance.Get(i) != null; i++)
		{
			if (XSingleton<UnlockManager>.Instance.Get(i).IsUnlock)
			{
				unlocked += " " + i;
			}
		}
		Console.WriteLine("Unlocked skins:" + unlocked);
	}
}
