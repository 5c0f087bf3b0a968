/*
 * Classifies an integer offset by the signs of x and y. The origin gives 中心, one nonzero
 * coordinate gives one of four axis names, and two nonzero coordinates give one of four diagonal
 * names. Only the constructor sets quadrantName, so default(Quadrant) keeps Null.
 */
using Unity.Mathematics;

public struct Quadrant
{
    public enum QuadrantName
    {
        Null,
        左下,
        右下,
        左上,
        右上,
        中心,
        左,
        右,
        下,
        上
    }
    public readonly QuadrantName quadrantName;
    /// <summary>
    /// 左下 为 （—1，-1）坐标系。
    /// </summary>
    int2 i2;
    public Quadrant(int x, int y)
    {
        i2.x = x;
        i2.y = y;
        if (x == 0 && y == 0)
        {
            quadrantName = QuadrantName.中心;
            return;
        }
        // Zero x with nonzero y: positive y gives 上 and negative y gives 下, so (0, -3) is 下.
        if (i2.x == 0)
        {
            if (i2.y > 0)
            {
                quadrantName = QuadrantName.上;
            }
            else
            {
                quadrantName = QuadrantName.下;
            }
        }
        else if (i2.y == 0)
        {
            if (i2.x > 0)
            {
                quadrantName = QuadrantName.右;
            }
            else
            {
                quadrantName = QuadrantName.左;
            }
        }
        else//象限命名和 屏幕划分方式x,y命名方式相反//
        {
            // x picks 右 or 左 and y picks 上 or 下, so (2, -1) gives 右下 and (-1, 4) gives 左上.
            if (i2.x > 0)
            {
                if (i2.y > 0)
                {
                    quadrantName = QuadrantName.右上;
                }
                else
                {
                    quadrantName = QuadrantName.右下;
                }
            }
            else if (i2.x < 0)
            {
                if (i2.y > 0)
                {
                    quadrantName = QuadrantName.左上;
                }
                else
                {
                    quadrantName = QuadrantName.左下;
                }
            }
            else
            {
                quadrantName = QuadrantName.Null;
            }
        }
    }



}
