/*
 * A clickable button that places a new object of one kind on a shared tray spot, if that kind's
 * count in ObjectCounter.get.objectMax is above zero. Placing first returns any Interact object
 * already on the tray: its own kind's count goes up by one and it is destroyed. Then the button's
 * kind count goes down by one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateButton : MonoBehaviour
{
    public int objIndex;
    public GameObject toCreate;
    public Text displayCount;
    private Collider2D col;

    // Use this for initialization
    void Start()
    {
        col = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // The label is rebuilt every frame, so it follows changes made by Interact objects.
        displayCount.text = "x " + ObjectCounter.get.objectMax[objIndex];

        if (Input.GetMouseButtonUp(0))
        {
            if (ObjectCounter.get.objectMax[objIndex] > 0)
                CastRay();
        }
    }

    void CastRay()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

        if (hit.collider == col)
        {
            CreateObject();
        }
    }

    void CreateObject()
    {
        // A 1x1 box cast with a zero direction only tests what overlaps the tray spot.
        RaycastHit2D hit = Physics2D.BoxCast(ObjectCounter.get.trayPosition, Vector2.one, 0, Vector3.zero);
        if (hit.collider != null)
        {
            Interact temp = hit.collider.gameObject.GetComponent<Interact>();
            if(temp != null)
            {
                temp.AddObjectCount();
                Destroy(hit.collider.gameObject);
            }     
        }
       
        Instantiate(toCreate, ObjectCounter.get.trayPosition, Quaternion.identity);
        // Example: tray holds kind 2 and this button is kind 0 with a count of 1. Kind 2 rises by
        // one and kind 0 drops to 0.
        ObjectCounter.get.objectMax[objIndex] -= 1;
    }
}
