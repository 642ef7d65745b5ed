// Plain stand-in for the Universal Render Pipeline's 2D light, written from this project's calls; it lights nothing.
namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour { }
}

// An empty namespace is not seen from another assembly: one internal type keeps it for Player.cs's using.
namespace UnityEngine.Rendering.Universal { internal class Namespace { } }
