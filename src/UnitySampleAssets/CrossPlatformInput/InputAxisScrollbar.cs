/*
 * A Scrollbar subclass that pushes its position to a named CrossPlatformInputManager axis whenever
 * its value changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnitySampleAssets.CrossPlatformInput
{
    [RequireComponent(typeof (Scrollbar))]
    public class InputAxisScrollbar : Scrollbar
    {
        public string axis;
        protected override void OnEnable()
        {
            base.OnEnable();
            // Removing first means repeated enables never register HandleInput twice.
            onValueChanged.RemoveListener(HandleInput);
            onValueChanged.AddListener(HandleInput);
        }


        private void HandleInput(float arg0)
        {
            // Maps the 0..1 scrollbar value onto -1..1, so 0.25 gives -0.5 and 0.5 gives zero.
            CrossPlatformInputManager.SetAxis(axis, (value*2) - 1);
        }
    }
}
