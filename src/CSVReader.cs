/*
 * Splits CSV text on newlines into a grid indexed [column, row], as wide as the widest line; cells
 * past the end of a shorter row stay null.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class CSVReader : MonoBehaviour
{
    public static string[,] SplitCsvGrid(string text)
    {
        string[] lines = text.Split("\n"[0]);

        int width = 0;

        for (int i = 0; i < lines.Length; i++)
        {
            string[] row = SplitCsvLine(lines[i]);
            width = Mathf.Max(width, row.Length);
        }

        string[,] outputGrid = new string[width, lines.Length];

        for (int y = 0; y < lines.Length; y++)
        {
            string[] row = SplitCsvLine(lines[y]);

            for (int x = 0; x < row.Length; x++)
            {
                outputGrid[x, y] = row[x];
                outputGrid[x, y] = outputGrid[x, y].Replace("\"\"", "\"");
            }
        }

        return outputGrid;
    }

    private static string[] SplitCsvLine(string line)
    {
        // Quoted fields lose their outer quotes and an empty field is captured before a comma, so
        // "a,,b" gives "a", "", "b"; carriage returns never become part of a field.
        return (from Match m in Regex.Matches(line,
            @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
            RegexOptions.ExplicitCapture)
            select m.Groups[1].Value).ToArray();
    }
}
