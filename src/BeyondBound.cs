using UnityEngine;

public class BeyondBound : MonoBehaviour {
    private SpriteRenderer render;
	// Use this for initialization
	void Start () {
        render = transform.GetComponent<SpriteRenderer>();
	}
    //可见性
    void OnBecameVisible()
    {
        // render is null when the object has no SpriteRenderer.
        if (render == null) return;
        AgentTools.DebugLogTime("OnBecameVisible");
        render.color = new Color(1, 1, 1, 1);
    }
    //不可见性
    void OnBecameInvisible()
    {
        if (render == null) return;
        AgentTools.DebugLogTime("OnBecameInvisible");
        // Hidden by its colour: a disabled renderer would get no more visibility calls.
        render.color = new Color(1, 1, 1, 0);
    }
}
