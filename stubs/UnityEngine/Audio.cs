// Part of the stand-in for the Unity engine, not Unity: the namespace that the scripts' using names.
namespace UnityEngine.Audio;

public class AudioMixer
{
}
