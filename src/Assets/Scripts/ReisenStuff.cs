/*
 * Shows the arm object with the Slap sound, and hides the arm again on request.
 */
using UnityEngine;

public class ReisenStuff : MonoBehaviour
{
    public GameObject arm;

    public void ActivateArm()
    {
        FindObjectOfType<AudioManager>().Play("Slap");
        arm.SetActive(true);
    }

    public void DeactivateArm()
    {
        arm.SetActive(false);
    }
}
