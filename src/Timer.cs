using UnityEngine;
using System;
using System.Collections;

public class Timer
{
    /// <summary>
    /// Runs the action that many seconds later as a coroutine of the behaviour, so it stops with its object.
    /// </summary>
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
