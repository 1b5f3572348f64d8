/*
 * A serializable record of a level name, a step count and a lock flag.
 */
using System;
using UnityEngine;

[Serializable]
public class Item {

	public string level;
	public int step;
	public bool isLock;
}
