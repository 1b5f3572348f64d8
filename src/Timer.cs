using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Runs an action once the given seconds have passed, on a coroutine of the behaviour, so it is dropped when
/// that object is deactivated or destroyed first.
/// </summary>
public class Timer
{
	public static void Schedule(MonoBehaviour behaviour, float seconds, Action action)
	{
		behaviour.StartCoroutine(Wait(seconds, action));
	}

	private static IEnumerator Wait(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}
}
