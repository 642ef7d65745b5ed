/*
 * Sends any Player entering its trigger into the sinking state, first moving the splash transform
 * to the player's position for the camera to follow. In the editor, the gizmo draws the box
 * collider as translucent blue at the object's position plus the collider offset.
 */
using UnityEngine;

public class WaterLevel : MonoBehaviour
{
    private BoxCollider2D collider;
    private Color waterColor = new Color(0.0f, 0.6f, 1, 0.5f);
    [SerializeField] private Transform splash;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Player player = collision.GetComponent<Player>();
        if (!player) return;

        splash.position = player.transform.position;
        player.Submerged(splash);
    }

    private void OnDrawGizmos()
    {
        if (!collider) collider = GetComponent<BoxCollider2D>();

        Gizmos.color = waterColor;
        Gizmos.DrawCube((Vector2)transform.position + collider.offset, collider.size);
    }
}
