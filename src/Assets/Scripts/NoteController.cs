/*
 * Handles one note. Pressing its key while keyDetected is set scores the note by its x position
 * against the LeftLimit and RightLimit objects, updates the combo, plays the hammer animation and
 * destroys the note. A note that reaches x -6 without a hit breaks the combo.
 */
using UnityEngine;

public class NoteController : MonoBehaviour
{
    public GameObject leftLimit;
    public GameObject rightLimit;
    ScoreManager score;
    ComboManager combo;
    public KeyCode keyToPress;
    public bool keyDetected;
    public AnimationManager animManager;
    public GameObject explosion;
    public GameObject goodExplosion;
    // Start is called before the first frame update
    void Start()
    {
        score = FindObjectOfType<ScoreManager>();
        combo = FindObjectOfType<ComboManager>();
        animManager = FindObjectOfType<AnimationManager>();
        // The limits are looked up by name, so the scene needs objects called LeftLimit and
        // RightLimit.
        leftLimit = GameObject.Find("LeftLimit");
        rightLimit = GameObject.Find("RightLimit");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(keyToPress))
        {
            if (keyDetected)
            {
                // Outside the limits is a weak hit: the combo resets but 100 points still count.
                if(this.transform.position.x < leftLimit.transform.position.x || this.transform.position.x > rightLimit.transform.position.x)
                {
                    Instantiate(explosion, transform.position, Quaternion.identity);
                    combo.currentCombo = 0;
                    score.score += 100;
                }

                else if (this.transform.position.x > leftLimit.transform.position.x && this.transform.position.x < rightLimit.transform.position.x)
                {                   
                    Instantiate(goodExplosion, transform.position, Quaternion.identity);
                    combo.currentCombo += 1;
                    score.score += 300;
                }

                animManager.SeiranHammer();
                Destroy(this.gameObject);
            }
        }

        if(this.transform.position.x <= -6f)
        {
            keyDetected = false;
            combo.currentCombo = 0;
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Key")
        {
            // Nothing clears this flag on exit, so once a note touches a Key trigger it stays
            // hittable until it is destroyed.
            keyDetected = true;
        }
    }
}
