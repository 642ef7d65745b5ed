/*
 * Counts itself into Player.TotalFlakes, then spins clockwise at 15 degrees per second while its
 * scale pulses between 0.9 and 1.1.
 */
using UnityEngine;

public class Snowflake : MonoBehaviour
{
	private void Awake()
	{
        Player.TotalFlakes++;
	}

	private void FixedUpdate()
	{
		transform.Rotate(0, 0, Time.fixedDeltaTime * -15);

		float scale = 1 + 0.1f * Mathf.Sin(Time.unscaledTime * 2);
		transform.localScale = new Vector3(scale, scale, scale);
	}
}
