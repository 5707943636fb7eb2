/*
 * When the mouse enters this object, sends its position to the camera's GenerateCell to link a
 * route.
 */
using UnityEngine;
using System.Collections;

public class Route : MonoBehaviour {
    GenerateCell gene;
    void Awake () {
        gene = Camera.main.GetComponent<GenerateCell> ();
    }
    IEnumerator OnMouseEnter () {
        gene.RouteLink (transform.position);
        yield return new WaitForFixedUpdate ();
    }
}
