/*
 * Gives each arrow a random leftward speed when it starts, drawn from the speed range of the stage
 * TimeManager reports, and applies it every frame.
 */
using UnityEngine;

public class ArrowMovement : MonoBehaviour
{
    public float speed;
    public float minSpeed;
    public float maxSpeed;
    public float minSpeed1;
    public float maxSpeed1;
    public float minSpeed2;
    public float maxSpeed2;
    public float minSpeed3;
    public float maxSpeed3;
    Rigidbody2D rb;
    TimeManager timeManager;

    // Start is called before the first frame update
    void Start()
    {
        timeManager = FindObjectOfType<TimeManager>();

        // Stages 0 to 2 copy their pair into minSpeed and maxSpeed; any other stage keeps the
        // values set on minSpeed and maxSpeed.
        switch (timeManager.currentStage)
        {
            case 0:
                minSpeed = minSpeed1;
                maxSpeed = maxSpeed1;
                break;

            case 1:
                minSpeed = minSpeed2;
                maxSpeed = maxSpeed2;
                break;

            case 2:
                minSpeed = minSpeed3;
                maxSpeed = maxSpeed3;
                break;
        }

        // Float Random.Range can return either end, e.g. 2 to 5 may give 3.7.
        speed = Random.Range(minSpeed, maxSpeed);
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        rb.velocity = Vector2.left * speed;
    }
}
