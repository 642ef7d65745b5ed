/*
 * IsTouching follows the latest enter or exit of any trigger collider, with no count of overlaps.
 */
using UnityEngine;

public class FrontWall : MonoBehaviour
{
    public bool IsTouching;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        IsTouching = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        IsTouching = false;
    }
}
