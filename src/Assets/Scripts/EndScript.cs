/*
 * Loads the MainMenu scene as soon as Space is pressed.
 */
using UnityEngine;

public class EndScript : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Application.LoadLevel("MainMenu");
        }
    }
}
