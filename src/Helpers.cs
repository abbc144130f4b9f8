using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Helpers
{
    /// <summary>
    /// Destroys all child objects of the transform
    /// </summary>
    public static void DestroyChildren(this Transform t)
    {
        // Destroy is deferred to the end of the frame, so destroying children while iterating over
        // them is allowed.
        foreach (Transform child in t) MonoBehaviour.Destroy(child.gameObject);
    }
    public static string RemoveWhitespace(this string input)
    {
        // Strips all whitespace characters, including tabs and line breaks, not just spaces.
        return new string(input.ToCharArray()
            .Where(c => !char.IsWhiteSpace(c))
            .ToArray());
    }
    public static System.DateTime CheckDateTime(this string Date)
    {
        // Check if the format is yyyy/MM/dd or yyyy-MM-dd
        if (System.DateTime.TryParse(Date, out System.DateTime Parsed1))
        {
            return Parsed1;
        }
        // Check if it is a yyyy datetime
        if (System.DateTime.TryParseExact(Date, "yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out System.DateTime Parsed2))
        {
            return Parsed2;
        }
        // For example, "1975" becomes "1975-1-1".
        if (System.DateTime.TryParse(Date + "-1" + "-1", out System.DateTime Parsed3))
        {
            return Parsed3;
        }
        // Default if it could not be parsed
        else
            return new System.DateTime(1890, 1, 1);
    }
    public static float CheckifFloat(this string value)
    {
        // Empty or unparsable text gives 0, the same result as a real zero. The patient file
        // writes decimals with a point, so it is read that way whatever the machine's locale.
        if (value == string.Empty)
            return 0;
        float floatedvalue = 0;
        if (float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out floatedvalue))
            return floatedvalue;
        else
            return 0;

    }
    public static int CheckifInt(this string value)
    {
        // Unparsable or null text gives 0.
        int intvalue = 0;
        if (int.TryParse(value, out intvalue))
            return intvalue;
        else
            return 0;

    }
}
