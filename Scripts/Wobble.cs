/*
 * Swings the object about z with two summed sines of unscaled time, each up to 10 degrees, plus a
 * 5 degree offset, giving -15 to 25 degrees.
 */
using UnityEngine;

public class Wobble : MonoBehaviour
{
    [SerializeField] private float wobbleSpeed1 = 1;
    [SerializeField] private float wobbleSpeed2 = 0.8f;

    private float angle;
    private float velocity;

    private void Update()
    {
        angle = Mathf.Sin(Time.unscaledTime * wobbleSpeed1) * 10 +
            Mathf.Sin(Time.unscaledTime * wobbleSpeed2) * 10;

        transform.localEulerAngles = new Vector3(0, 0, angle + 5);
    }
}
