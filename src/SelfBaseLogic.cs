/*
 * Splits elapsed wall-clock time into normal and moving stretches, and rescales tick counts
 * between modes. NextSeconds reads SelfMoveLogic.Moving on every call and passes each stretch, in
 * time order, to the caller's Next callback as whole seconds. The converters get probabilities
 * through a callback and scale t by ratios of the clamped normal share.
 */
using System;
using UnityEngine;

public class SelfBaseLogic
{
    public delegate void NextDelegate(int count, bool isMoving = false, bool isSellAll = false);
    /// <summary>
    /// Example: last=0, start=10, finish=30, cur=50 gives Next(10), Next(20, true), Next(20). Each
    /// piece is rounded on its own, so the counts may not add up to the rounded total.
    /// </summary>
    public static void NextSeconds(DateTime last, DateTime cur, NextDelegate Next)
    {
        var start = SelfMoveLogic.Moving.StartTime;
        var finish = SelfMoveLogic.Moving.FinishTime;
        if (finish < last)
        {
            //Next normal
            Next(Mathd.RoundToInt((cur - last).TotalSeconds));
        }
        else if (last < start)
        {
            // Normal
            Next(Mathd.RoundToInt((start - last).TotalSeconds));
            if (finish < cur)
            {
                // Moving
                Next(Mathd.RoundToInt((finish - start).TotalSeconds), true);
                // Normal
                Next(Mathd.RoundToInt((cur - finish).TotalSeconds));
            }
            else
            {
                // Moving
                Next(Mathd.RoundToInt((cur - start).TotalSeconds), true);
            }
        }
        else
        {
            if (finish < cur)
            {
                // Moving
                Next(Mathd.RoundToInt((finish - last).TotalSeconds), true);
                // Normal
                Next(Mathd.RoundToInt((cur - finish).TotalSeconds));
            }
            else
            {
                // Moving
                Next(Mathd.RoundToInt((cur - last).TotalSeconds), true);
            }
        }
    }


    public delegate void GetProbabilityDelegate(out float nekoP, out float moveP);
    /// <summary>
    /// Example: nekoP 0.2 and moveP 0.3 give normalP 0.5, so t=10 becomes round(10 / 0.5 * 0.8) =
    /// 16.
    /// </summary>
    public static int MovingToNormal(int t, GetProbabilityDelegate GetProbability)
    {
        float nekoP = 0f;
        float moveP = 0f;
        GetProbability(out nekoP, out moveP);

        float normalP = 1f - nekoP - moveP;
        // The normal share is floored at 0.1 so the division by it never uses zero or a negative
        // value.
        if (normalP < 0.1f)
        {
            normalP = 0.1f;
        }
        float a = t / normalP;
        return Mathf.RoundToInt(a * (1 - nekoP));
    }

    /// <summary>
    /// Undoes MovingToNormal apart from rounding: with the same probabilities, t=16 gives round(16
    /// / 0.8 * 0.5) = 10.
    /// </summary>
    public static int NormalToMoving(int t, GetProbabilityDelegate GetProbability)
    {
        // A count of 1 returns 1 without calling GetProbability.
        if (t == 1)
        {
            return 1;
        }
        float nekoP = 0f;
        float moveP = 0f;
        GetProbability(out nekoP, out moveP);

        float movingP = 1f - nekoP;
        float normalP = 1f - nekoP - moveP;
        if (normalP < 0.1f)
        {
            normalP = 0.1f;
        }
        float a = t / movingP;
        return Mathf.RoundToInt(a * normalP);
    }

    public static int ToNekoLevelUp(int t, float newNekoP, GetProbabilityDelegate GetProbability)
    {
        if (t == 1)
        {
            return 1;
        }
        float nekoP = 0f;
        float moveP = 0f;
        GetProbability(out nekoP, out moveP);
        // The move probability only counts while moving is in progress. Example, not moving: nekoP
        // 0.2 to newNekoP 0.4 with t=8 gives round(8 / 0.8 * 0.6) = 6.
        if (!SelfMoveLogic.IsMovingNow())
        {
            moveP = 0f;
        }

        float normalP = 1f - nekoP - moveP;
        float newNormalP = 1f - newNekoP - moveP;
        if (normalP < 0.1f)
        {
            normalP = 0.1f;
        }
        if (newNormalP < 0.1f)
        {
            newNormalP = 0.1f;
        }
        float a = t / normalP;
        return Mathf.RoundToInt(a * newNormalP);
    }
}
