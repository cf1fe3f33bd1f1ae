/*
 * Moves this object a fixed step each frame along a heading angle, steered by mouse drag or by the
 * arrow keys. It keeps the object within a circle of radius 10 around the origin, either by
 * sliding along the rim or by stopping where the heading meets the rim. The cube is rotated about
 * z by the same angle.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 物体旋转测试
/// </summary>
public class RotationTest : MonoBehaviour
{
    public Vector3 forward = Vector3.right;
    private float angle = 0;
    /// <summary>
    /// Distance moved per frame; it is not scaled by frame time.
    /// </summary>
    public float speed = 0.03f;
    public Vector3 pos;

    private Vector3 prePos;

    public GameObject cube;
    public TextMesh text;
    private bool isHitCircle = false;

    public bool IsKeyBoardControl = false;
    bool isMouseDown;
    Vector3 firstMousePos = new Vector3();
    // Use this for initialization
    void Start()
    {
        pos = this.transform.position;
        text.text = NameRandom.Instance.GetAName();
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsKeyBoardControl)
        {
            if (Input.GetMouseButton(0))
            {
                if (!isMouseDown)
                {
                    // The first frame of a press records the anchor point, and later frames steer
                    // toward the direction from that anchor.
                    firstMousePos = Input.mousePosition;
                    isMouseDown = true;
                }
                else
                {
                    // After normalizing, the length is 1, or 0 when the mouse has not moved, so
                    // the length check skips a zero drag.
                    Vector2 dir = (Input.mousePosition - firstMousePos).normalized;
                    float len = dir.magnitude;
                    if (len > 0)
                    {
                        // The z value of the 2D cross product: it is positive when the drag points
                        // counter-clockwise of the heading. For example, forward (1,0) and drag
                        // (0,1) give 1, so the heading turns 2.5 degrees per frame toward the
                        // drag.
                        float crossV = forward.x * dir.y - forward.y * dir.x;
                        if (crossV > 0)
                        {
                            angle += 2.5f;
                        }
                        else if (crossV < 0)
                        {
                            angle -= 2.5f;
                        }
                    }
                }
            }
        }
        else
        {
            if (Input.GetKey(KeyCode.RightArrow))
            {

                // The right arrow turns clockwise and the left arrow counter-clockwise, 2.5
                // degrees per frame.
                angle -= 2.5f;
            }
            else if(Input.GetKey(KeyCode.LeftArrow))
            {
                angle += 2.5f;
            }
        }

        forward.x = Mathf.Cos( angle*Mathf.Deg2Rad );
        forward.y = Mathf.Sin(angle * Mathf.Deg2Rad);

        // The position from before the step is kept so that a step leaving the circle can be
        // replaced.
        prePos = pos;
        pos += forward * speed;
        float r0 = 0;//内圈
        float r1 = 10f;//中圈
        float r = r1 - r0;
        if (pos.magnitude >= r)
        {
            // When the object was already on the rim, the new point is pulled back onto the
            // circle. The heading is then turned by the angle between it and the chord just
            // travelled, using the arcsine of their cross product, so the motion follows the rim.
            if (Mathf.Abs(prePos.magnitude - r) <= 0.00001f)//在圈上，切线方向
            {
                 Vector3 veck = pos.normalized;
                pos = veck * r;

                Vector3 curDir = (pos - prePos).normalized;
                float crossV = forward.x * curDir.y - forward.y * curDir.x;
                // This local variable hides the field, which is why the field is written as
                // this.angle.
                float angle = Mathf.Abs(Mathf.Asin(crossV)*Mathf.Rad2Deg);
                if (crossV > 0)
                {
                    this.angle += angle;
                }
                else if (crossV < 0)
                {
                    this.angle -= angle;
                }
            }
            else
            {//在圈内画出移动后的位置            
                // Otherwise the point where the heading line from prePos meets the circle is
                // found. dist is prePos's offset perpendicular to the heading, and sqrt(r1² -
                // dist²) is the coordinate along the heading. For example, prePos (0, 9.99) with
                // heading (1,0) gives dist 9.99 and about 0.447, so the result is (0.447, 9.99),
                // which has length 10.
                Vector2 forward = this.forward;
                //用法向和切向空间转换角色坐标和方向            
                Vector2 n = new Vector2(-this.forward.y, this.forward.x);//法线，切线
                //计算角色在法线方向的坐标
                float dist = Vector2.Dot(n, (Vector2)prePos);
                //计算角色在法线方向上的分量
                Vector2 nComp = n * dist;
                //计算角色在切线方向上的X坐标
                float forwardDist = Mathf.Sqrt(r1 * r1 - dist * dist) - r0;
                //将前两步得到的结果转化到世界坐标中，得到角色沿方向移动后的坐标            
                Vector2 center = nComp + forward * forwardDist;
                pos = center;
            }
        }
        //立方体绕z轴旋转
        cube.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        this.transform.position = pos;

    }
}
