// Plain stand-in for the Universal Render Pipeline's 2D light, written from this project's calls; it lights nothing.
namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour { }
}

// A type, so that Player.cs's using finds this namespace.
namespace UnityEngine.Rendering.Universal { internal class Namespace { } }
