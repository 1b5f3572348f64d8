using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads comma-separated text from Resources: a line a row, a cell a column.
/// </summary>
public class LevelLoader
{
	/// <summary>
	/// Returns cells[column, row]; cells beyond a short line or past the last line are string.Empty.
	/// </summary>
	public static string[,] GetTextFromFile(string name, int columns, int rows)
	{
		string[,] cells = new string[columns, rows];
		List<string[]> lines = GetTextFromFile(name);
		for (int x = 0; x < columns; x++)
		{
			for (int z = 0; z < rows; z++)
			{
				cells[x, z] = (z < lines.Count && x < lines[z].Length) ? lines[z][x] : string.Empty;
			}
		}
		return cells;
	}

	/// <summary>
	/// Returns the cells of each line; an empty line gives an empty array.
	/// </summary>
	public static List<string[]> GetTextFromFile(string name)
	{
		List<string[]> lines = new List<string[]>();
		foreach (string line in Resources.Load<TextAsset>(name).text.Split('\n'))
		{
			string text = line.TrimEnd('\r');
			lines.Add(text.Length == 0 ? new string[0] : text.Split(','));
		}
		return lines;
	}
}
