// Plain stand-in for TextMeshPro (TMPro), written from this project's calls.
namespace TMPro;

public class TextMeshProUGUI : UnityEngine.Behaviour { public string text; }
