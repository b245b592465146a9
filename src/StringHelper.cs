using System;
using System.Text;

/// <summary>
/// The save strings' encoding: UTF-8 in Base64, so any text, and numbers written as text, come back
/// exactly.
/// </summary>
public static class StringHelper
{
    public static string Encode(string str)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(str ?? ""));
    }

    public static string Uncode(string str)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(str ?? ""));
    }

    public static string Encode(int value)
    {
        return Encode(value.ToString());
    }

    public static string Encode(long value)
    {
        return Encode(value.ToString());
    }

    public static int UncodeInt(string str)
    {
        return int.Parse(Uncode(str));
    }

    public static long UncodeLong(string str)
    {
        return long.Parse(Uncode(str));
    }

    public static float UncodeFloat(string str)
    {
        return float.Parse(Uncode(str));
    }

    public static double UncodeDouble(string str)
    {
        return double.Parse(Uncode(str));
    }
}
