// Part of the stand-in for the Unity engine, not Unity: the UI text that the scripts write.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text = "";
}
