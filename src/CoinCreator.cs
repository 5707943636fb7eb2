/*
 * Spawns a copy of the coin prefab when this object is pressed and places it below its siblings
 * under the same parent. While the button is held, the copy follows the pointer. On release,
 * GenerateCell snaps the copy and it becomes draggable. Under parents whose name contains "ball"
 * the copy stays where it was placed, and the spawner hides itself once that parent holds more
 * than seven children.
 */
using UnityEngine;
using System.Collections;

public class CoinCreator : MonoBehaviour
{
private Vector3 _vec3TargetScreenSpace;
private Vector3 _vec3TargetWorldSpace;
private Transform _trans;
private Vector3 _vec3MouseScreenSpace;
private Vector3 _vec3Offset;
private bool needAdjust;
private GenerateCell gene;
public GameObject coin;
private Vector3 scale;
public Vector3 scale1 = Vector3.one;
private string name;

	// Use this for initialization
	void Awake ()
	{
		_trans = transform;
		gene=Camera.main.GetComponent<GenerateCell >();

		scale=transform.localScale;
	}
	
	IEnumerator OnMouseDown(){
	Singleton<CacheHandler>.Instance().swallowInput=true;
		_vec3TargetScreenSpace = Camera.main.WorldToScreenPoint (_trans.position);

		_vec3MouseScreenSpace = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);

		_vec3Offset =_trans.position - Camera.main.ScreenToWorldPoint (_vec3MouseScreenSpace);
		GameObject g=Instantiate(coin);
		if(coin.name.Contains("burlap"))
		g.GetComponent<SpriteRenderer>().sprite=gene.GetCurrGroundSp();
		g.transform.parent=transform.parent;
		// Removing the copied spawner keeps the copy from spawning copies of its own when pressed.
		Destroy(g.GetComponent<CoinCreator>());

		var temp=_trans.parent.position;
		// The parent was set above, so the count includes the copy: with three children, the copy
		// sits two units below the parent.
		temp-=Vector3.up*(_trans.parent.childCount-1);
		g.transform.position=temp;
		while (Input.GetMouseButton (0))
		{
			g.transform.localScale=scale1;

			_vec3MouseScreenSpace = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);

			_vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint (_vec3MouseScreenSpace) + _vec3Offset;

			if(!transform.parent.name.Contains("ball"))
				g.transform.position=_vec3TargetWorldSpace;
	
			yield return new WaitForFixedUpdate ();
		}
		
		if(!transform.parent.name.Contains("ball"))
		{
			gene.AdjustLocation(g.transform);
			g.AddComponent<DragHelper>();
		}

		if(_trans.parent.childCount>7&&transform.parent.name.Contains("ball"))
		{
			_trans.gameObject.GetComponent<BoxCollider2D>().enabled=false;
			_trans.gameObject.GetComponent<SpriteRenderer>().enabled=false;

		}
	}


	
	}
