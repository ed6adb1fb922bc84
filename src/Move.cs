/*
 * Drives a projectile forward along its local right axis each frame, turns it while it is inside
 * tagged vortex triggers, and ends it when it touches a block or a receiver. Receivers share a
 * static counter across all instances. Each object counts at most once. The arrival that finds the
 * counter already at counterMax completes the current level and, one second later, returns to the
 * level select scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Move : MonoBehaviour {
	Rigidbody2D rbody;
	Collider2D col;

	public float speed;
	public float xMin,xMax,yMin,yMax;
    public float rotSpeed;
    private float cwMove;
    private float ccwMove;
    private bool counted;
    public int counterMax;
    /// <summary>
    /// Static, so every Move shares it and it keeps its value across scene loads until Win resets
    /// it. Example with counterMax 2: the first two arrivals raise it to 1 and then 2, and the
    /// third finds 2 and completes the level.
    /// </summary>
    private static int counter=0;

    private TrailRenderer trailRen;

	private bool active = true;

	void Start () {
        LevelSelect.get.SetPathToUpdate();
		rbody = GetComponent<Rigidbody2D> ();
		col = GetComponent<Collider2D> ();
        trailRen = GetComponent<TrailRenderer>();
        trailRen.sortingLayerName = "Foreground";
    }

	void Update () {
		if (active) {
			// Velocity is rebuilt every frame from the current facing, so a turn made by a vortex
			// changes the travel direction on the next frame.
			rbody.velocity = transform.right * speed;
			// Leaving the world-space box set by xMin, xMax, yMin and yMax destroys the object.
			if (transform.position.y < yMin || transform.position.y > yMax || transform.position.x < xMin || transform.position.x > xMax) {
				Destroy (gameObject);
			}
            // The net turn per frame is rotSpeed*deltaTime*(ccwMove - cwMove) degrees, and a
            // negative z rotation is clockwise. Example: rotSpeed 90, cwMove 2 and 60 fps give 3
            // degrees clockwise per frame.
            transform.Rotate(Vector3.forward * Time.deltaTime * rotSpeed * -cwMove);
            transform.Rotate(Vector3.forward * Time.deltaTime * rotSpeed * ccwMove);
		} else {
			rbody.velocity = Vector2.zero;
		}
	}
	void OnTriggerEnter2D(Collider2D other){
		// Entering a vortex sets a strength of 1 to 3 for its direction, replacing any strength an
		// earlier vortex of that direction set.
		if (other.gameObject.CompareTag ("cwVortex1")) {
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
        if (other.gameObject.CompareTag("block")) {
			rbody.velocity = Vector3.zero;
			active = false;
			// Removing the collider stops further trigger callbacks, so the object cannot be
			// counted or killed again while it waits.
			Destroy (col);
			StartCoroutine (Death ());
		}
        if (other.gameObject.CompareTag("receiver")){
            rbody.velocity = Vector3.zero;
            active = false;
            Destroy(col);
            if (!counted && counter < counterMax)
            {
                counter += 1;
                counted = true;
            }
            else
            {
                Scene curScene = SceneManager.GetActiveScene();
                // Scenes Level1 to Level7 map to level indices 0 to 6. Any other scene name skips
                // CompleteLevel but still runs Win.
                if (string.Compare(curScene.name, "Level1") == 0)
                {
                    LevelSelect.get.CompleteLevel(0);
                }
                else if (string.Compare(curScene.name, "Level2") == 0)
                {
                    LevelSelect.get.CompleteLevel(1);
                }
                else if (string.Compare(curScene.name, "Level3") == 0)
                {
                    LevelSelect.get.CompleteLevel(2);
                }
                else if (string.Compare(curScene.name, "Level4") == 0)
                {
                    LevelSelect.get.CompleteLevel(3);
                }
                else if (string.Compare(curScene.name, "Level5") == 0)
                {
                    LevelSelect.get.CompleteLevel(4);
                }
                else if (string.Compare(curScene.name, "Level6") == 0)
                {
                    LevelSelect.get.CompleteLevel(5);
                }
                else if (string.Compare(curScene.name, "Level7") == 0)
                {
                    LevelSelect.get.CompleteLevel(6);
                }
                StartCoroutine(Win());
            }
        }
    }

	IEnumerator Death(){
		yield return new WaitForSeconds (1f);
		Destroy (this.gameObject);
	}
    IEnumerator Win()
    {
        yield return new WaitForSeconds(1f);
        // The counter is reset before the load because the static field would otherwise carry into
        // the next scene.
        counter = 0;
        Application.LoadLevel("LevelSelect");
    }

    void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.CompareTag ("cwVortex1")||other.gameObject.CompareTag ("cwVortex2") || other.gameObject.CompareTag ("cwVortex3")) {
			// Leaving any vortex of a direction sets that direction's strength to zero.
			cwMove = 0;
		}
        if (other.gameObject.CompareTag("ccwVortex1")||other.gameObject.CompareTag ("ccwVortex2")|| other.gameObject.CompareTag ("ccwVortex3")) {
			ccwMove = 0;
		}
	}
}
