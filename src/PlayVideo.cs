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
        // Removing this component first means no other call on it can run while the movie plays.
        Destroy(transform.GetComponent<PlayVideo>());
        Handheld.PlayFullScreenMovie("test.mp4", Color.black, FullScreenMovieControlMode.Hidden);
        yield return new WaitForEndOfFrame();
        // Destroying the object waits a frame so the movie call has returned.
        Destroy(gameObject);
    }
}
