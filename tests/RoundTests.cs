/*
 * Plays whole rounds frame by frame and checks claiming area, cutting a rival's area, kills by
 * trail, the player's own death with its recorded stats, steering, names and the camera. Each test
 * builds a round with Scenes.BuildRound, places pieces with Piece, then advances with Step or
 * Program.Drag. Keys and mouse position set on Input stay in effect across steps until they are
 * set again. A piece's score is checked against the polygon area of its outline. Tests that need a
 * second round call Engine.Clear before building it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RoundTests : World
{
	static CubePlayer Piece(Vector2 birthPos, bool isPlayer, float scale = 1)
	{
		CubePlayer piece = Scenes.BuildPiece(birthPos, Color.white, isPlayer);
		// Setting both ends of the range to one value makes the piece be born at exactly that
		// scale.
		piece.birthScaleRange = new Vector2(scale, scale);
		return piece;
	}

	// A left loop of the turning radius (about 3.44) from the player's area at birthPos.
	static void Loop()
	{
		Program.Drag(90, 36);
		Program.Drag(180, 36);
		Program.Drag(270, 36);
	}

	[Fact]
	public void LeavingTheAreaAndComingBackClaimsTheEnclosedArea()
	{
		Scenes.BuildRound();
		CubePlayer player = Piece(Vector2.zero, true);
		Step(2);
		// After two frames the score already equals the area of the starting outline, to four
		// decimals.
		Assert.Equal(FillCloseGraphicsWithTriangles.PolygonSurface(player.rm.Vertices), player.score, 4);
		double start = player.score;
		Loop();
		// Outside its area the piece leaves trail edges; driving back in closes them into the area
		// and empties the trail.
		Assert.NotEmpty(player.rc.GetEdges());
		Program.Drag(0, 40);

		Assert.True(player.isNowInMesh);
		Assert.Empty(player.rc.GetEdges());
		Assert.True(player.score > 30);
		Assert.Equal(FillCloseGraphicsWithTriangles.PolygonSurface(player.rm.Vertices), player.score, 4);
		// The loop reaches about y = 3.44, so (0, 3.4) now lies inside the grown area.
		Assert.True(player.rm.IsInBound(new Vector2(0, 3.4f)));
	}

	[Fact]
	public void AClaimThroughARivalCutsItsArea()
	{
		Scenes.BuildRound();
		CubePlayer player = Piece(Vector2.zero, true);
		// The loop tops out near two turning radii, about 6.88, so it runs through the lower part
		// of this rival, which stays still with speed 0.
		CubePlayer rival = Piece(new Vector2(0, 6.9f), false, 1.5f);
		rival.speed = 0;
		Step(2);
		double before = rival.score;
		Loop();
		Program.Drag(0, 40);

		List<Vector3> outline = rival.rm.Vertices;
		double after = FillCloseGraphicsWithTriangles.PolygonSurface(outline);
		// The cut must take between 20% and 80% of the rival's area.
		Assert.True(after < before * 0.8 && after > before * 0.2);
		// One simple outline: no two edges that don't share a point cross.
		Vector3 hit = Vector3.zero;
		int index = 0;
		for (int i = 0; i < outline.Count; i++)
		{
			// Starting j at i + 2 skips the edge after edge i, and stopping when (j + 1) % Count
			// == i skips the edge before it; with 5 points, i = 0 tests only j = 2 and 3.
			for (int j = i + 2; j < outline.Count && (j + 1) % outline.Count != i; j++)
			{
				List<Vector3> edge = new List<Vector3> { outline[j], outline[(j + 1) % outline.Count] };
				Assert.False(FillCloseGraphicsWithTriangles.GetIntersectionPoint(edge, outline[i], outline[(i + 1) % outline.Count], ref hit, ref index));
			}
		}
		// The part the player claimed is gone from the rival, the rest stays.
		Assert.True(rival.rm.IsInBound(new Vector2(0, 8)));
		Assert.False(rival.rm.IsInBound(new Vector2(0, 6.5f)));
		Assert.True(player.rm.IsInBound(new Vector2(0, 6.5f)));
	}

	[Fact]
	public void CrossingARivalsTrailKillsIt()
	{
		Scenes.BuildRound();
		// The rival gets 60 frames to start running before the player is placed.
		CubePlayer rival = Piece(new Vector2(-3, -5), false, 1.5f);
		rival.color = new Color(1, 0, 0);
		Step(60);
		// The rival, the bigger piece, runs right leaving its trail; the player turns down into it.
		CubePlayer player = Piece(new Vector2(0, -2), true);
		Input.mousePosition = Vector3.zero;
		Input.SetKey(KeyCode.Mouse0, true);
		Step();
		Input.mousePosition = Vector3.down;
		// A destroyed piece converts to false, so the loop ends as soon as the rival is gone.
		for (int i = 0; i < 60 && rival; i++)
		{
			Step();
		}

		Assert.False(rival);
		Assert.Equal(1, player.killTotalNumber);
		Assert.Equal("kill", player.killText.text);
		TipsUi tips = Assert.Single(Object.FindObjectsOfType<TipsUi>());
		Step();
		// One frame later the tips text shows the killed rival's red.
		Assert.Equal((1f, 0f, 0f), (tips.text.color.r, tips.text.color.g, tips.text.color.b));
		Assert.True(XSingleton<UnlockManager>.Instance.IsKillKing);
	}

	// Out of the area, round a loop and down into the own trail; prints what the game printed.
	static string RunIntoOwnTrail(CubePlayer player)
	{
		// Vibration calls are printed, so the captured text shows whether the device was shaken.
		return Printed(() =>
		{
			Program.Drag(0, 40);
			Program.Drag(90, 36);
			Program.Drag(180, 36);
			// The drag goes on, now down from where it began.
			Input.SetKey(KeyCode.Mouse0, true);
			Input.mousePosition = new Vector3(500, 400);
			// Stepping stops once the player is dead, after at most 90 frames.
			for (int i = 0; i < 90 && !player.isDead; i++)
			{
				Step();
			}
			Input.SetKey(KeyCode.Mouse0, false);
		});
	}

	[Fact]
	public void ThePlayerCrossingItsOwnTrailDiesAndTheRoundIsRecorded()
	{
		Scenes.BuildRound();
		CubePlayer player = Piece(new Vector2(-4, -2), true);
		Step(2);
		// Without IsOpenShake set, dying does not vibrate.
		Assert.DoesNotContain("Handheld.Vibrate", RunIntoOwnTrail(player));
		Assert.True(player.isDead);

		Engine.Clear();
		PlayerPrefs.SetInt("IsOpenShake", 1);
		CubeMananger manager = Scenes.BuildRound();
		player = Piece(new Vector2(-4, -2), true);
		Step(2);
		Assert.Contains("Handheld.Vibrate", RunIntoOwnTrail(player));
		Assert.True(manager.ParticalBoom.activeSelf);
		// The dead player stays 50 frames and is gone by frame 70.
		Step(50);
		Assert.True(player);
		Step(20);
		Assert.False(player);

		// Cover is score over π·100; a score of 31.4 gives 0.1, recorded as AGameCoverMap 10.
		float cover = (float)(player.score / (Mathf.PI * 100));
		Assert.Equal(cover, PlayerPrefs.GetFloat("highestScore"), 5);
		UnlockManager unlock = XSingleton<UnlockManager>.Instance;
		Assert.Equal(cover * 100, unlock.AGameCoverMap, 3);
		// About two seconds outside the area, the whole way round.
		Assert.InRange(unlock.AGameSurvivalTime, 2, 3);
		// Unlock 3 progresses by survival time over 5: 2.5 seconds gives 0.5.
		Assert.Equal(unlock.AGameSurvivalTime / 5, unlock.Get(3).Progress, 4);
		// The player, though the biggest piece, is no king to kill.
		Assert.False(unlock.IsKillKing);
	}

	[Fact]
	public void PiecesTurnLeftByDragOrLeftArrowAndSlideAlongTheRim()
	{
		CubeMananger manager = Scenes.BuildRound();
		CubePlayer player = Piece(Vector2.zero, true);
		Step(2);
		Program.Drag(90, 5);
		Assert.True(player.forward.y > 0.1f);

		Engine.Clear();
		manager = Scenes.BuildRound();
		player = Piece(Vector2.zero, true);
		// With isKeyBoard set, the arrow keys steer instead of the drag.
		player.GetComponent<MouseControllor>().isKeyBoard = true;
		Step(2);
		Input.SetKey(KeyCode.LeftArrow, true);
		Step(5);
		Input.SetKey(KeyCode.LeftArrow, false);
		Assert.True(player.forward.y > 0.1f);

		float y = 0;
		// Each frame the player must stay within circleRange (1e-3 slack) and never move down;
		// after 120 frames it rests on the rim above y = 4.
		for (int i = 0; i < 120; i++)
		{
			Step();
			Assert.True(player.pos.magnitude <= manager.circleRange + 1e-3f);
			Assert.True(player.pos.y >= y);
			y = player.pos.y;
		}
		Assert.Equal(manager.circleRange, player.pos.magnitude, 3);
		Assert.True(y > 4);
	}

	[Fact]
	public void PiecesCarryNamesAndTheCameraFollowsThePlayer()
	{
		PlayerPrefs.SetString("name", "Robin");
		CubeMananger manager = Scenes.BuildRound();
		CubePlayer player = Piece(Vector2.zero, true);
		CubePlayer rival1 = Piece(new Vector2(5, 5), false);
		CubePlayer rival2 = Piece(new Vector2(-5, 5), false);
		Step(10);

		// The player's name comes from the "name" pref; rivals draw distinct names from names.txt.
		Assert.Equal(("Robin", "Robin"), (player.name, player.cubeName.text));
		string[] names = System.IO.File.ReadAllLines("names.txt");
		Assert.Contains(rival1.cubeName.text, names);
		Assert.Contains(rival2.cubeName.text, names);
		Assert.NotEqual(rival1.name, rival2.name);
		// The camera sits over the player at z = -10.
		AssertNear(new Vector3(player.pos.x, player.pos.y, -10), manager.mainCamera.transform.position);
		Assert.True(player.pos.x > 1);
	}

	[Fact]
	public void TheStartPlaysARoundToItsEnd()
	{
		string output = Printed(Program.Main);
		Assert.Contains("Name: Robin", output);
		Assert.Contains("Next skin: Play 1 consecutive day, 0%", output);
		// The best cover must be printed between 10.00% and 99.99%.
		Assert.Matches(@"Best cover [1-9]\d\.\d\d%", output);
		Assert.Contains("Unlocked skins: 0 ", output);
		Assert.False(CubeMananger.Instance.player);
	}
}
