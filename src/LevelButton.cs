/*
 * Shows phoneUI while the pointer is over this collider and hides it on exit. A click while
 * hovering loads levelName.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    public string levelName;
    public bool hello;
    private Collider2D col;
    public GameObject phoneUI;
    bool active;

    // Use this for initialization
    void Start ()
    {
        col = GetComponent<Collider2D>();
        phoneUI.SetActive(false);
        hello = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
	    // Both the panel and the hover flag must be on; they are set together in the mouse events.
	    if(phoneUI.active)
        {
            if(Input.GetMouseButtonDown(0) && active == true)
            {
                Application.LoadLevel(levelName);
            }    
        }
    }

    void OnMouseOver()
    {
        active = true;
        phoneUI.SetActive(true);
    }

    void OnMouseExit()
    {
        active = false;
        phoneUI.SetActive(false);
    }
}
