/*
 * Fades a full-screen Fader image to opaque or transparent black through AgentTools.FadeImage, and
 * finds its instance lazily with FindObjectOfType.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// GUI manager
/// </summary>
public class GUIManager : MonoBehaviour
{
	public Image Fader;

	protected static GUIManager _instance;

	public static GUIManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GUIManager>();
			}
			return _instance;
		}
	}
		
	public IEnumerator FaderFlicker()
	{
		// Fades in over 0.15 s, waits that long, then fades out, giving one dark blink of about
		// 0.3 s.
		Instance.FaderOn (true, 0.15f);
		yield return new WaitForSeconds (0.15f);
		Instance.FaderOn (false, 0.15f);
	}
	
	public virtual void FaderOn(bool state, float duration)
	{
		if (Fader != null)
		{
			Fader.gameObject.SetActive (true);
			if (state)
			{
				StartCoroutine(AgentTools.FadeImage(Fader,duration,new Color(0f,0f,0f,1f)));
			}
			else
			{
				StartCoroutine(AgentTools.FadeImage(Fader,duration,new Color(0f,0f,0f,0f)));
			}            
		}
	}
}
