/*
 * Moves a character with A/D and jumps on W, while the main camera follows it sideways at a fixed
 * offset. The offset is taken at Start and, if that gives zero, again on first ground contact;
 * until then LateUpdate leaves the camera alone. BackEdit hides the player and hands control back
 * to the camera's GenerateCell.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    bool gameOver;
    Vector3 off = Vector3.zero;
    void Start () {
        off = Camera.main.transform.position - transform.position;
    }
	
    void Update () {
        if (gameOver) return;
        if (Input.GetKey (KeyCode.D)) {
            transform.GetComponent<Rigidbody2D> ().velocity = new Vector2 (3, transform.GetComponent<Rigidbody2D> ().velocity.y);
            transform.rotation = Quaternion.Euler (Vector3.zero);
        }
        if (Input.GetKey (KeyCode.A)) {
            transform.rotation = Quaternion.Euler (new Vector3 (0, -180, 0));
            transform.GetComponent<Rigidbody2D> ().velocity = new Vector2 (-3, transform.GetComponent<Rigidbody2D> ().velocity.y);
        }

        if (Input.GetKeyDown (KeyCode.W)) {
            // A jump is allowed only when vertical velocity is exactly zero, the only grounded
            // check here.
            if (transform.GetComponent<Rigidbody2D> ().velocity.y == 0) {
                transform.GetComponent<Rigidbody2D> ().velocity = new Vector2 (transform.GetComponent<Rigidbody2D> ().velocity.x, 8f);
            }
        }
    }
    void LateUpdate() {
        if (off == Vector3.zero) return;
        Vector3 pos = transform.position + off;
        pos.z = -10f;
        // Y is pinned to 0 and z to -10, so the camera tracks only x.
        pos.y = 0;
        Camera.main.transform.position = pos;    
    }

    void OnCollisionStay2D(Collision2D collision) {
        if (collision.collider.tag == "Ground" && off == Vector3.zero) {
            off = Camera.main.transform.position - transform.position;
        }
    }

    public void BackEdit () {
        gameObject.SetActive (false);
        Camera.main.transform.GetComponent<GenerateCell> ().enabled = true;
        Camera.main.transform.GetComponent<GenerateCell> ().BackEdit ();
    }
}
