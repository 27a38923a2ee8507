/*
 * Static helpers for weighted random picks, uniform list picks, random points in a box, and
 * segment intersection in the XZ plane. Segment tests build each line as a·x + b·z = c from two
 * points, solve the pair by Cramer's rule, then keep the crossing only when it lies inside both
 * segments' bounding boxes; the y coordinate is ignored throughout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SSMath
{
    /// <param name="rares">和为100的概率数组</param>
    /// <param name="ignores">要忽略掉的下标</param>
    /// <returns>取出的随机值的下标,-1表示错误</returns>
    public static int RandomWithRare(List<int> rares, List<int> ignores = null)
    {
        // Check
        if (ignores != null && rares.Count == ignores.Count)
        {
            // -1 comes back when ignores has as many entries as rares, or when no index left to
            // draw has any weight, which no redraw could ever hit.
            return -1;
        }
        int drawable = 0;
        for (int i = 0; i < rares.Count; i++)
        {
            if (ignores == null || !ignores.Contains(i))
            {
                drawable += rares[i];
            }
        }
        if (drawable <= 0)
        {
            return -1;
        }

        /*********** 按概率取值 ***********/
        List<int> rateRange = new List<int>();
        int count = rares.Count;
        int itemRate = 0;
        // The bounds are cumulative, e.g. {20,30,50} gives {20,50,100}.
        rateRange.Add(rares[0]);

        for (int i = 1; i < count; i++)
        {
            itemRate += rares[i - 1];
            rateRange.Add(rares[i] + itemRate);
        }

        while (true)
        {
            // Int Range excludes its upper bound, so v runs 1 to 100 and the first bucket whose
            // cumulative bound reaches v wins. With {20,30,50} and index 1 ignored, v=35 lands in
            // bucket 1 and breaks out to redraw, while v=10 returns 0. If the weights sum to under
            // 100, a v past the last bound matches nothing and is redrawn too.
            int v = UnityEngine.Random.Range(1, 101);
            for (int i = 0; i < count; ++i)
            {
                if (v <= rateRange[i])
                {
                    if (ignores != null && ignores.Contains(i))
                    {
                        break;
                    }

                    return i;
                }
            }
        }
    }

    /// <param name="ignore">要忽略掉的下标</param>
    public static int RandomWithRare(List<int> rares, int ignore)
    {
        List<int> ignores = new List<int>();
        ignores.Add(ignore);
        return RandomWithRare(rares, ignores);
    }

    public static T RandomOfList<T>(List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            UnityEngine.Debug.LogWarning("Data Error!");
            return default(T);
        }

        // Int Range excludes its upper bound, so every index from 0 to Count-1 is equally likely.
        int index = UnityEngine.Random.Range(0, list.Count);
        return list[index];
    }

    public static bool IntersectionSegments(Vector3 a1, Vector3 a2, Vector3 b1, Vector3 b2)
    {
        float x, y;
        bool hasIntersection = IntersectionLines(a1, a2, b1, b2, out x, out y);

        // The point already lies on both lines, so being inside both bounding boxes means it lies
        // on both segments; Approximately lets a crossing at an endpoint survive float error.
        if (hasIntersection && InRange(a1.x, a1.z, a2.x, a2.z, x, y)
            && InRange(b1.x, b1.z, b2.x, b2.z, x, y))
        {
            return true;
        }
        
        return false;
    }

    public static bool IntersectionLines(Vector3 a1, Vector3 a2, Vector3 b1, Vector3 b2, out float x, out float z)
    {
        Equation eq1 = AssignLine(a1, a2);
        Equation eq2 = AssignLine(b1, b2);
        x = 0;
        z = 0;
        return IntersectionLines(eq1, eq2, out x, out z);
    }

    public static Vector3 RandomPoint(Vector3 lb, Vector3 rt)
    {
        float x = UnityEngine.Random.Range(lb.x, rt.x);
        float y = UnityEngine.Random.Range(lb.y, rt.y);
        float z = UnityEngine.Random.Range(lb.z, rt.z);
        return new Vector3(x, y, z);
    }

    private class Equation
    {
        public float a;
        public float b;
        public float c;
    }

    private static Equation AssignLine(Vector3 a, Vector3 b)
    {
        return AssignLine(a.x, a.z, b.x, b.z);
    }

    private static Equation AssignLine(float xA, float yA, float xB, float yB)
    {
        Equation eq = new Equation();
        eq.a = yA - yB;
        eq.b = xB - xA;
        // Both points satisfy a·x + b·y = c; e.g. (0,0)-(2,2) gives a=-2, b=2, c=0.
        eq.c = xB * yA - xA * yB;
        return eq;
    }

    private static bool IntersectionLines(Equation e1, Equation e2, out float x, out float y)
    {
        x = 0;
        y = 0;
        float d = e1.a * e2.b - e2.a * e1.b;
        float dx = e1.c * e2.b - e2.c * e1.b;
        float dy = e1.a * e2.c - e2.a * e1.c;

        // d is zero for parallel or identical lines, so overlapping collinear segments report no
        // intersection and x, y stay 0. Example: adding (0,2)-(2,0), whose line is a=2, b=2, c=4,
        // gives d=-8 and dx=dy=-8, so the crossing is (1,1).
        if (d != 0)
        {
            x = dx / d;
            y = dy / d;
            return true;
        }

        return false;
    }

    private static bool InRange(float xA, float yA, float xB, float yB, float x, float y)
    {
        return InRange(xA, xB, x) && InRange(yA, yB, y);
    }

    private static bool InRange(float lim1, float lim2, float v)
    {
        return IsSame(lim1, v) || IsSame(lim2, v) ||
            lim1 <= v && v <= lim2 || lim2 <= v && v <= lim1
            ;
    }

    private static bool IsSame(float x, float y)
    {
        return Mathf.Approximately(x, y);
    }
}
