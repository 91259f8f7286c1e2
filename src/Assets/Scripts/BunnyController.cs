using UnityEngine;

public class BunnyController : MonoBehaviour
{
    ComboManager combo;
    Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        combo = FindObjectOfType<ComboManager>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Jumps while the combo is at least 10, and stops as soon as a miss resets it to 0.
        if(combo.currentCombo >= 10)
        {
            anim.SetBool("Jump", true);
        }

        else
        {
            anim.SetBool("Jump", false);
        }
    }
}
