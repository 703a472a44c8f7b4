/*
 * Gives a scene object outline-colour feedback and relays grab and pinch events. Start writes a
 * clear colour into a MaterialPropertyBlock on the object's renderer. HoverObject and SelectObject
 * write a colour and schedule ClearColor by name after 0.1 s or 1 s, so the highlight fades unless
 * it is re-applied. Grabbed and GrabEnd record or reset the holding controller and fire
 * UnityEvents, while Pinched and PinchEnd toggle isPinched.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace VRPlayerController
{
    public class ObjectInteractable : MonoBehaviour
    {
        public UnityEvent onGrab, grabEnd, onPinch;
        public bool isPinched;

        public string m_materialColorField = "_OutlineColor";
        public Color hoverColor = new Color(0, 255, 0, 255), selectedColor = new Color(0, 255, 255, 255);
        Color clearColor = new Color(0, 0, 0, 0);
        Renderer m_renderer;
        MaterialPropertyBlock m_mpb;
        public bool selected = false;
        public OVRInput.Controller m_controller;
        public Text toolTip;
        public string toolTipText;
        // Start is called before the first frame update
        void Start()
        {
            if (toolTip != null)
                toolTip.enabled = false;

            // m_renderer and m_mpb are created only when a Renderer exists; without one they stay
            // null and SetColor skips its write.
            if (GetComponent<Renderer>())
            {
                m_renderer = gameObject.GetComponent<Renderer>();
                m_mpb = new MaterialPropertyBlock();
                m_mpb.SetColor(m_materialColorField, clearColor);
                m_renderer.SetPropertyBlock(m_mpb);
            }
        }

        public void SelectObject()
        {
            SetColor(selectedColor);
            // Invoke resolves ClearColor by its string name, so renaming that method stops the
            // delayed clear.
            Invoke("ClearColor", 1);
        }

        public void HoverObject()
        {
            if (GetComponent<Renderer>())
            {
                if (toolTip != null)
                    toolTip.text = toolTipText;
                if (toolTip != null)
                    toolTip.enabled = true;

                SetColor(hoverColor);
                Invoke("ClearColor", 0.1f);
            }
        }

        public void SetColor(Color focusColor)
        {
            if (m_materialColorField != null && m_renderer != null)
            {
                m_mpb.SetColor(m_materialColorField, focusColor);
                m_renderer.SetPropertyBlock(m_mpb);
            }
        }

        public void ClearColor()
        {
            if (GetComponent<Renderer>())
            {
                // Clearing also hides the tooltip that HoverObject showed.
                if (toolTip != null)
                    toolTip.enabled = false;

                m_mpb.SetColor(m_materialColorField, clearColor);
                m_renderer.SetPropertyBlock(m_mpb);
            }
        }

        public void Grabbed(HandState hand)
        {
            m_controller = hand.controller;
            onGrab.Invoke();
        }


        public void GrabEnd()
        {
            // None marks the object as no longer held by any controller.
            m_controller = OVRInput.Controller.None;
            grabEnd.Invoke();
           
        }
        public void Pinched(HandState hand)
        {
            isPinched = true;
            onPinch.Invoke();
        }

        public void PinchEnd()
        {
            isPinched = false;

        }

        private void OnTriggerEnter(Collider other)
        {
            // Any trigger contact clears the highlight 0.2 s later.
            Invoke("ClearColor", 0.2f);
        }


    }
}
