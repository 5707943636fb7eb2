using UnityEngine;
using DG.Tweening;
public class Fracture : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Invoke runs on scaled time, so a timeScale of 0 delays removal.
		Invoke("DestroySelf",1);
	}

	void DestroySelf (){
		Destroy(gameObject);
	}
}
