using System;
using System.Collections.Generic;

/// <summary>
/// Helpers for the tab-separated content tables.
/// </summary>
public static class ContentTools
{
    /// <summary>
    /// "1" or "true" (any case) is true; anything else is false.
    /// </summary>
    public static bool FormatStringToBool(string str)
    {
        return str == "1" || string.Equals(str, "true", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Splits a table into rows of cells: one row per line, cells separated by tabs. The first
    /// line names the columns and is left out, and so are blank lines.
    /// </summary>
    public static List<List<string>> ReadRows(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        string[] lines = text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Trim().Length == 0)
            {
                continue;
            }
            rows.Add(new List<string>(line.Split('\t')));
        }
        return rows;
    }
}
