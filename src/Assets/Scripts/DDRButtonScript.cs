/*
 * Tracks whether an object tagged Arrow overlaps this trigger: entering sets keyDetected, and
 * leaving clears it again.
 */
using UnityEngine;

public class DDRButtonScript : MonoBehaviour
{
    public KeyCode keyToPress;
    public bool keyDetected;

    private void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Arrow")
        {
            keyDetected = true;
        }         
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Arrow")
        {
            keyDetected = false;
        }
    }
}
