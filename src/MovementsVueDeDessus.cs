/*
 * Moves the player in a top-down view along one axis at a time at 2 units per second, setting
 * walking and facing animator flags. Scene-changing code sets its static starting fields, and
 * Start reads them once and resets them, as in the side-view movement.
 */
using UnityEngine;

public class MovementsVueDeDessus : MonoBehaviour
{
    private Rigidbody2D rb;
    private float xSpeed = 2.000f;
    private float ySpeed = 2.000f;
    private Animator animator;
    private SpriteRenderer spriteRenderer;

    public static string startingSpawn = "";
    public static Vector3 startingPos = new Vector3();
    public static bool startingFlipX = false;


    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (startingSpawn != "")
        {
            Vector3 temp = GameObject.Find(startingSpawn).transform.position;
            transform.position = new Vector3(temp.x, temp.y, transform.position.z);
            spriteRenderer.flipX = startingFlipX;
            startingSpawn = "";
        }
        // A zero vector means no saved position; the position is applied after the spawn, so it
        // wins when both are set.
        if (startingPos != new Vector3())
        {
            transform.position = startingPos;
            spriteRenderer.flipX = startingFlipX;
            startingPos = new Vector3();
        }
    }

    private void FixedUpdate()
    {
        Move();
    }

    public void Move()
    {
        // Horizontal keys take priority, so holding right and up moves only right; there is no
        // diagonal movement.
        if (Input.GetKey(Controls.right) || Input.GetKey(Controls.left))
        {
            animator.SetBool("isWalking", true);
            HorizontalMove(Input.GetKey(Controls.right));
        } else if (Input.GetKey(Controls.up) || Input.GetKey(Controls.down))
        {
            animator.SetBool("isWalking", true);
            VerticalMove(Input.GetKey(Controls.up));
        } else
        {
            // Both axes are zeroed, so the player stops as soon as no key is held.
            rb.velocity = new Vector3(0, 0, 0);
            animator.SetBool("isWalking", false);
        }
    }

    private void VerticalMove(bool isUp)
    {
        if (isUp)
        {
            animator.SetBool("isBack", true);
            animator.SetBool("isFront", false);
            rb.velocity = new Vector3(0, ySpeed, 0);
        }
        else
        {
            animator.SetBool("isBack", false);
            animator.SetBool("isFront", true);
            rb.velocity = new Vector3(0, -ySpeed, 0);
        }
    }

    private void HorizontalMove(bool isRight)
    {
        animator.SetBool("isBack", false);
        animator.SetBool("isFront", false);
        if (isRight)
        {
            rb.velocity = new Vector3(xSpeed, 0, 0);
        } else
        {
            rb.velocity = new Vector3(-xSpeed, 0, 0);
        }
        // Faces left when moving left; vertical moves leave flipX as it was.
        spriteRenderer.flipX = !isRight;
    }
}
