/*
 * Lets a placed object be dragged by mouse and dropped on the tray to take it back. Pressing on
 * its own collider starts following. On release, it checks the tray. If the 1x1 box at the tray
 * spot hits this collider, its kind's count rises by one and the object is destroyed.
 */
using UnityEngine;

public class Interact : MonoBehaviour {
    public int objIndex;
    public bool followMouse;
    private Collider2D col;
    private Vector3 trayPosition;


    // Use this for initialization
    void Start ()
    {
        col = GetComponent<Collider2D>();
        // The tray spot is copied once, so ObjectCounter.get must already be set when this runs.
        trayPosition = ObjectCounter.get.trayPosition;
    }
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetMouseButtonDown(0))
        {
            CastRay();
        }
        
        if(Input.GetMouseButtonUp(0) && followMouse)
        {
            // The tray check runs at the drop point, before following is turned off.
            CheckTray();
            followMouse = false;
        }

        if(followMouse)
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Keeps the object's own depth instead of the depth returned by ScreenToWorldPoint.
            mousePos.z = transform.position.z;
            transform.position = mousePos;
        }
	}

    void CastRay()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

        if(hit.collider == col)
        {
            followMouse = true;
        }
    }

    void CheckTray()
    {
        RaycastHit2D hit = Physics2D.BoxCast(trayPosition, Vector2.one, 0, Vector3.zero);
        
        if(hit.collider == col)
        {
            ObjectCounter.get.objectMax[objIndex]++;
            Destroy(gameObject);
        }
    }

    public void AddObjectCount()
    {
        ObjectCounter.get.objectMax[objIndex]++;
    }
}
