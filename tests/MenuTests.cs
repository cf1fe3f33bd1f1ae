/*
 * Drives the main menu with Scenes.BuildMenu and Step, sets and reads PlayerPrefs, and collects
 * printed output with Printed to look for the analytics calls. The last test checks UnlockManager
 * on its own, including that a new instance reads the saved unlocks back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : World
{
	[Fact]
	public void MainMenuShowsTheSavedStateAndReportsEachAction()
	{
		PlayerPrefs.SetFloat("highestScore", 0.253f);
		PlayerPrefs.SetInt("playerId", 2);
		PlayerPrefs.SetInt("IsOpenShake", 1);
		MainMenuUIControl menu = null;
		string log = Printed(() =>
		{
			menu = Scenes.BuildMenu();
			Step();
		});
		// A score of 0.253 shows as a percentage with two decimals, and playerId 2 shows role
		// child 2 and hides child 0.
		Assert.Equal("Best Score 25.30%", menu.heighestScore.text);
		Assert.Equal(0.253f, menu.scoreSlider.fillAmount);
		Assert.True(menu.roleSet.transform.GetChild(2).gameObject.activeSelf);
		Assert.False(menu.roleSet.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(menu.shakeToggle.isOn);

		log += Printed(() =>
		{
			menu.OnClickSettingBtn();
			Assert.True(menu.setRoot.activeSelf);
			menu.OnClickSettingBtn();
			Assert.False(menu.setRoot.activeSelf);
			menu.OnShakeSettingToogle(false);
			Assert.Equal(0, PlayerPrefs.GetInt("IsOpenShake", -1));
			menu.OnShakeSettingToogle(true);
			Assert.Equal(1, PlayerPrefs.GetInt("IsOpenShake", -1));
			menu.OnClickNoAdsBtn();

			UnlockManager unlock = XSingleton<UnlockManager>.Instance;
			unlock.AGameKillNum = 3;
			unlock.AGameCoverMap = 20;
			unlock.AGameSurvivalTime = 7;
			// The file is deleted first, so finding highestScore in it proves GotoPlay saved the
			// prefs.
			File.Delete("PlayerPrefs.txt");
			menu.GotoPlay();
			Assert.Equal((0, 0f, 0f), (unlock.AGameKillNum, unlock.AGameCoverMap, unlock.AGameSurvivalTime));
			Assert.Contains("highestScore", File.ReadAllText("PlayerPrefs.txt"));
			Step();
		});
		Assert.NotNull(CubeMananger.Instance);
		// The bool conversion gives false here, so by the end of that Step the menu is destroyed,
		// and CubeMananger exists.
		Assert.False(menu);
		foreach (string call in new[] { "init(", "sendEvent(Home_Show", "sendEvent(Setting_Click", "sendEvent(Start_Click", "sendEvent(No_ADS_Click" })
		{
			Assert.Contains(call, log);
		}
	}

	[Fact]
	public void SwipeShowsTheNextSkinsUnlockAndCloseShowsTheSavedOne()
	{
		MainMenuUIControl menu = Scenes.BuildMenu();
		Step();
		menu.OpenSelectRole();
		Assert.True(menu.selectRoleBottom.activeSelf);
		Assert.False(menu.startbtn.activeSelf);
		SelectRoleUI select = menu.selectRoleBottom.GetComponent<SelectRoleUI>();
		Transform roleRoot = menu.roleSet.transform.parent;

		// Dragging 300 pixels left slides the roles to x = -4 and shows skin 1, still locked, with
		// its goal text, 0% progress and no select button.
		Swipe(600, 300);
		Assert.Equal(-4, roleRoot.position.x, 3);
		Assert.Equal(("Play 1 consecutive day", "0%"), (select.Info.text, select.ProgressText.text));
		Assert.True(select.Progress.transform.parent.gameObject.activeSelf);
		Assert.False(select.Select.gameObject.activeSelf);

		Swipe(300, 600);
		Assert.Equal(0, roleRoot.position.x, 3);
		Assert.True(select.Select.gameObject.activeSelf);
		select.SelecteRole();
		Assert.Equal(0, PlayerPrefs.GetInt("playerId", -1));

		// Preview skin 1, then close without choosing it.
		Swipe(600, 300);
		// Saving and closing after previewing skin 1 leaves only skin 0 shown, the one chosen with
		// SelecteRole.
		menu.SaveSelectRole();
		menu.CloseSelectRole();
		for (int i = 0; i < menu.roleSet.transform.childCount; i++)
		{
			Assert.Equal(i == 0, menu.roleSet.transform.GetChild(i).gameObject.activeSelf);
		}
	}

	/// <summary>
	/// Presses at fromX for one frame, then moves to toX and releases, leaving 20 frames for the
	/// row to settle.
	/// </summary>
	static void Swipe(float fromX, float toX)
	{
		Input.mousePosition = new Vector3(fromX, 800);
		Input.SetKey(KeyCode.Mouse0, true);
		Step();
		Input.mousePosition = new Vector3(toX, 800);
		Input.SetKey(KeyCode.Mouse0, false);
		Step(20);
	}

	[Fact]
	public void PlayerNameDefaultsThenShowsAndSavesTheTypedOne()
	{
		MainMenuUIControl menu = Scenes.BuildMenu();
		Step();
		PlayerRecord record = menu.GetComponent<PlayerRecord>();
		Assert.Equal("Player", record.nameInput.text);
		record.nameInput.text = "Robin";
		record.SaveName();
		Assert.Equal("Robin", PlayerPrefs.GetString("name"));

		// The rebuilt menu still shows the saved name after Engine.Clear.
		Engine.Clear();
		menu = Scenes.BuildMenu();
		Step();
		Assert.Equal("Robin", menu.GetComponent<PlayerRecord>().nameInput.text);
	}

	[Fact]
	public void UnlocksFollowTheStreakTheRoundsAndAreKept()
	{
		// A LoginTime 86400 seconds (one day) before now gives a streak of 1 and unlocks skin 1,
		// while two days back resets the streak to 0.
		long now = new UnlockManager().GetCurSecond();
		PlayerPrefs.SetString("LoginTime", (now - 86400).ToString());
		UnlockManager unlock = new UnlockManager();
		Assert.Equal(1, unlock.ConsecutiveDay);
		Assert.True(unlock.Get(1).IsUnlock);
		PlayerPrefs.SetString("LoginTime", (now - 2 * 86400).ToString());
		unlock = new UnlockManager();
		Assert.Equal(0, unlock.ConsecutiveDay);

		unlock.AGameCoverMap = 30;
		unlock.AGameKillNum = 1;
		unlock.AGameSurvivalTime = 6;
		unlock.GameEndCheackUnlock();
		// After a round with cover 30, one kill and survival 6, skins 5, 6, 15 and 3 are unlocked
		// and skins 7, 4 and 17 are not.
		Assert.Equal(new[] { true, true, true, false, true, false, false },
			new[] { 5, 6, 15, 7, 3, 4, 17 }.Select(i => unlock.Get(i).IsUnlock));
		unlock.AGameKillNum = 0;
		unlock.AGameCoverMap = 12;
		unlock.GameEndCheackUnlock();
		Assert.True(unlock.Get(17).IsUnlock);
		unlock.AddIsKillKing();
		// Skin 2 stays locked after AddIsKillKing until the next GameEndCheackUnlock.
		Assert.False(unlock.Get(2).IsUnlock);
		unlock.GameEndCheackUnlock();
		Assert.True(unlock.Get(2).IsUnlock);

		for (int i = 0; i < 10; i++)
		{
			// Skin 20 is checked before each of ten AddReviveNum calls, so it is still locked
			// after nine.
			Assert.False(unlock.Get(20).IsUnlock);
			unlock.AddReviveNum();
		}

		UnlockManager saved = new UnlockManager();
		Assert.Equal(10, saved.ReviveNum);
		Assert.All(new[] { 1, 2, 3, 5, 6, 15, 17, 20 }, i => Assert.True(saved.Get(i).IsUnlock));
		Assert.False(saved.Get(7).IsUnlock);
		// Skin 7 stays locked with progress 30 / 50 = 0.6, matching the first round's cover of 30.
		Assert.Equal(30 / 50f, saved.Get(7).Progress);
	}
}
