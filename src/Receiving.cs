/*
 * Counts contacts with receiver-tagged triggers in a static counter shared by every instance. One
 * second after the contact that finds the counter at counterMax, it loads the Win scene.
 */
using UnityEngine;
using System.Collections;

public class Receiving : MonoBehaviour {
    Rigidbody2D rbody;
    Collider2D col;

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
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("receiver"))
        {
            rbody.velocity = Vector3.zero;
            active = false;
            // Removing the collider stops further trigger calls, so each instance counts only
            // once.
            Destroy(col);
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
    }

    IEnumerator Win()
    {
        yield return new WaitForSeconds(1f);
        counter = 0;
        Application.LoadLevel("Win");
    }
}
