/*
 * Deletes this object once the pointer has been held on it for more than two seconds of fixed
 * steps without moving 50 or more screen pixels from where it was pressed.
 */
using UnityEngine;
using System.Collections;

public class ColliderEditHelper : MonoBehaviour
{
private Vector3 _vec3TargetScreenSpace;
private Vector3 _vec3TargetWorldSpace;
private Transform _trans;
private Vector3 _vec3MouseScreenSpace;
private Vector3 _vec3Offset;
private bool needAdjust;
private GenerateCell gene;
private Vector3 scale;
public string name;

	// Use this for initialization
	void Awake ()
	{
		_trans = transform;
		gene=Camera.main.GetComponent<GenerateCell >();

		scale=transform.localScale;

	}
	
	IEnumerator OnMouseDown(){

		Vector3 pos=Input.mousePosition;
		float staytime=0;
		while (Input.GetMouseButton (0)){
			// Distance is measured from the press point, so while the pointer stays that far away
			// the timer keeps restarting.
			if(Vector3.Distance(Input.mousePosition,pos)>=50)
				staytime=0;

			staytime+=Time.fixedDeltaTime;
			if(staytime>2)
				DestroyCurCollider();
		
			yield return new WaitForFixedUpdate ();

		}
	}
	
	void DestroyCurCollider()
	{
		Destroy(this.gameObject);

	}

	

	
	}
