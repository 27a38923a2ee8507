using System.Collections.Generic;

/// <summary>
/// Quantity helpers for dictionaries
/// </summary>
public static class DataExtention
{
    /// <summary>
    /// Add value, returns true when the key had no quantity before
    /// </summary>
    public static bool AddValue(this Dictionary<string, long> dict, string key, int value)
    {
        // A new key starts at value, so a negative value can create a negative quantity.
        if (!dict.ContainsKey(key))
        {
            dict.Add(key, value);
            return true;
        }
        dict[key] += value;
        // Also true when the key held 0 before, for example 0 plus 5 gives 5.
        return dict[key] == value;
    }

    /// <summary>
    /// Remove value
    /// </summary>
    public static DataError RemoveValue(this Dictionary<string, long> dict, string key, int value)
    {
        // Even a failed removal leaves the key created with 0.
        if (!dict.ContainsKey(key))
        {
            dict.Add(key, 0L);
        }
        var newValue = dict[key] - value;
        if (newValue < 0)
        {
            // The stored quantity stays unchanged when the result would go negative.
            return DataError.QUANTITY_MINUS;
        }
        dict[key] = newValue;
        return DataError.NO_ERROR;
    }

    /// <summary>
    /// Quantity
    /// </summary>
    public static long Quantity(this Dictionary<string, long> dict, string key)
    {
        // A missing key reads as 0 without adding the key.
        if (!dict.ContainsKey(key))
        {
            return 0L;
        }
        return dict[key];
    }

    /// <summary>
    /// Reset value
    /// </summary>
    public static void ResetValue(this Dictionary<string, long> dict, string key)
    {
        // After this call the key always exists.
        if (!dict.ContainsKey(key))
        {
            dict.Add(key, 0L);
        }
        dict[key] = 0L;
    }

    /// <summary>
    /// Add value, returns true when the key had no quantity before
    /// </summary>
    public static bool AddValue(this Dictionary<string, int> dict, string key, int value)
    {
        if (!dict.ContainsKey(key))
        {
            dict.Add(key, value);
            return true;
        }
        dict[key] += value;
        return dict[key] == value;
    }

    /// <summary>
    /// Remove value
    /// </summary>
    public static DataError RemoveValue(this Dictionary<string, int> dict, string key, int value)
    {
        if (!dict.ContainsKey(key))
        {
            dict.Add(key, 0);
        }
        var newValue = dict[key] - value;
        if (newValue < 0)
        {
            return DataError.QUANTITY_MINUS;
        }
        dict[key] = newValue;
        return DataError.NO_ERROR;
    }

    /// <summary>
    /// Quantity
    /// </summary>
    public static int Quantity(this Dictionary<string, int> dict, string key)
    {
        if (!dict.ContainsKey(key))
        {
            return 0;
        }
        return dict[key];
    }

    /// <summary>
    /// Reset value
    /// </summary>
    public static void ResetValue(this Dictionary<string, int> dict, string key)
    {
        if (!dict.ContainsKey(key))
        {
            dict.Add(key, 0);
        }
        dict[key] = 0;
    }
}
