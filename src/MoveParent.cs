/*
 * Moves an object forward along its local right axis, turns it while it is inside tagged vortex
 * triggers, and destroys it once it leaves a bounding box. It follows the same pattern as the
 * projectile script, but it has no block or receiver handling. Its motion stops only when another
 * script calls ActiveOff, and after that Update holds its velocity at zero.
 */
using UnityEngine;

public class MoveParent : MonoBehaviour {
    Rigidbody2D rbody;
    Collider2D col;

    public float speed;
    public float xMin, xMax, yMin, yMax;
    public float rotSpeed;
    private float cwMove;
    private float ccwMove;
    private bool counted;
    public int counterMax;
    private static int counter = 0;

    private bool active = true;

    void Start()
    {
        rbody = GetComponent<Rigidbody2D>();
        col = GetComponent<Collider2D>();
    }

    void Update()
    {
        if (active)
        {
            rbody.velocity = transform.right * speed;
            if (transform.position.y < yMin || transform.position.y > yMax || transform.position.x < xMin || transform.position.x > xMax)
            {
                Destroy(gameObject);
            }
            // The turn per frame is rotSpeed*deltaTime*(ccwMove - cwMove) degrees, and it is
            // clockwise when cwMove is the larger.
            transform.Rotate(Vector3.forward * Time.deltaTime * rotSpeed * -cwMove);
            transform.Rotate(Vector3.forward * Time.deltaTime * rotSpeed * ccwMove);
        }
        else
        {
            // Zeroing the velocity every frame while inactive overrides any velocity left over
            // from the last active frame.
            rbody.velocity = Vector2.zero;
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("cwVortex1"))
        {
            cwMove = 1.0f;
        }
        if (other.gameObject.CompareTag("cwVortex2"))
        {
            cwMove = 2.0f;
        }
        if (other.gameObject.CompareTag("cwVortex3"))
        {
            cwMove = 3.0f;
        }
        if (other.gameObject.CompareTag("ccwVortex1"))
        {
            ccwMove = 1.0f;
        }
        if (other.gameObject.CompareTag("ccwVortex2"))
        {
            ccwMove = 2.0f;
        }
        if (other.gameObject.CompareTag("ccwVortex3"))
        {
            ccwMove = 3.0f;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("cwVortex1") || other.gameObject.CompareTag("cwVortex2") || other.gameObject.CompareTag("cwVortex3"))
        {
            cwMove = 0;
        }
        if (other.gameObject.CompareTag("ccwVortex1") || other.gameObject.CompareTag("ccwVortex2") || other.gameObject.CompareTag("ccwVortex3"))
        {
            ccwMove = 0;
        }
    }
    /// <summary>
    /// A child wave object calls this when it dies or wins, so the parent stops with it. Nothing in
    /// this class sets active back to true.
    /// </summary>
    public void ActiveOff()
    {
        active = false;
    }
}
