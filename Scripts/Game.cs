/*
 * Keeps global pause and start flags and a registry of 2D bodies. Pause freezes every registered
 * body after saving its kinematic flag and velocity, unpausing restores them, and Start unfreezes
 * all bodies registered by then.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Order -1 runs this Awake and Start ahead of default-order scripts, so the static state is reset
/// before they touch it.
/// </summary>
[DefaultExecutionOrder(-1)]
public class Game : MonoBehaviour
{
    public static bool Paused;
    public static bool Started;

    // Registered bodies, with their state before a pause
    private static Dictionary<Rigidbody2D, (bool, Vector2)> rigidbodies = new Dictionary<Rigidbody2D, (bool, Vector2)>();

    private void Awake()
    {
        Paused = false;
        Started = false;
        rigidbodies.Clear();
    }

    private void Start()
    {
        Started = true;

        foreach (Rigidbody2D rigidbody in rigidbodies.Keys)
        {
            rigidbody.isKinematic = false;
        }
    }

    public static void RegisterRigidbody(Rigidbody2D rigidbody)
    {
        rigidbodies[rigidbody] = default;
    }

    public static void UnregisterRigidbody(Rigidbody2D rigidbody)
    {
        rigidbodies.Remove(rigidbody);
    }

    /// <summary>
    /// Calls should alternate: a second Pause(true) would save the already frozen state, so
    /// unpausing would restore kinematic with zero velocity.
    /// </summary>
    public static void Pause(bool pause)
    {
        Paused = pause;

        foreach (Rigidbody2D rigidbody in new List<Rigidbody2D>(rigidbodies.Keys))
        {
            if (pause)
            {
                rigidbodies[rigidbody] = (rigidbody.isKinematic, rigidbody.velocity);
                rigidbody.isKinematic = true;
                rigidbody.velocity = Vector2.zero;
            }
            else
            {
                (rigidbody.isKinematic, rigidbody.velocity) = rigidbodies[rigidbody];
            }
        }
    }

    public static void QuitPressed()
    {
        Application.Quit();
    }
}
