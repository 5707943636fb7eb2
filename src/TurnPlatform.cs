/*
 * Flips a platform: half a second after OnTrun, it disables its collider and rotates to 180
 * degrees, then re-enables the collider and rotates on to 360.
 */
using UnityEngine;
using DG.Tweening;

public class TurnPlatform : MonoBehaviour {

    private BoxCollider2D _collider2D;

    private bool _Trun;
    // Use this for initialization
    void Start () {
        _collider2D = GetComponent<BoxCollider2D>();
    }

    public void OnTrun()
    {
        if (_Trun == true)
            return;
        _Trun = true;
        Invoke("AnimateTrun", 0.5f);
    }
	
    void AnimateTrun()
    {
        _collider2D.enabled = false;
        transform.DORotate(new Vector3(0f, 0f, 180f), 0.5f).OnComplete(delegate()
        {
            // The flag clears when the first rotation ends, so OnTrun can be accepted again during
            // the second.
            _Trun = false;
            transform.DORotate(new Vector3(0f, 0f, 360f), 0.5f);
            _collider2D.enabled = true;
        }); 
    }
}
