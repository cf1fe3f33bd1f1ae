using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The round of the GameLogic scene: keeps the pieces, names them and sets them going, moves the
/// camera over the player, and records the round's results when the player's piece is gone.
/// </summary>
public class CubeMananger : MonoBehaviour
{
	public static CubeMananger Instance;

	public float circleRange = 10;
	public CubePlayer player;
	public GameObject ParticalBoom;
	public Camera mainCamera;
	public TipsUi killTips;

	private List<CubePlayer> cubes = new List<CubePlayer>();
	private float outsideTime = 0;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Update()
	{
		// The longest stretch the player stays outside its own area this round.
		if (player && !player.isDead && !player.isNowInMesh)
		{
			outsideTime += Time.deltaTime;
			UnlockManager unlock = XSingleton<UnlockManager>.Instance;
			unlock.AGameSurvivalTime = Mathf.Max(unlock.AGameSurvivalTime, outsideTime);
		}
		else
		{
			outsideTime = 0;
		}
	}

	public void AddCube(CubePlayer cube)
	{
		cubes.Add(cube);
		cube.SetName(cube == player ? PlayerPrefs.GetString("name", "Player") : NameRandom.Instance.GetAName());
		cube.isDead = false;
	}

	public void RemoveCube(CubePlayer cube)
	{
		cubes.Remove(cube);
		if (cube != player)
		{
			return;
		}

		// The cover is the player's area over the arena's; the best is kept as a 0..1 fraction,
		// the unlocks take it as a percent.
		float cover = (float)(cube.score / (Mathf.PI * circleRange * circleRange));
		if (cover > PlayerPrefs.GetFloat("highestScore", 0))
		{
			PlayerPrefs.SetFloat("highestScore", cover);
		}
		UnlockManager unlock = XSingleton<UnlockManager>.Instance;
		unlock.AGameCoverMap = cover * 100;
		unlock.AGameKillNum = cube.killTotalNumber;
		unlock.GameEndCheackUnlock();
	}

	/// <summary>
	/// Whether cube is the king, the piece with the highest score, and not the player.
	/// </summary>
	public bool IsSameObj(CubePlayer cube)
	{
		if (cube == player)
		{
			return false;
		}
		foreach (CubePlayer other in cubes)
		{
			if (other.score > cube.score)
			{
				return false;
			}
		}
		return true;
	}

	public void SetCameraPostion(Vector2 pos)
	{
		Vector3 camPos = mainCamera.transform.position;
		mainCamera.transform.position = new Vector3(pos.x, pos.y, camPos.z);
	}

	public List<CubePlayer> FindAllRenderMeshesInCameraView(CubePlayer self)
	{
		return FindAllInCameraView(self, false);
	}

	public List<CubePlayer> FindAllRenderChainsInCameraView(CubePlayer self)
	{
		return FindAllInCameraView(self, true);
	}

	// The other pieces whose territory box, or trail box, meets the camera's view: the rectangle
	// of its orthographic size around its position.
	List<CubePlayer> FindAllInCameraView(CubePlayer self, bool byChain)
	{
		Vector3 center = mainCamera.transform.position;
		float halfHeight = mainCamera.orthographicSize;
		float halfWidth = halfHeight * mainCamera.aspect;
		List<CubePlayer> list = new List<CubePlayer>();
		foreach (CubePlayer cube in cubes)
		{
			Vector3 min = byChain ? cube.rc._minPos : cube.rm._minPos;
			Vector3 max = byChain ? cube.rc._maxPos : cube.rm._maxPos;
			if (cube != self && max.x >= center.x - halfWidth && min.x <= center.x + halfWidth
				&& max.y >= center.y - halfHeight && min.y <= center.y + halfHeight)
			{
				list.Add(cube);
			}
		}
		return list;
	}

	public void ShowKillTips(Color color)
	{
		TipsUi tips = Instantiate(killTips);
		tips.color = color;
		tips.gameObject.SetActive(true);
	}
}
