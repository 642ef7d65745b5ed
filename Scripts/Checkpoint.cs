/*
 * Makes itself the current checkpoint of any Player entering its trigger; colliders without a
 * Player are ignored.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public Transform SpawnStart;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Player player = collision.GetComponent<Player>();
        if (player)
        {
            player.CurrentCheckpoint = this;
        }
    }
}
