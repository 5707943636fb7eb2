using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PlayVideo : MonoBehaviour {
    CharacterBehavior player;
    bool valid = true;
    void Start () {
    }
    void OnTriggerEnter2D(Collider2D collider) {
        // Only the first touch by the player starts the movie.
        if (!valid || collider.GetComponent<CharacterBehavior>() == null)
            return;
        player = collider.GetComponent<CharacterBehavior>();
        valid = false;
        StartCoroutine(ShowVideo());
    }
    IEnumerator ShowVideo() {
        yield return new WaitForSeconds (.5f);
        LevelManager.Instance.ShowMobileControls();
        Handheld.PlayFullScreenMovie("test.mp4", Color.black, FullScreenMovieControlMode.Hidden);
        yield return new WaitForEndOfFrame();
        // Destroying the object waits a frame so the movie call has returned; the component goes
        // with it, as destroying it first would have stopped this coroutine.
        Destroy(transform.GetComponent<PlayVideo>());
        Destroy(gameObject);
    }
}
