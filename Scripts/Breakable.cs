/*
 * Destroys its whole GameObject, not just this component, when Break is called.
 */
using UnityEngine;

public class Breakable : MonoBehaviour
{
    public void Break()
    {
        Destroy(gameObject);
    }
}
