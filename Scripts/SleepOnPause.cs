/*
 * Registers its Rigidbody2D with Game on Awake and starts it kinematic, then unregisters it when
 * the object is destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class SleepOnPause : MonoBehaviour
{
    private Rigidbody2D rigidbody;

    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();
        Game.RegisterRigidbody(rigidbody);

        rigidbody.isKinematic = true;
    }

    private void OnDestroy()
    {
        Game.UnregisterRigidbody(rigidbody);
    }
}
