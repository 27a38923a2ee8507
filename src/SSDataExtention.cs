/*
 * Extension methods that convert loosely typed values, such as boxed values from parsed JSON, into
 * ints, floats, bools, dates, lists and dictionaries. They use exact unboxing casts, so a value of
 * any other boxed type throws InvalidCastException.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public static class SSDataExtention
{

    #region Value

    public static int ToInt(this object obj)
    {
        // Unboxing needs the exact type, so the value is unboxed as long and then narrowed to int.
        // A boxed int or double throws.
        return (int)(long)obj;
    }

    public static long ToLong(this object obj)
    {
        return (long)obj;
    }

    public static float ToFloat(this object obj)
    {
        float value;
        // Accepts both number forms. For example, a boxed 2.5 becomes 2.5f, while a boxed 3L fails
        // the double cast and becomes 3f in the catch. A null value throws NullReferenceException,
        // which is not caught.
        try
        {
            value = (float)(double)obj;
        }
        catch (InvalidCastException)
        {
            value = (long)obj;
        }
        return value;
    }

    public static double ToDouble(this object obj)
    {
        return (double)obj;
    }
    
    public static bool ToBool(this object obj)
    {
        return (bool)obj;
    }

    public static DateTime ToDateTime(this object obj)
    {
        // Parses the value's string form with the invariant culture, so the result does not depend
        // on the device's locale.
        return Convert.ToDateTime(obj.ToString(), System.Globalization.CultureInfo.InvariantCulture);
    }

    #endregion

    #region List<Value>


    public static List<int> ToListInt(this object obj)
    {
        // A null obj casts to null and gives a null result. Any non-list value throws.
        List<object> l = (List<object>)obj;
        if (l == null)
            return null;
        return l.Select(s => (int)(long)s).ToList();
    }

    public static List<float> ToListFloat(this object obj)
    {
        List<object> l = (List<object>)obj;
        if (l == null)
            return null;
        return l.Select(s => s.ToFloat()).ToList();
    }

    public static List<string> ToListString(this object obj)
    {
        List<object> l = (List<object>)obj;
        if (l == null)
            return null;
        return l.Select(s => (string)s).ToList();
    }

    public static List<bool> ToListBool(this object obj)
    {
        List<object> l = (List<object>)obj;
        if (l == null)
            return null;
        return l.Select(s => (bool)s).ToList();
    }
    #endregion

    #region Dict<string, Values>

    public static Dictionary<string, int> ToDictInt(this Dictionary<string, object> dict)
    {
        // Keys are copied unchanged. Each value must be a boxed long.
        return dict.ToDictionary(d => d.Key, d => (int)(long)d.Value);
    }

    public static Dictionary<string, long> ToDictLong(this Dictionary<string, object> dict)
    {
        return dict.ToDictionary(d => d.Key, d => (long)d.Value);
    }

    public static Dictionary<string, string> ToDictString(this Dictionary<string, object> dict)
    {
        // Uses ToString rather than a cast, so numbers and bools become text. A null value throws
        // NullReferenceException.
        return dict.ToDictionary(d => d.Key, d => d.Value.ToString());
    }

    public static Dictionary<string, object> ToDictObject<T>(this Dictionary<string, T> dict)
    {
        return dict.ToDictionary(d => d.Key, d => (object)d.Value);
    }

    #endregion
}
