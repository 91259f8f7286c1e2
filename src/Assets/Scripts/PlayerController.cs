/*
 * Sets a Rigidbody2D's velocity from raw axis input each frame, using focusSpeed while focusKey is
 * held and normalSpeed otherwise.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    float horizontal;
    float vertical;
    Vector2 movement;
    public KeyCode focusKey;
    public float focusSpeed;
    public float normalSpeed;
    float speed;
    Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        speed = normalSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        horizontal = Input.GetAxisRaw("Horizontal");
        vertical = Input.GetAxisRaw("Vertical");

        // The vector is not normalized, so diagonals move faster: with speed 5, input (1,1) gives
        // a speed of about 7.07.
        movement = new Vector2(horizontal, vertical);

        if (Input.GetKey(focusKey))
        {
            speed = focusSpeed;
        }

        else
        {
            speed = normalSpeed;
        }
        rb.velocity = movement * speed;
    }
}
