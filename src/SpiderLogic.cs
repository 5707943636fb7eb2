/*
 * Loops a spider animation with DOTween. After a 2 second delay, spider1 drops 2 units while
 * Spider2 stretches to Y scale 2. After another 2 seconds both go back, and the cycle repeats.
 */
using UnityEngine;
using DG.Tweening;

public class SpiderLogic : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        AniBegin();

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void AniBegin()
    {
        transform.Find("spider1").DOMove(transform.position + Vector3.down * 2, 0.7f).SetDelay(2f);
        // Only Spider2's tween has the completion callback, so that tween alone drives the cycle.
        transform.Find("Spider2").DOScaleY(2f, 0.7f).SetDelay(2f).OnComplete(Pause2Secs);
    }

    private void Pause2Secs()
    {
        transform.Find("spider1").DOMove(transform.position, 0.7f).SetDelay(2f);
        transform.Find("Spider2").DOScaleY(0.5f, 0.7f).SetDelay(2f).OnComplete(ResumeAfter2Secs);
    }

    private void ResumeAfter2Secs()
    {
        AniBegin();
    }
}
