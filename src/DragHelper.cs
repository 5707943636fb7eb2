/*
 * Lets a placed object be dragged with the mouse while GenerateCell is in edit state and neither
 * hide nor background editing is active. On release it snaps the object and, depending on its tag,
 * asks GenerateCell to show coins, extension cords or tank extensions. OnMouseDown records the
 * pointer offset and moves the object each fixed step. OnMouseUp relies on the needAdjust flag and
 * the scale that OnMouseDown leaves behind.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class DragHelper : MonoBehaviour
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
		// In a blocked mode this only delays one fixed step; the loop condition below repeats the
		// checks, so nothing moves.
		if(gene.editHide||!gene.editState ||gene.editBg){
			yield return new WaitForFixedUpdate ();
		}

		// Tank parts move their parent as a whole, whose own scale OnMouseUp restores.
		if(_trans.tag=="Tank"){
			_trans=transform.parent;
			scale=_trans.localScale;
		}

		if(!gene.IsHideOne(transform))
		gene.CancelCoinMove();

		// Kept so OnMouseUp can tell whether _trans is still this object or a tank parent with
		// another name.
		name=transform.name;
		_vec3TargetScreenSpace = Camera.main.WorldToScreenPoint (_trans.position);
		
		_vec3MouseScreenSpace = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
		
		_vec3Offset =_trans.position - Camera.main.ScreenToWorldPoint (_vec3MouseScreenSpace);

		while (Input.GetMouseButton (0)&&!gene.editHide&&gene.editState &&!IsPointerOverUIObject()&&!gene.editBg){

			// Enlarged while dragged. OnMouseUp restores the scale read in Awake, a tank's at the press.
			_trans.localScale=new Vector3(1.2f,1.2f,1);
			gene.dragCell=true;
			_vec3MouseScreenSpace = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
			_vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint (_vec3MouseScreenSpace) + _vec3Offset;

			_trans.position=_vec3TargetWorldSpace;
			needAdjust=true;
		
			
			yield return new WaitForFixedUpdate ();
		}

		}

	IEnumerator OnMouseUp(){

	
				if(gene.editHide||!gene.editState ||gene.editBg){
			yield return new WaitForFixedUpdate ();
		}

		if(needAdjust) 
				gene.AdjustLocation(_trans);

		needAdjust=false;
		_trans.localScale=scale;
		// A press on a Hide object that still has children starts GenerateCell.CoinMove for it.
		if(name==_trans.name&&_trans.tag=="Hide"&&_trans.childCount>0)
		gene.CoinMove(transform);

		if(_trans.tag=="ExtCord")
		gene.ShowExtCord(_trans);

		if(_trans.tag=="MainTank")
		gene.ShowTankExt(_trans);
		
		
		yield return new WaitForFixedUpdate ();

		
	}

	bool IsPointerOverUIObject() {
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		// More than one hit counts as being over the UI; a single hit does not.
		return results.Count > 1;
	}
	
	}
