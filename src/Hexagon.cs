using UnityEngine;

///<summary>
/// 六边形网格，奇数列在y方向上偏移一个 hexagonHeight
/// 坐标分解为： (x * hexagonWidth, y * 2 * hexagonHeight) + 奇数列 （0,hexagonHeight） 偶数列  （0,0）
/// Hexagon grid, odd columns are shifted up by hexagonHeight
///</summary>
public class Hexagon
{
    /// <summary>
    /// 图块共享网格物体
    /// </summary>
    public Mesh ShareMesh;

    /// <summary>
    /// 构造出来的六边形宽度
    /// Width of the hexagon
    /// </summary>
    public const float HexagonWidth = 0.25f * 6;
    /// <summary>
    /// 构造出来的六边形高度
    /// Height of the hexagon
    /// </summary>
    public const float HexagonHeight = 0.8660254f;

    /// <summary>
    /// 设置网格大小
    /// </summary>
    /// <param name="size"></param>
    public void SetHexagonSize(float size)
    {
        _hexagonSize = size;
    }

    /// <summary>
    /// 创造网格
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="hexagons"></param>
    public void CreateHexagons(int x, int y, Vector2[] hexagons)
    {
        for (int row = 0; row < y; row++)
        {
            for (int col = 0; col < x; col++)
            {
                HexCeilToWorldPos(col, row, ref hexagons[row * x + col]);
            }
        }
    }

    /// <summary>
    /// 网格转换成世界坐标
    /// </summary>
    /// <param name="x">网格坐标 x</param>
    /// <param name="y">网格坐标 y</param>
    /// <param name="pos">世界坐标</param>
    public void HexCeilToWorldPos(int x, int y, ref Vector2 pos)
    {
        //奇数列向上偏移
        float curHexagonWidth = _hexagonSize * HexagonWidth;
        // Example, size 1, cell (3,2): x = 3*1.5 = 4.5; odd column, so y = 2*2*0.866 + 0.866 ≈
        // 4.330.
        float curHexagonHeight = _hexagonSize * HexagonHeight;
        float xOffset = x * curHexagonWidth;
        float yOffset = y * curHexagonHeight  * 2+ (x & 1) * curHexagonHeight;
        pos.x = xOffset;
        pos.y = yOffset;
    }

    /// <summary>
    /// 世界坐标转换为网格
    /// </summary>
    /// <param name="pos">世界坐标</param>
    /// <param name="x">网格坐标 x</param>
    /// <param name="y">网格坐标 y</param>
    public void WorldPosToHexCeil(Vector2 pos, out int x, out int y)
    {
        //矩形内判断六边形
        float curHexagonWidth = _hexagonSize * HexagonWidth;
        float curHexagonHeight = _hexagonSize * HexagonHeight;
        // (int) truncates toward zero, so x = -0.5 and x = 0.5 both give column 0.
        int xRectCount = (int)(pos.x / curHexagonWidth);
        //奇偶列检测
        float xDir = pos.x - xRectCount * curHexagonWidth;
        //高度检测
        int yRectCount = (int)(pos.y / curHexagonHeight);
        float yDir = pos.y - yRectCount * curHexagonHeight;
        //斜线检测
        float check = (curHexagonWidth * curHexagonWidth + curHexagonHeight * curHexagonHeight) * 0.5f;
        // The plane is cut into W by H rectangles, and the parity of column plus row picks which
        // diagonal splits the rectangle between two cells.
        bool isEvenGrid = ((xRectCount + yRectCount) & 1) == 0;
        //关键一步
        yRectCount = yRectCount / 2;
        if (isEvenGrid)
        {
            // Dot product with (W,H) above (W²+H²)/2 means the point is nearer the rectangle's far
            // corner than its origin.
            if (xDir * curHexagonWidth + yDir * curHexagonHeight > check)
            {
                xRectCount += 1;
                if ((xRectCount & 1) == 0) yRectCount += 1;
            }
        }
        else
        {
            // Here the centres are the lower-right and upper-left corners, split at (W²-H²)/2.
            if ((xDir * curHexagonWidth - yDir * curHexagonHeight) > check - curHexagonHeight * curHexagonHeight)
            {
                xRectCount += 1;
            }
            else if ((xRectCount & 1) == 0) yRectCount += 1;
        }

        x = xRectCount;
        y = yRectCount;
    }

    private float _hexagonSize = 1f;
}
