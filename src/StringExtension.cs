using System;
using System.Globalization;
using UnityEngine;

public static partial class StringExtension
{
    /// <summary>
    /// Reads back a Vector3 stored as its text, e.g. "(1.5, -2.0, 0.0)", as Lua variables keep it.
    /// </summary>
    public static Vector3 ToVector3(this string value)
    {
        string[] parts = value.Trim('(', ')', ' ').Split(',');
        return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture),
                           float.Parse(parts[1], CultureInfo.InvariantCulture),
                           float.Parse(parts[2], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// A missing Lua value reads as the text "nil", so that counts as empty too.
    /// </summary>
    public static bool IsNullOrEmptyOrNil(this string value)
    {
        return string.IsNullOrEmpty(value) || value == "nil";
    }

    public static T ConvertStringToEnum<T>(this string value)
    {
        return (T)Enum.Parse(typeof(T), value);
    }

    /// <summary>
    /// True when the list, joined with the separators, holds that exact item (not just a part of one).
    /// </summary>
    public static bool Contains(this string value, char[] separators, string item)
    {
        return Array.IndexOf(value.Split(separators), item) >= 0;
    }
}
