/*
 * UI event handlers forward named button and axis states to CrossPlatformInputManager and give
 * press feedback by moving the button down, then back to where it started. Start records that
 * resting position for later presses and re-enables, and button presses and releases are ignored
 * while LevelManager.Instance.showMaster is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnitySampleAssets.CrossPlatformInput
{
    public class ButtonHandler : MonoBehaviour
    {
        private Image image;
        Vector3 originalPos = Vector3.zero;
        // Use this for initialization
        void Start()
        {
            originalPos = this.transform.localPosition;
            this.image = this.GetComponent<Image>();
        }


        public void SetDownState(string name)
        {
            if (LevelManager.Instance.showMaster) return;
            // A press shifts the button 15 local units downward, so a button resting at (0,40,0)
            // sits at (0,25,0) until released.
            transform.localPosition = originalPos-Vector3.up*15;
            CrossPlatformInputManager.SetButtonDown(name);
        }


        public void SetUpState(string name)
        {
            if (LevelManager.Instance.showMaster) return;
            transform.localPosition = originalPos;
            CrossPlatformInputManager.SetButtonUp(name);
        }


        public void SetAxisPositiveState(string name)
        {
            CrossPlatformInputManager.SetAxisPositive(name);
        }


        public void SetAxisNeutralState(string name)
        {
            CrossPlatformInputManager.SetAxisZero(name);
        }


        public void SetAxisNegativeState(string name)
        {
            CrossPlatformInputManager.SetAxisNegative(name);
        }

        private void OnEnable()
        {
            // Zero is read as Start not having run yet, so nothing is restored in that case.
            if (originalPos != Vector3.zero)
            {
                this.transform.localPosition = originalPos;
            }
        }
    }
}
