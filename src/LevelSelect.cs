/*
 * A singleton kept across scene loads that stores level completion flags. In the LevelSelect scene
 * it draws path pieces when asked; in other scenes, holding Escape reloads LevelSelect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour {

    public static LevelSelect get;
    public int[] levelComplete = new int[7];
    public GameObject[] dotLines;
    bool updatePath;

    // Use this for initialization
    void Start ()
    {
        // The object is kept before the duplicate check, and any later copy is destroyed at once,
        // so only the first instance survives.
        DontDestroyOnLoad(this.gameObject);
        if (get == null)
        {
            get = this;
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (string.Compare(SceneManager.GetActiveScene().name, "LevelSelect") == 0)
        {
            if (updatePath)
            {
                UpdateFootpath();
                // The flag is cleared so each SetPathToUpdate call draws the path once.
                updatePath = false;
            }
        }
        else
        {
            if (Input.GetKey("escape"))
            {
                UnityEngine.Application.LoadLevel("LevelSelect");
            }
        }

    }

    public void CompleteLevel(int index)
    {
        levelComplete[index] = 1;
    }

    void UpdateFootpath()
    {
        // Only the first six of the seven flags are read, so dotLines needs at least six entries.
        for (int i = 0; i < 6; ++i)
        {
            if (levelComplete[i] != 0)
            {
                Instantiate(dotLines[i]);
            }
        }
    }

    public void SetPathToUpdate()
    {
        updatePath = true;
    }

}
