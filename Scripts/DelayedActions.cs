/*
 * Runs an action once after a delay in unscaled time, using a throwaway GameObject whose Update
 * polls the clock each frame and destroys itself after calling.
 */
using System;
using UnityEngine;

public class DelayedActions : MonoBehaviour
{
    private Action action;
    private float time;

    public static void Start(Action action, float seconds)
    {
        DelayedActions delayed = new GameObject("DelayedAction").AddComponent<DelayedActions>();
        delayed.action = action;
        delayed.time = Time.unscaledTime + seconds;
    }

    private void Update()
    {
        if (Time.unscaledTime < time) return;

        action();
        Destroy(gameObject);
    }
}
