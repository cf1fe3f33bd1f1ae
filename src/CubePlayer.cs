/*
 * Runs one player or AI piece in a territory game. The piece owns an area polygon in rm and a
 * trail in rc, and each frame it steers a heading angle from action and moves inside a circular
 * arena. The first Update sets up materials, the area and the start position. Later updates move
 * the piece and extend or close the trail through CheckCombineNewArea, then test trail crossings
 * against pieces that CubeMananger reports in camera view. Closing a trail keeps the larger of the
 * two polygons it splits off, stores its area in score and trims other areas with
 * CheckCutOtherArea. LateUpdate removes dead pieces, and the manager's player first shows an
 * explosion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CubePlayer : MonoBehaviour
{
	/// <summary>
	/// ROTATE_CLOCKWISE adds to angle and ROTATE_COUNTER_CLOCKWISE subtracts from it, each live
	/// frame.
	/// </summary>
	public enum Action
	{
		ROTATE_NONE,
		ROTATE_CLOCKWISE,
		ROTATE_COUNTER_CLOCKWISE
	}
	public Texture2D lineTex;
	public Texture2D faceTex;
	/// <summary>
	/// These three values pass unchanged to rm.Initial or rm.Initial2 in the first Update.
	/// </summary>
	public Vector3 birthPos = Vector3.zero;
	public Vector2 birthScaleRange = new Vector2(0.5f,1);
	public int birthCount = 10;
	/// <summary>
	/// Distance per step: a human piece steps every frame, an AI only once more than 0.03 seconds
	/// have built up in time.
	/// </summary>
	public float speed = 0.15f;
	public Action action = Action.ROTATE_NONE;
	public bool changeColor = true;
	public Color color;
	public Color shadowColor;
	public RenderMesh rm;
	public RenderChain rc;
	public GameObject cube;
	public TextMesh cubeName;
	public TextMesh killText;
	public GameObject cubeObject;
	public MeshRenderer cubeRender;
	public GameObject particle;
	[HideInInspector]
	public double score = 0;
	[HideInInspector]
	public int killNumber = 0;
	[HideInInspector]
	public int killTotalNumber = 0;
	/// <summary>
	/// The window resets every 2 seconds of living time, not 2 seconds after a kill.
	/// </summary>
	private float killTime = 0;
	public bool isAi = true;
	[HideInInspector]
	public int changeNumber = 0;
	[HideInInspector]
	public bool isDead = true;
	/// <summary>
	/// Heading in degrees with no wrap; forward is rebuilt from it each live frame.
	/// </summary>
	private float angle = 0;
	private float time = 0;
	[HideInInspector]
	public Vector2 pos = Vector2.zero;
	/// <summary>
	/// Position before the latest step; the segment prePos to pos is what is tested against other
	/// trails.
	/// </summary>
	private Vector2 prePos = Vector2.zero;
	[HideInInspector]
	public Vector2 forward = Vector2.right;
	public float deltaAngle = 2.5f;
	/// <summary>
	/// MouseControllor writes this; each frame turns by the smaller of the two, so it can only slow
	/// turning below deltaAngle.
	/// </summary>
	public float curDeltaAngle = 2.5f;
	/// <summary>
	/// Inside-own-area state after the last step; CheckCombineNewArea compares it with the new
	/// state to find leaving and returning.
	/// </summary>
	public bool isNowInMesh = true;
	

	/// <summary>
	/// Scratch lists for the two candidate polygons when a trail closes, cleared before each use.
	/// </summary>
	private List<Vector3> outterList1 = new List<Vector3>();
	private List<Vector3> outterList2 = new List<Vector3>();

	private bool runOnce = true;
	/// <summary>
	/// Keeps the death coroutine to a single start.
	/// </summary>
	private bool isOnce = false;

	/// <summary>
	/// True when the latest step moved more than 0.02; on AI frames without a step it keeps its old
	/// value.
	/// </summary>
	private bool needUpdateCollide = true;
	public void SetName(string name)
	{
		cubeName.text = name;
		this.name = name;
	}


	/// <summary>
	/// Tiers follow kills in the current window: 0 clears the text, 1, 2, then 3 or more.
	/// </summary>
	public void ShowkillText()
	{
		if (killNumber>2)
		{
			killText.text = "more kill";
		}
		else if (killNumber == 2)
		{
			killText.text = "double kill";
		}
		else if (killNumber == 1)
		{
			killText.text = "kill";
		}
		else
		{
			killText.text = "";
		}
	}

	void Start ()
	{
		CubeMananger.Instance.AddCube(this);
	}

	void OnDestroy()
	{
		if (CubeMananger.Instance.IsSameObj(this))
		{
			XSingleton<UnlockManager>.Instance.AddIsKillKing();
		}
		CubeMananger.Instance.RemoveCube(this);
		// Frees the material copy made in the first Update.
		Destroy(cubeRender.material);
	}

	void Update()
	{
		if (runOnce)
		{
			if (faceTex)
			{
				rm.mat.SetTexture("_MainTex", faceTex);
				// Shadow is tinted with the texture's bottom-left pixel.
				rm.shadow.mat.SetColor("_Color", faceTex.GetPixel(0, 0));
			}
			else
			{
				rm.shadow.mat.SetColor("_Color", color);
			}

			if (lineTex)
			{
				rc.mat.SetTexture("_MainTex", lineTex);
			}
			
			// Copies the shared material so the color set below tints only this piece, not every
			// renderer sharing it; the copy is destroyed with the piece.
			cubeRender.material = Instantiate(cubeRender.sharedMaterial) as Material;
			
			if (changeColor)
			{
				rm.mat.SetColor("_Color", color);
				rc.mat.SetColor("_Color", color);

				cubeRender.material.SetColor("_Color", color);
			}
			if (changeNumber == 0)
			{
				rm.Initial(birthPos, birthScaleRange, birthCount);
			}
			else
			{
				rm.Initial2(birthPos, birthScaleRange, birthCount, changeNumber);
			}

			curDeltaAngle = deltaAngle;

			score = FillCloseGraphicsWithTriangles.PolygonSurface(rm.Vertices);

			// Both start at the area's centre, so the first tested segment begins there.
			prePos = pos = rm.GetCenterPositon();

			cube.transform.position = pos;
			cubeRender.enabled = true;
			cubeName.GetComponent<MeshRenderer>().enabled = true;
			killText.GetComponent<MeshRenderer>().enabled = true;
			float h, s, v;
			Color.RGBToHSV(color, out h, out s, out v);
			// A darker shade of the piece colour: red (1,0,0) gives saturation 0.7 and value 0.5,
			// about (0.5,0.15,0.15).
			killText.color = Color.HSVToRGB(h, s*0.7f, v*0.5f);
			
			isNowInMesh = rm.IsInBound(pos);

			runOnce = false;
		}
		else
		{
			if (!isDead)
			{
				if (action == Action.ROTATE_COUNTER_CLOCKWISE)
				{
					// E.g. deltaAngle 2.5 and curDeltaAngle 0.8 turn 0.8 degrees this frame.
					angle -= Mathf.Min(deltaAngle, curDeltaAngle);
				}
				else if (action == Action.ROTATE_CLOCKWISE)
				{
					angle += Mathf.Min(deltaAngle, curDeltaAngle);
				}

				forward.x = Mathf.Cos(angle * Mathf.Deg2Rad);
				forward.y = Mathf.Sin(angle * Mathf.Deg2Rad);
				time += Time.deltaTime;
				killTime += Time.deltaTime;

				if (killTime > 2.0f)
				{
					if (killNumber>0)
					{
						killNumber = 0;
						ShowkillText();
					}
					killNumber = 0;
					killTime = 0;
				}
				
				// A human piece steps every frame; an AI waits until over 0.03 seconds have built
				// up.
				if (!isAi || time > 0.03f)
				{
					time = 0;
					prePos = pos;
					pos += forward * speed;
					float radius = CubeMananger.Instance.circleRange;
					if (pos.magnitude>=radius)
					{
						// Already on the rim: snap onto it and turn the heading to the chord
						// actually travelled, so the piece slides along the edge.
						if(Mathf.Abs(prePos.magnitude - radius) <= 0.001f)
						{
							Vector2 dir = pos.normalized;
							pos = dir * radius;
							Vector2 dir1 = (pos - prePos).normalized;
							// 2D cross product of forward and the chord; its sign picks the turn
							// direction and asin gives its size.
							float sin = forward.x * dir1.y - forward.y * dir1.x;
							float fAngle = Mathf.Abs(Mathf.Asin(sin)*Mathf.Rad2Deg);
							if (sin>0)
							{
								angle += fAngle;
							}
							else if (sin<0)
							{
								angle -= fAngle;
							}
						}
						else
						{
							// Coming from inside: stop where the ray from prePos along forward
							// meets the circle. With prePos (9.9,1), forward (1,0) and radius 10,
							// n is (0,1), nfs is 1, the half-chord is sqrt(99), about 9.95, and
							// pos becomes (9.95,1).
							Vector2 dir = forward;
							Vector2 n = new Vector2(-forward.y, forward.x);

							float nfs = Vector2.Dot(n, prePos);

							Vector2 resNf = n * nfs;
							
							// Max with 0 keeps rounding from giving Sqrt a negative argument.
							float finalLength = Mathf.Sqrt(Mathf.Max(radius * radius - nfs * nfs, 0));

							Vector2 st = resNf + dir * finalLength;


							
							pos = st;
						}
					}
					cubeObject.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
					cube.transform.position = pos;
					
					// Measured after rim clamping, so a step blocked at the rim can fall under
					// 0.02 and skip collision updates.
					if(Vector3.Distance(prePos, pos) > 0.02f)
					{
						needUpdateCollide = true;
					}
					else
					{
						needUpdateCollide = false;
					}

					if (needUpdateCollide)
					{
						CheckCombineNewArea();
					}
				}

				Vector3 intersection = Vector3.zero;
				// The trail's live list, written into below on a self-crossing.
				List<Vector3> myChainVertices = rc.GetEdges();

				if (particle)
				{
					List<CubePlayer> list = CubeMananger.Instance.FindAllRenderMeshesInCameraView(this);
					bool isInMesh = false;

					foreach (CubePlayer other in list)
					{
						if (other.rm.IsInBound(pos))
						{
							isInMesh = true;
							// Particles take the colour of whichever other area holds pos: the
							// face texture's first pixel, or that piece's color.
							particle.GetComponent<ParticleSystemRenderer>().material.SetColor("_Color", other.faceTex != null ? other.faceTex.GetPixel(0, 0) : other.color);
							break;
						}
					}

					particle.SetActive(isInMesh);
				}

				foreach (CubePlayer otherCube in  CubeMananger.Instance.FindAllRenderChainsInCameraView(this))
				{
					// The bounding-box overlap is a cheap filter before the segment test against
					// the other trail.
					if (rc.IsInBoundRange(otherCube.rc))
					{
						if (FillCloseGraphicsWithTriangles.ChainAcross(otherCube.rc.GetEdges(), prePos, pos, ref intersection))
						{
							// The victim is removed in its own LateUpdate.
							otherCube.isDead = true;
							killNumber++;
							killTotalNumber++;
							ShowkillText();
							if (!isAi)
							{
								CubeMananger.Instance.ShowKillTips(otherCube.color);
							}
						}
					}
				}

				if (needUpdateCollide)
				{
					if (FillCloseGraphicsWithTriangles.ChainAcrossItself(myChainVertices, ref intersection))
					{
						// The trail end is moved onto the crossing point before this piece dies.
						myChainVertices[myChainVertices.Count - 1] = intersection;
						isDead = true;
					}
				}
				rc.UpdateMesh();
			}
		}
	}

	void LateUpdate()
	{
		if (isDead)
		{
			// The manager's player shows the explosion once and is destroyed a second later;
			// others go at once.
			if (this == CubeMananger.Instance.player)
			{
				if (!isOnce)
				{
					isOnce = true;
					StartCoroutine(Wait());
				}
				
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
	}
	
	IEnumerator Wait()
	{
		CubeMananger.Instance.ParticalBoom.GetComponent<ParticleSystemRenderer>().material.SetColor("_Color", faceTex != null ? faceTex.GetPixel(0, 0) : color);
		// Hides the piece's first child so only the explosion is seen.
		cubeObject.transform.GetChild(0).gameObject.SetActive(false);
		CubeMananger.Instance.ParticalBoom.transform.position = cubeObject.transform.position;
		CubeMananger.Instance.ParticalBoom.SetActive(true);
		if (!isAi)
		{
			// Vibrates only for a human piece and only when the stored setting is 1.
			if (PlayerPrefs.GetInt("IsOpenShake")==1)
			{
				Handheld.Vibrate();
			}
		}
		
		yield return new WaitForSeconds(1f);
		Destroy(this.gameObject);
	}

	int GetNext(int i, int maxCount)
	{
		// Cyclic index: GetNext(4,5) is 0 and GetPrev(0,5) is 4.
		return (i + 1) % maxCount;
	}

	int GetPrev(int i, int maxCount)
	{
		if (i==0)
		{
			return maxCount - 1;
		}
		else
		{
			return i - 1;
		}
	}



	/// <summary>
	/// Reroutes another area's outline along this trail: each pair of crossings gives a piece made
	/// of a crossing point, trail points back to the paired crossing, and that area's vertices
	/// onward. The pieces replace otherRm's vertices and its mesh is rebuilt.
	/// </summary>
	void CheckCutOtherArea(RenderMesh otherRm, List<Vector3> edges)
	{
		bool have = false;
		for (int i=0; i<edges.Count; ++i)
		{
			// No trail point inside the other area means nothing is changed.
			if (otherRm.IsInBound(edges[i]))
			{
				have = true;
				break;
			}
		}

		if (!have)
		{
			return;
		}

		List<Vector3> cutOtherArea = new List<Vector3>();
		List<Vector3> intersectPos = new List<Vector3>();
		List<int> fromGet = new List<int>();
		List<int> toGetTo = new List<int>();
		List<Vector3> otherVertices = otherRm.Vertices;
		for (int i=0; i< edges.Count - 1; ++i)
		{
			int nextIndex = i + 1;
			Vector3 intersection = Vector3.zero;
			int intersectIndex = 0;
			

			// Each trail segment yields at most one crossing, with the crossed polygon edge in
			// fromGet and the trail index in toGetTo.
			if (FillCloseGraphicsWithTriangles.GetIntersectionPoint(otherVertices, edges[i], edges[nextIndex], ref intersection, ref intersectIndex))
			{
				intersectPos.Add(intersection);
				fromGet.Add(intersectIndex);
				toGetTo.Add(i);
			}
		}

		int intersectCount = intersectPos.Count;
		// Odd counts or fewer than two crossings cannot pair up, so the area is left as is.
		if ((intersectCount & 1) != 0)
		{
			return;
		}

		if (intersectCount < 2)
		{
			return;
		}

		// Pairs are walked backward from the last crossing. With two crossings: crossing 1, trail
		// points from toGetTo[1] down to toGetTo[0]+1, crossing 0, then vertices from fromGet[0]
		// up to before fromGet[1].
		int start1 = intersectCount - 1;
		bool breakOut = false;
		do
		{
			int j = GetPrev(start1, intersectCount);
			int k = GetPrev(j, intersectCount);
			
			Vector3 pos0 = intersectPos[start1];
			Vector3 pos1 = intersectPos[j];
			int removeId0 = fromGet[start1];
			int removeId1 = fromGet[j];
			int removeId2 = fromGet[k];
			int removeToId0 = toGetTo[start1];
			int removeToId1 = toGetTo[j];

			cutOtherArea.Add(pos0);
			for (int i = removeToId0; ; )
			{
				cutOtherArea.Add(edges[i]);
				i--;
				if (i == removeToId1)
				{
					break;
				}
			}
			cutOtherArea.Add(pos1);
			
			for (int i = removeId1; ; )
			{
				if (i == removeId0)
				{
					breakOut = true;
					break;
				}
				else
				{
					cutOtherArea.Add(otherVertices[i]);
				}
				i = GetNext(i, otherVertices.Count);
				if (i == removeId2)
				{
					break;
				}
			}

			if (breakOut)
			{
				break;
			}

			start1 = k;
		} while (start1 != (intersectCount - 1));

		
		FillCloseGraphicsWithTriangles.OptimizeTriangleEdge(cutOtherArea);
		
		otherRm.Vertices.Clear();
		otherRm.Vertices.AddRange(cutOtherArea);
		otherRm.UpdateMesh(true, true);
	}

	void CheckCombineNewArea()
	{
		// Called only after a step that moved more than 0.02.
		bool newInMesh = rm.IsInBound(pos);
		if (!newInMesh)
		{
			if (isNowInMesh)
			{
				// On leaving, the last inside position starts the trail.
				rc.AddPoint(prePos);
			}
			rc.AddPoint(pos);
		}
		else
		{
			if (rc.HasEnoughPoints())
			{
				// Returning with at least two trail points: the return point ends the trail before
				// closing.
				if (!isNowInMesh)
				{
					rc.AddPoint(pos);
				}

				List<Vector3> myEdges = rc.GetEdges();

				int chainCount = myEdges.Count;
				if (chainCount>=2)
				{
					Vector3 intersection1 = Vector3.zero;
					int formId1 = 0;
					Vector3 intersection2 = Vector3.zero;
					int formId2 = 0;

					// The last and first trail segments must both cross the area's outline, giving
					// where the trail left and came back.
					if (FillCloseGraphicsWithTriangles.GetIntersectionPoint(rm.Vertices, myEdges[chainCount - 1], myEdges[chainCount - 2], ref intersection1, ref formId1)
						&& FillCloseGraphicsWithTriangles.GetIntersectionPoint(rm.Vertices, myEdges[0], myEdges[1], ref intersection2, ref formId2))
					{
						outterList1.Clear();
						outterList2.Clear();
						
						Vector3 startP = myEdges[0];
						Vector3 endP = myEdges[chainCount - 1];

						// The endpoints are swapped for the exact crossings while both candidate
						// polygons are built.
						myEdges[0] = intersection2;
						myEdges[chainCount - 1] = intersection1;

						// With six vertices, formId1 4 and formId2 1, list 1 gets v4,v5,v0 and
						// then the trail forward, and list 2 gets v1,v2,v3 and then the trail
						// backward.
						for (int i = formId1; ; )
						{
							outterList1.Add(rm.Vertices[i]);
							i = GetNext(i, rm.Vertices.Count);
							if (i == formId2)
							{
								break;
							}
						}

						for (int i=0; i<myEdges.Count; ++i)
						{
							outterList1.Add(myEdges[i]);
						}

						for (int i = formId2; ; )
						{
							outterList2.Add(rm.Vertices[i]);
							i = GetNext(i, rm.Vertices.Count);
							if (i == formId1)
							{
								break;
							}
						}
						
						for (int i = myEdges.Count-1; i >=0 ; --i)
						{
							outterList2.Add(myEdges[i]);
						}

						FillCloseGraphicsWithTriangles.OptimizeTriangleEdge(outterList1);
						FillCloseGraphicsWithTriangles.OptimizeTriangleEdge(outterList2);

						double s1 = FillCloseGraphicsWithTriangles.PolygonSurface(outterList1);
						double s2 = FillCloseGraphicsWithTriangles.PolygonSurface(outterList2);

						rm.Vertices.Clear();

						// myEdges is the trail's own list, so its real endpoints are put back.
						myEdges[0] = startP;
						myEdges[chainCount - 1] = endP;

						// The larger polygon wins, list 1 on a tie. Reversing the trail when list
						// 2 wins makes it match that polygon's order.
						if (s1 < s2)
						{
							rm.Vertices.AddRange(outterList2);
							myEdges.Reverse();
							score = s2;
						}
						else
						{
							rm.Vertices.AddRange(outterList1);
							score = s1;
						}
						
						foreach (CubePlayer otherCube in CubeMananger.Instance.FindAllRenderMeshesInCameraView(this))
						{
							FillCloseGraphicsWithTriangles.OptimizeTriangleEdge(myEdges);
							CheckCutOtherArea(otherCube.rm, myEdges);
						}
						rm.UpdateMesh(true, true);
                    }
                }
			}
			// Clears the trail on every step inside the own area, whether or not a closure
			// happened.
			rc.ClearPoints();
		}
		isNowInMesh = newInMesh;
	}
}
