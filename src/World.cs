using System;
using System.Collections.Generic;

/// <summary>
/// One world of levels: TotalLevel is how many levels its data holds, ListStep the best moves per level
/// (0 while a level is not done).
/// </summary>
[Serializable]
public class World
{
	public int id;
	public string Name;
	public int TotalLevel;
	public List<int> ListStep = new List<int>();
}
