using System;
using UnityEngine;

/// <summary>
/// Math helpers for double values
/// </summary>
public class Mathd
{
    /// <summary>
    /// Returns the closest integer to the double value
    /// </summary>
    public static int RoundToInt(double d)
    {
        // Goes through float, so very large values lose precision before rounding.
        return Mathf.RoundToInt((float)d);
    }
}
