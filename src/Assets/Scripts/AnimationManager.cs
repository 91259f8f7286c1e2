/*
 * Fires animator triggers on three character animators; SeiranHammer triggers two of them at once,
 * so the hammer and smash animations start together.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour
{
    public Animator reisenAnim;
    public Animator seiranAnim;
    public Animator mochiAnim;
    public void ReisenSlap()
    {
        reisenAnim.SetTrigger("Slap");
    }

    public void SeiranHammer()
    {
        seiranAnim.SetTrigger("Hammer");
        mochiAnim.SetTrigger("Smash");
    }
}
