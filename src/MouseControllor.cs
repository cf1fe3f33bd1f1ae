/*
 * Turns input into a steering action for the CubePlayer on the same object and keeps the camera on
 * that piece. Arrow keys pick a fixed turn direction. For the mouse, the drag direction from the
 * press point is compared with the heading, and the turn direction and size make the heading swing
 * toward the drag.
 */
using UnityEngine;

public class MouseControllor : MonoBehaviour {

	private CubePlayer cubePlayer;
	public bool isKeyBoard = false;
	const float deltaAngle = 3.0f;
	bool isMouseDown = false;
	Vector3 firstMousePos = Vector3.zero;

	void Start()
	{
		cubePlayer = GetComponent<CubePlayer>();
	}


	void Update()
	{
		if (cubePlayer)
		{
			if (isKeyBoard)
			{
				if (Input.GetKey(KeyCode.LeftArrow))
				{
					// ROTATE_CLOCKWISE makes CubePlayer increase angle.
					cubePlayer.action = CubePlayer.Action.ROTATE_CLOCKWISE;
				}
				else if (Input.GetKey(KeyCode.RightArrow))
				{
					cubePlayer.action = CubePlayer.Action.ROTATE_COUNTER_CLOCKWISE;
				}
				else
				{
					cubePlayer.action = CubePlayer.Action.ROTATE_NONE;
				}
			}
			else
			{
				// Reset every frame, so only a held button with a drag keeps turning.
				cubePlayer.action = CubePlayer.Action.ROTATE_NONE;
				if (Input.GetMouseButton(0))
				{
					if (!isMouseDown)
					{
						firstMousePos = Input.mousePosition;
						isMouseDown = true;
					}
					else
					{
						// Measured from the press point, not the last frame; no drag gives zero
						// and no turn.
						Vector2 moveDir = (Input.mousePosition - firstMousePos).normalized;
						if (moveDir.magnitude > 0)
						{
							// Sine of the angle from heading to drag; positive means the drag lies
							// toward larger angles.
							float sin = cubePlayer.forward.x * moveDir.y - cubePlayer.forward.y * moveDir.x;
							if (sin == 0)
							{
								cubePlayer.action = CubePlayer.Action.ROTATE_NONE;
							}
							else if (sin > 0)
							{
								// A 2 degree gap is raised to 3, which CubePlayer caps at
								// deltaAngle; gaps under 1 degree stay as they are.
								cubePlayer.curDeltaAngle = Mathf.Asin(Mathf.Abs(sin)) * Mathf.Rad2Deg;
								if (cubePlayer.curDeltaAngle >=1 && cubePlayer.curDeltaAngle <= 3.0f)
								{
									cubePlayer.curDeltaAngle = 3.0f;
								}
								cubePlayer.action = CubePlayer.Action.ROTATE_CLOCKWISE;
							}
							else if (sin < 0)
							{
								cubePlayer.curDeltaAngle = Mathf.Asin(Mathf.Abs(sin)) * Mathf.Rad2Deg;
								if (cubePlayer.curDeltaAngle >= 1 && cubePlayer.curDeltaAngle <= 3.0f)
								{
									cubePlayer.curDeltaAngle = 3.0f;
								}
								cubePlayer.action = CubePlayer.Action.ROTATE_COUNTER_CLOCKWISE;
							}
						}
					}
				}
				else
				{
					isMouseDown = false;
				}
			}
			CubeMananger.Instance.SetCameraPostion(cubePlayer.pos);
		}
		
	}
}
