/*
 * Plays the Hammer sound and forwards to AnimationManager to trigger Reisen's slap animation.
 */
using UnityEngine;

public class SeiranStuff : MonoBehaviour
{
    public AnimationManager animManager;

    public void HammerSound()
    {
        FindObjectOfType<AudioManager>().Play("Hammer");
    }

    public void ReisenTurn()
    {
        animManager.ReisenSlap();
    }
}
