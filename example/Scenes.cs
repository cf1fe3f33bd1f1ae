/*
 * Builds in code the menu and the GameLogic round that the game scripts expect, filling each
 * script's fields with new objects and components. Each object is made inactive, filled in and
 * only then switched on, so a component's Awake, which waits for its object to be active, sees
 * every field set. Register gives BuildGameLogic to the scene manager, and a later
 * LoadScene("GameLogic") clears the current objects and runs it; BuildMenu is called directly.
 * BuildGameLogic builds the round first because BuildPiece reads CubeMananger.Instance, which the
 * manager's Awake sets.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the scenes as the scripts expect them (scene files are not written).
/// Each object is set up while inactive, then switched on, as a loaded scene is.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// T is added while the object is off; with active false it stays off, and its Awake waits for
	/// whatever activates it later.
	/// </summary>
	public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		GameObject go = MakeObject(name, parent, false);
		T component = go.AddComponent<T>();
		go.SetActive(active);
		return component;
	}

	/// <summary>
	/// The parent is set before activation, so the active state is judged within that hierarchy; a
	/// null parent makes a root object.
	/// </summary>
	static GameObject MakeObject(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	public static MainMenuUIControl BuildMenu()
	{
		// The root stays inactive until the end, so the menu and record scripts wake with all
		// their fields set.
		GameObject root = MakeObject("MainMenu", null, false);
		MainMenuUIControl menu = root.AddComponent<MainMenuUIControl>();
		PlayerRecord record = root.AddComponent<PlayerRecord>();
		menu.heighestScore = Make<Text>("HighestScore", root.transform);
		menu.scoreSliderBG = Make<Image>("ScoreSliderBG", root.transform);
		menu.scoreSlider = Make<Image>("ScoreSlider", root.transform);
		// One input field is shared by the menu and the record.
		record.nameInput = menu.input = Make<InputField>("NameInput", root.transform);
		// The settings panel starts inactive, so its toggle is inactive in the hierarchy too.
		menu.setRoot = MakeObject("SetRoot", root.transform, false);
		menu.shakeToggle = Make<Toggle>("ShakeToggle", menu.setRoot.transform);
		menu.startbtn = MakeObject("StartButton", root.transform);
		menu.selectRoleButton = MakeObject("SelectRoleButton", root.transform);

		// One skin a box, under a spinning parent.
		Transform spin = Make<RotateObject>("RoleRoot", root.transform).transform;
		menu.roleSet = MakeObject("RoleSet", spin);
		// One child per skin, stopping at the first index for which UnlockManager gives null; each
		// child starts inactive.
		for (int i = 0; XSingleton<UnlockManager>.Instance.Get(i) != null; i++)
		{
			MakeObject("Role" + i, menu.roleSet.transform, false);
		}

		// Built with its own active flag off, so switching on the root leaves the panel off.
		SelectRoleUI select = Make<SelectRoleUI>("SelectRoleBottom", root.transform, false);
		menu.selectRoleBottom = select.gameObject;
		select.boxSet = menu.roleSet;
		select.Select = Make<Button>("Select", select.transform);
		select.Progress = Make<Image>("Progress", MakeObject("ProgressBar", select.transform).transform);
		select.Info = Make<Text>("Info", select.transform);
		select.ProgressText = Make<Text>("ProgressText", select.transform);
		root.SetActive(true);
		return menu;
	}

	/// <summary>
	/// The GameLogic scene without its pieces: the round, its camera, explosion, kill tip and names.
	/// </summary>
	public static CubeMananger BuildRound()
	{
		// Active at once, so Awake sets Instance before any piece is built.
		CubeMananger manager = Make<CubeMananger>("CubeMananger");
		manager.circleRange = 10;
		manager.mainCamera = Make<Camera>("Main Camera");
		// With size 10 and aspect 9/16 the view runs 10 units up and down and 10 × 0.5625 = 5.625
		// units left and right of the camera, the rectangle FindAllInCameraView tests.
		manager.mainCamera.transform.position = new Vector3(0, 0, -10);
		manager.mainCamera.orthographicSize = 10;
		manager.mainCamera.aspect = 9f / 16;
		// An inactive template; ParticalBoom and KillTips below stay off.
		manager.ParticalBoom = Make<ParticleSystemRenderer>("ParticalBoom", null, false).gameObject;
		manager.ParticalBoom.GetComponent<ParticleSystemRenderer>().material = new Material();
		GameObject tips = MakeObject("KillTips", null, false);
		tips.AddComponent<Text>().text = "Kill!";
		manager.killTips = tips.AddComponent<TipsUi>();
		NameRandom names = Make<NameRandom>("NameRandom");
		// The names come from names.txt beside the program; File.ReadAllText throws if it is
		// missing.
		names.TextFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "names.txt")));
		return manager;
	}

	public static CubePlayer BuildPiece(Vector3 birthPos, Color color, bool isPlayer)
	{
		// The piece stays off until every reference is set.
		GameObject go = MakeObject("Cube", null, false);
		CubePlayer piece = go.AddComponent<CubePlayer>();
		piece.birthPos = birthPos;
		piece.color = color;
		piece.isAi = !isPlayer;
		piece.rm = Make<RenderMesh>("Mesh", go.transform);
		piece.rm.mat = new Material();
		piece.rm.shadow = Make<RenderMeshShadow>("Shadow", piece.rm.transform);
		piece.rm.shadow.mat = new Material();
		piece.rc = Make<RenderChain>("Chain", go.transform);
		piece.rc.mat = new Material();
		piece.rc.matCut = new Material();
		piece.cube = MakeObject("Body", go.transform);
		piece.cubeObject = MakeObject("CubeObject", piece.cube.transform);
		piece.cubeRender = Make<MeshRenderer>("Model", piece.cubeObject.transform);
		piece.cubeRender.material = new Material();
		piece.cubeName = Make<TextMesh>("Name", piece.cube.transform);
		piece.cubeName.gameObject.AddComponent<MeshRenderer>();
		piece.killText = Make<TextMesh>("KillText", piece.cube.transform);
		piece.killText.gameObject.AddComponent<MeshRenderer>();
		piece.particle = Make<ParticleSystemRenderer>("Particle", piece.cube.transform, false).gameObject;
		piece.particle.GetComponent<ParticleSystemRenderer>().material = new Material();
		if (isPlayer)
		{
			go.AddComponent<MouseControllor>();
			// The player is assigned before activation, so the piece is already the player when
			// its scripts first run.
			CubeMananger.Instance.player = piece;
		}
		go.SetActive(true);
		return piece;
	}

	/// <summary>
	/// The player in the lower left, and rivals round it; two turn all the time, so they circle
	/// back to their area and claim.
	/// </summary>
	public static void BuildGameLogic()
	{
		BuildRound();
		BuildPiece(new Vector3(-5, -3), new Color(0.2f, 0.6f, 1), true);
		// Set after activation: Awake has run, but Start only comes with the next frame's step.
		BuildPiece(new Vector3(4, 4), new Color(1, 0.4f, 0.3f), false).action = CubePlayer.Action.ROTATE_CLOCKWISE;
		BuildPiece(new Vector3(3, -5), new Color(0.4f, 0.9f, 0.3f), false).action = CubePlayer.Action.ROTATE_COUNTER_CLOCKWISE;
		// A wavy area of 64 points, 8 to a noise offset.
		CubePlayer wavy = BuildPiece(new Vector3(-4, 5), new Color(0.9f, 0.8f, 0.2f), false);
		// Also set after activation and before Start.
		wavy.birthCount = 64;
		wavy.changeNumber = 8;
	}

	public static void Register()
	{
		SceneManager.Register("GameLogic", BuildGameLogic);
	}
}
