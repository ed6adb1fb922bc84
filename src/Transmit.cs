using UnityEngine;

public class Transmit : MonoBehaviour {

    public float tMax;
    float tCount;
    public GameObject signal;
	

	// Use this for initialization
	void Start () {
        // Starting at tMax emits the first signal on the first frame.
        tCount = tMax;
    }
	
	// Update is called once per frame
	void Update () {
	    if(tCount < tMax)
        {
            tCount += Time.deltaTime;
        }
        else
        {
            Instantiate(signal, gameObject.transform.position, Quaternion.identity);
            // The reset drops any time past tMax, so each gap is at least tMax plus up to one
            // frame.
            tCount = 0;
        }
	}
}
