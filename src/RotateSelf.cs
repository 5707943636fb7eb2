/*
 * Spins the object about z once every time seconds, starting only once it comes within 20 units of
 * the main camera. Child box colliders get kinematic rigidbodies at Start.
 */
using UnityEngine;

public class RotateSelf : MonoBehaviour {
    bool can;
    Transform camera;
    public float time = 5f;
    Vector3 angle = Vector3.zero;
    void Start () {
        camera = Camera.main.transform;
        BoxCollider2D[] boxs = GetComponentsInChildren<BoxCollider2D>();
        foreach (BoxCollider2D box in boxs) {
            box.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        }
    }

    void Update () {
        if (!can) {
            if (CheckDis()) {
                can = true;
            } else {
                return;
            }
        }
        angle += Vector3.forward * Time.deltaTime * 360 / time;
        transform.rotation = Quaternion.Euler (angle);
    }

    bool CheckDis () {
        if (AgentTools.CheckBoxInDistance (transform.position, camera.transform.position, 20f)) {
            // While in range it rechecks every 10 seconds. A failed check clears can, so Update
            // polls every frame again.
            Invoke("CheckDis", 10f);
            return true;
        }
        can = false;
        return false;
    }
}
