using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Location
/// </summary>
public class SelfLoc
{
    /// <summary>
    /// Key
    /// </summary>
    const string KEY_X = "x";
    /// <summary>
    /// Stored keys for the two coordinates.
    /// </summary>
    const string KEY_Y = "y";

    /// <summary>
    /// X
    /// </summary>
    public float X;

    /// <summary>
    /// Y
    /// </summary>
    public float Y;

    /// <summary>
    /// Constructor
    /// </summary>
    public SelfLoc(float x, float y)
    {
        X = x;
        Y = y;
        // Whole-number coordinates are nudged by 0.000001, so X and Y never hold an exact integer
        // after this constructor. FromDict does not apply this nudge.
        if (X % 1 == 0)
        {
            X += 0.000001f;
        }
        if (Y % 1 == 0)
        {
            Y += 0.000001f;
        }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public SelfLoc()
    {

    }

    /// <summary>
    /// Load from dict
    /// </summary>
    public void FromDict(Dictionary<string, object> dict)
    {
        X = dict[KEY_X].ToFloat();
        Y = dict[KEY_Y].ToFloat();
    }

    /// <summary>
    /// Convert to dict
    /// </summary>
    /// <returns>Dict</returns>
    public Dictionary<string, object> ToDict()
    {
        var dict = new Dictionary<string, object>();
        dict[KEY_X] = X;
        dict[KEY_Y] = Y;
        return dict;
    }

    /// <summary>
    /// Returns the straight-line distance between the points, not a vector.
    /// </summary>
    public static float operator -(SelfLoc l1, SelfLoc l2)
    {
        return Mathf.Sqrt(Mathf.Pow(l1.X - l2.X, 2) + Mathf.Pow(l1.Y - l2.Y, 2));
    }
}
