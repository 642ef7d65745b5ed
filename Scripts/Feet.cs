/*
 * Forwards this object's collision enter and exit to Player.Instance.FeetCollision, passing false
 * on exit.
 */
using UnityEngine;

public class Feet : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Player.Instance.FeetCollision(collision);
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        Player.Instance.FeetCollision(collision, false);
    }
}
