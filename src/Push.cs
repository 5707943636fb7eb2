/*
 * Endlessly repeats a 0.2-unit rise over 0.8 seconds with DOTween.
 */
using UnityEngine;
using DG.Tweening;

public class Push : MonoBehaviour {
    public void Start () {
        transform.DOMoveY(transform.position.y + .2f, .8f).SetLoops(-1);
    }

}
