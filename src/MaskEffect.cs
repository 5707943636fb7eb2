/*
 * Drives a loading mask overlay. Each frame it polls the GenerateCell on the main camera, and once
 * LoadSucc returns the awaited value it calls ContextManager.Replace. It then schedules ia, which
 * runs 0.3 seconds later to hide the mask and notify LevelManager. ClearColor shows the image and
 * edge pieces again, fades the loading text in and rearms the check for the next load.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MaskEffect : MonoBehaviour {
	[SerializeField] Image image;
	[SerializeField] Text loading;

	[SerializeField] RectTransform left;
	[SerializeField] RectTransform right;
	[SerializeField] RectTransform top;
	[SerializeField] RectTransform bottom;

	private GenerateCell generate;
	private RectTransform imageTrans;

	/// <summary>
	/// Latch so the load check fires only once; Update clears it and ClearColor sets it again.
	/// </summary>
	private bool invokeCheck = true;

	void Start() {
		generate = Camera.main.GetComponent<GenerateCell>();
		imageTrans = image.GetComponent<RectTransform>();
	}

    void Update() {
        if (invokeCheck && generate.LoadSucc() == 7) {
			invokeCheck = false;
            ContextManager.Instance.Replace(null);
            // Invoke finds the method by its name string, so renaming ia would silently stop the
            // delayed hide.
            Invoke("ia", 0.3f);
        }
    }

    void AniEffect() {
        
    }

	public void DisableImageComponent() {
		image.enabled = false;
		left.gameObject.SetActive(false);
		right.gameObject.SetActive(false);
		top.gameObject.SetActive(false);
		bottom.gameObject.SetActive(false);
	}

	void EnableImageComponent() {
		image.enabled = true;
		left.gameObject.SetActive(true);
		right.gameObject.SetActive(true);
		top.gameObject.SetActive(true);
		bottom.gameObject.SetActive(true);
	}

	public void HideMask() {
		imageTrans.localScale = Vector3.one;
		image.transform.parent.gameObject.SetActive(false);
	}

	public void ClearColor() {
		EnableImageComponent();

		invokeCheck = true;
		imageTrans.localScale = Vector3.zero;

		Vector3 pos = imageTrans.localPosition;

		float add = 0;

		// With add at 0, all four edges land on the image's position, with z forced to 0.
		left.localPosition 		= new Vector3(pos.x - add * 252, pos.y, 0);
		right.localPosition 	= new Vector3(pos.x + add * 252, pos.y, 0);
		top.localPosition 		= new Vector3(pos.x, pos.y + add * 252, 0);
		bottom.localPosition 	= new Vector3(pos.x, pos.y - add * 252, 0);

		loading.DOFade(1f, 0.3f);
		ImagesFade(0.01f, 1f);
    }

	public void ImagesFade(float time, float opacity) {
    }

	void ia() {
		HideMask();
        LevelManager.Instance.MaskDisapper();
	}
}
