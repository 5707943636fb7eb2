using UnityEngine;
/// <summary>
/// 动画控制，关于人物主角动画
/// </summary>
public class AniCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
}
