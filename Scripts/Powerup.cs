/*
 * Makes a pickup vanish once Player collects it: Collect disables its collider and any Light2D,
 * activates the particles object, fades every child sprite to transparent over one second, and
 * destroys the object two seconds later through DelayedActions.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class Powerup : MonoBehaviour
{
    public Powerups powerup;
    public GameObject Particles;

    private Light2D light;
    private SpriteRenderer[] renderers;
    private Collider2D collider;

    private void Awake()
    {
        light = GetComponent<Light2D>();
        collider = GetComponent<Collider2D>();
        renderers = GetComponentsInChildren<SpriteRenderer>();
    }

    public void Collect()
    {
        collider.enabled = false;
        Particles.SetActive(true);

        if (light)
        {
            light.enabled = false;
        }

        foreach (var renderer in renderers)
        {
            renderer.DOFade(0, 1);
        }

        DelayedActions.Start(Done, 2);
    }

    private void Done()
    {
        Destroy(gameObject);
    }
}
