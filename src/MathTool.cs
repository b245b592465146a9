/*
 * Even-odd ray test: counts the polygon edges crossed by a ray from p toward +x. An odd count
 * means p is inside, and an empty list gives false.
 */
using UnityEngine;
using System.Collections.Generic;

public class MathTool
{
    public static bool IsPointInPolygon(Vector2 p, List<Vector2> vertexs)
    {
        int nCross = 0;
        int vertexCount = vertexs.Count;
        for (int i = 0; i < vertexCount; i++)
        {
            Vector2 v1 = vertexs[i];
            Vector2 v2 = vertexs[(i + 1) % vertexCount];
            // The half-open y test counts a vertex shared by two edges only once and skips
            // horizontal edges, so the division below never divides by zero.
            if (v1.y <= p.y && v2.y > p.y || v1.y > p.y && v2.y <= p.y)
            {
                if (p.x < v1.x + (p.y - v1.y) / (v2.y - v1.y) * (v2.x - v1.x))
                {
                    nCross++;
                }
            }
        }
        if (nCross % 2 == 0)
        {
            return false;
        }
        return true;
    }
}
