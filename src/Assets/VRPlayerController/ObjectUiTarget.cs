/*
 * Raises the press or hover event on request, running each listener added to it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace VRPlayerController
{
    public class ObjectUiTarget : MonoBehaviour
    {
        public UnityEvent onPress, onHover;

        public void Press()
        {
            onPress.Invoke();
        }

        public void Hover()
        {
            onHover.Invoke();
        }
    }
}
