/*
 * Drives the side-view player. Each physics step it probes for ground, handles ladder climbing
 * inside Scale triggers, then applies walking and jumping velocity and animator flags. Static
 * starting fields let scene-changing code choose where the player appears in the next scene; Start
 * reads them once and resets them.
 */
using UnityEngine;

public class Movements : MonoBehaviour
{
    private Rigidbody2D rb;
    private float xSpeed = 2.000f;
    private float ySpeed = 4.000f;
    private bool isGrounded = false;
    private Animator animator;
    private SpriteRenderer spriteRenderer;
    private bool canClimb = false;
    private bool isClimbing = false;

    /// <summary>
    /// Name of the GameObject to spawn at; it is set before a scene load and cleared after use, and
    /// empty means none.
    /// </summary>
    public static string startingSpawn = "";
    /// <summary>
    /// A zero vector means no saved position, so a position exactly at the origin is never
    /// restored.
    /// </summary>
    public static Vector3 startingPos = new Vector3();
    public static bool startingFlipX = false;


    private void Start()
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
        // Checked after the spawn, so a saved position wins when both are set.
        if(startingPos != new Vector3())
        {
            transform.position = startingPos;
            spriteRenderer.flipX = startingFlipX;
            startingPos = new Vector3();
        }
    } 

    private void FixedUpdate()
    {
        isGrounded = IsGrounded();
        Climb();
        Move();
    }

    private bool IsGrounded()
    {
        // Probes a circle of radius 0.05, 0.32 units below the pivot, against Platform colliders
        // only.
        Vector2 footPosition = new Vector2(transform.position.x, transform.position.y - 0.32f);
        float circleRadius = 0.05f;
        int layerMask = LayerMask.GetMask("Platform");
        return Physics2D.OverlapCircle(footPosition, circleRadius, layerMask);
    }
    private void Climb()
    {
        // Climbing starts only on an up or down press inside a Scale trigger, and it ends as soon
        // as the trigger is left.
        if (canClimb)
        {
            if (!isClimbing)
            {
                if(Input.GetKey(Controls.up) || Input.GetKey(Controls.down))
                {
                    StartClimbing();
                }
            }
            else
            {
                ClimbMovements();
            }
        }
        else
        {
            if(isClimbing)
            {
                StopClimbing();
            }
        }
    }

    private void StartClimbing()
    {
        // Zero gravity and velocity keep the player hanging on the ladder; StopClimbing restores a
        // gravity scale of 1.
        rb.gravityScale = 0;
        rb.velocity = new Vector2(0f, 0f);
        isClimbing = true;
        animator.SetBool("isClimbing", true);
    }

    private void StopClimbing()
    {
        rb.gravityScale = 1;
        isClimbing = false;
        animator.SetBool("isClimbing", false);
    }

    private void ClimbMovements()
    {
        if (Input.GetKey(Controls.up))
        {
            // Moves the transform directly by 0.03 per physics step rather than through velocity.
            transform.position = new Vector3(transform.position.x, transform.position.y + 0.03f, transform.position.z);
        }
        else if (Input.GetKey(Controls.down))
        {
            transform.position = new Vector3(transform.position.x, transform.position.y - 0.03f, transform.position.z);
        }
    }
    private void Move()
    {
        //Move horizontally
        if (Input.GetKey(Controls.right))
        {
            // Only x is replaced, and y keeps the gravity, jump or climbing velocity. Move also
            // runs while climbing, so left and right still apply on a ladder.
            rb.velocity = new Vector3(xSpeed, rb.velocity.y, 0);
            animator.SetBool("isWalking", true);
            spriteRenderer.flipX = false;
        }
        else if (Input.GetKey(Controls.left))
        {
            rb.velocity = new Vector3(-xSpeed, rb.velocity.y, 0);
            animator.SetBool("isWalking", true);
            spriteRenderer.flipX = true;
        }
        else
        {
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
            animator.SetBool("isWalking", false);
        }

        //Jump
        if (Input.GetKey(Controls.jump))
        {
            if (isGrounded)
            {
                // Sets y velocity to 4 only when grounded; holding the key jumps again on every
                // grounded step.
                rb.velocity = new Vector3(rb.velocity.x, ySpeed, 0);
            }
        }

        //Animations
        if (isGrounded == false)
        {
            animator.SetBool("isWalking", false);
            animator.SetBool("isJumping", true);
            // At exactly 0 both branches run, and isMovingUp ends false.
            if (rb.velocity.y >= 0)
            {
                animator.SetBool("isMovingUp", true);
            }
            if (rb.velocity.y <= 0)
            {
                animator.SetBool("isMovingUp", false);
            }
        }
        else
        {
            animator.SetBool("isJumping", false);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Scale>() != null)
        {
            canClimb = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Scale>() != null)
        {
            canClimb = false;
        }
    }
}
