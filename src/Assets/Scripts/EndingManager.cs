/*
 * Switches to the GoodEnd or BadEnd scene; TimeManager picks which one after the last stage.
 */
using UnityEngine;

public class EndingManager : MonoBehaviour
{
    public void GoodEnd()
    {
        Application.LoadLevel("GoodEnd");
    }

    public void BadEnd()
    {
        Application.LoadLevel("BadEnd");
    }
}
