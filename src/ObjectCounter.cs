using UnityEngine;

/// <summary>
/// Each scene's instance replaces get, so the stock counts always come from the newest scene.
/// </summary>
public class ObjectCounter : MonoBehaviour
{
    public static ObjectCounter get;
    public int[] objectMax = new int[8];
    public Vector3 trayPosition;

	// Use this for initialization
	void Start ()
    {
        Screen.SetResolution(640, 360, false);
        get = this;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
