/*
 * Eases its own position toward the target, pushed ahead by the move input, on each fixed step.
 */
using UnityEngine;

public class DampedFollow : MonoBehaviour
{
    [SerializeField] private float damping = 5;
    [SerializeField] private float lookAhead = 10;

    public Transform Target;
    public Vector2 MoveInput;

    private void FixedUpdate()
    {
        Vector3 goal = Target.position + (Vector3)(MoveInput * lookAhead);
        goal.z = transform.position.z;

        // With damping 5 and 0.02 s steps, each step closes a tenth of the remaining gap.
        transform.position += (goal - transform.position) * (damping * Time.fixedDeltaTime);
    }
}
