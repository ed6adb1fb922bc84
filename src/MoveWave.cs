/*
 * Moves a projectile forward like the straight version, but adds a vertical wobble on top of its
 * travel. It also turns it inside vortex triggers and stops it on blocks and receivers. Receivers
 * count arrivals in a static counter shared by all instances. The arrival that finds the counter
 * at counterMax loads the Win scene after one second.
 */
using UnityEngine;
using System.Collections;

public class MoveWave : MonoBehaviour {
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
    private float waveCounter;

    private bool active = true;

    void Start()
    {
        rbody = GetComponent<Rigidbody2D>();
        col = GetComponent<Collider2D>();
    }

    void Update()
    {
        // While inactive, Update leaves the rigidbody alone, and the velocity zeroed on impact is
        // what keeps it still.
        if (active)
        {
            rbody.velocity = transform.right * speed;
            if (transform.position.y < yMin || transform.position.y > yMax || transform.position.x < xMin || transform.position.x > xMax)
            {
                Destroy(gameObject);
            }
            transform.Rotate(Vector3.forward * Time.deltaTime * rotSpeed * -cwMove);
            transform.Rotate(Vector3.forward * Time.deltaTime * rotSpeed * ccwMove);
            // Each frame adds sin(waveCounter) world units upward, not scaled by frame time, so
            // the offset builds up and swings up and then down over one cycle. waveCounter steps
            // by 0.1 per frame, so a cycle lasts about 63 frames, and the step at 0.1 moves the
            // object up about 0.0998.
            if (waveCounter < (2 * Mathf.PI))
            {
                waveCounter += 0.1f;
                transform.position += (Vector3.up * Mathf.Sin(waveCounter));
            }
            else
            {
                // The reset frame adds no offset, and the next cycle starts again from 0.
                waveCounter = 0;
            }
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
        if (other.gameObject.CompareTag("receiver"))
        {
            rbody.velocity = Vector3.zero;
            active = false;
            Destroy(col);
            // Each object counts at most once. With counterMax 1, the first arrival sets the
            // counter to 1 and the second calls Win.
            if (!counted && counter < counterMax)
            {
                counter += 1;
                counted = true;
            }
            else
            {
                StartCoroutine(Win());
            }
        }
        if (other.gameObject.CompareTag("block"))
        {
            rbody.velocity = Vector3.zero;
            active = false;
            // Removing the collider blocks further triggers during the one-second delay before the
            // object is destroyed.
            Destroy(col);
            StartCoroutine(Death());
        }
    }
    IEnumerator Death()
    {
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }
    IEnumerator Win()
    {
        yield return new WaitForSeconds(1f);
        counter = 0;
        Application.LoadLevel("Win");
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
}
