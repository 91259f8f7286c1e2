using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public int score;
    Text scoreText;
    // Start is called before the first frame update
    void Start()
    {
        scoreText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // The text is rebuilt every frame, so score can be changed directly from anywhere.
        scoreText.text = "SCORE: " + score;
    }
}
