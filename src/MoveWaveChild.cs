/*
 * Places a child object on a sine path around its parent's position, offset along the parent's up
 * axis, and handles block and receiver hits for the pair. On a hit it stops the parent through
 * MoveParent.ActiveOff, if the parent has that component. It then either destroys itself after one
 * second, or, once the shared static counter has reached counterMax, loads the Win scene.
 */
using UnityEngine;
using System.Collections;

public class MoveWaveChild : MonoBehaviour {
    Rigidbody2D rbody;
    Collider2D col;
    GameObject daddy;

    private float waveCounter;
    public float delta;
    public float amplitude;
    private bool counted;
    public int counterMax;
    private static int counter = 0;

    private bool active = true;

    void Start()
    {
        rbody = GetComponent<Rigidbody2D>();
        col = GetComponent<Collider2D>();
        // A parent transform is required, because Start reads it here and Update follows it every
        // frame.
        daddy = transform.parent.gameObject;
    }
    
    void Update()
    {
        if (active)
        {
            if (waveCounter < (2 * Mathf.PI))
            {
                // The position is recomputed from the parent each frame, so the offset always
                // stays within plus or minus amplitude. For example, with amplitude 2 and
                // waveCounter at pi/2, the child sits 2 units along the parent's up axis.
                transform.position = daddy.transform.position;
                transform.position += (daddy.transform.up * Mathf.Sin(waveCounter)* amplitude);
                waveCounter += delta;
            }
            else
            {
                waveCounter = 0;
            }
        }
        else
        {
            rbody.velocity = Vector2.zero;
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("block"))
        {
            rbody.velocity = Vector3.zero;
            active = false;
            Destroy(col);
            StartCoroutine(Death());
        }
        if (other.gameObject.CompareTag("receiver"))
        {
            rbody.velocity = Vector3.zero;
            active = false;
            Destroy(col);
            // An arrival that gets counted destroys the child, while the arrival that finds the
            // counter at counterMax triggers the win instead.
            if (!counted)
            {
                if (counter < counterMax)
                {
                    counter += 1;
                    counted = true;
                    StartCoroutine(Death());
                }
                else
                {
                    StartCoroutine(Win());
                }
            }
        }
    }
    IEnumerator Death()
    {
        MoveParent dadCode = daddy.GetComponent<MoveParent>();
        if (dadCode != null)
        {
            dadCode.ActiveOff();
        }
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }
    IEnumerator Win()
    {
        MoveParent dadCode = daddy.GetComponent<MoveParent>();
        if (dadCode != null)
        {
            dadCode.ActiveOff();
        }
        yield return new WaitForSeconds(1f);
        counter = 0;
        Application.LoadLevel("Win");
    }
}
