/*
 * Counts down each stage's time on a Text, and when it reaches zero advances currentStage. The
 * first two advances hand off to StageController, and the third picks the ending by comparing the
 * score with goodEndScore. A Blink animator flag shows the last 20 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeManager : MonoBehaviour
{
    public float startingTime = 60;
    public float goodEndScore;
    public float currentTime;
    Text text;
    public StageController stageController;
    public ScoreManager scoreManager;
    public int currentStage;
    public EndingManager endManager;
    public bool canCount = true;
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        currentTime = startingTime;
        text = GetComponent<Text>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (canCount)
        {
            currentTime -= 1 * Time.deltaTime;
            text.text = currentTime.ToString("0");

            if (currentTime <= 0)
            {
                // Stage 0 is the first stage, so the first time the clock hits zero, currentStage
                // becomes 1 and Stage2 runs; ArrowMovement reads this same field.
                currentStage++;

                switch (currentStage)
                {
                    case 1:
                        stageController.Stage2();
                        break;
                    case 2:
                        stageController.Stage3();
                        break;
                    case 3:
                        if (scoreManager.score >= goodEndScore)
                        {
                            endManager.GoodEnd();
                        }

                        else
                        {
                            endManager.BadEnd();
                        }
                        break;
                }
            }
        }

        // This runs even while counting is paused, so a currentTime of 15 keeps blinking until
        // StopTime resets it.
        if(currentTime <= 20)
        {
            anim.SetBool("Blink", true);
        }

        else
        {
            anim.SetBool("Blink", false);
        }
    }
}
