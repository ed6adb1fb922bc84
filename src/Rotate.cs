using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float rspeed;

    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
        // Rotation is per frame, not per second, so the spin speed follows the frame rate.
        gameObject.transform.Rotate(0, 0, rspeed);
    }
}
