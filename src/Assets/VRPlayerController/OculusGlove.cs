/*
 * Extends OVRGrabber for a tracked hand that can both touch and point. Trigger contacts keep
 * reference counts in m_grabCandidates and set selected. Update waits for the SDK hand transform,
 * searches its joints for index-finger transforms, and then raycasts each frame to hover, select
 * or press ObjectInteractable and ObjectUiTarget targets. Grabbing a MalletPlayerScript object
 * moves it through its Rigidbody inside a clamped x/z area and switches the avatar hand to a
 * custom pose. Trigger contacts, raycast hits, trigger release and grab logic all write selected,
 * so whichever runs last decides it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VRPlayerController
{
    public class OculusGlove : OVRGrabber
    {
        [SerializeField]
        protected Transform handTransform;
        protected Transform indexBaseTrans;
        protected Transform indexTipTrans;
        protected Transform handModelTrans;
        [SerializeField]
        protected Transform pointTrans;
        [SerializeField]
        protected LaserPointer laserPointer;
        [SerializeField]
        protected Transform customGrip;

        HandState handState;
        protected OvrAvatar ovrAvatar;
        
        [SerializeField]
        protected Collider laserCursorCollider;

        OVRInput.Controller controller;
        public float pointSpeed = 1;
        [SerializeField]
        protected float hoverLaserLength = 0.5f;

        public GameObject inHand;
        GameObject grabbedObj;
        public MainScript airHockeyScript;

        bool rayCastEnabled = true;
        public float gripXOff, gripYOff, gripZOff;
        bool pointerActivated;
        GameObject lastSelected;
        public GameObject selected;

        bool timeStarted;
        float startTime;

        protected override void Start()
        {
            base.Start();
            handState = GetComponent<HandState>();
            ovrAvatar = GetComponentInParent<OvrAvatar>();
            laserPointer.laserBeamBehavior = LaserPointer.LaserBeamBehavior.OnWhenHitTarget;

            controller = GetComponent<HandState>().controller;
        }

        
        private void OnTriggerEnter(Collider otherCollider)
        {
            if (otherCollider.tag == "Physical")
                OVRInput.SetControllerVibration(0.5f, 0.5f, controller);

            rayCastEnabled = false;
            
            // The grabbable may sit on a parent, so several child colliders of one object can each
            // add to its count.
            OVRGrabbable grabbable = otherCollider.GetComponent<OVRGrabbable>() ?? otherCollider.GetComponentInParent<OVRGrabbable>();
            if(grabbable == null)
            {
                return;
            }
            
            int refCount = 0;
            // TryGetValue leaves refCount at 0 for a new object, so the first contact stores 1.
            m_grabCandidates.TryGetValue(grabbable, out refCount);
            m_grabCandidates[grabbable] = refCount + 1;

                selected = grabbable.gameObject;
                grabbedObj = selected;
        }

        private void OnTriggerExit(Collider otherCollider)
        {
            // selected is cleared on any exit, even if another collider of a candidate is still
            // inside.
            selected = null;

            if (otherCollider.tag == "Physical")
                OVRInput.SetControllerVibration(0f, 0f, controller);

            rayCastEnabled = true;

            OVRGrabbable grabbable = otherCollider.GetComponent<OVRGrabbable>() ?? otherCollider.GetComponentInParent<OVRGrabbable>();
            if (grabbable == null)
            {
                return;
            }

            // Decrement the reference count for this object. If it reaches 0, it is no longer a candidate
            // for grabbing.
            int refCount = 0;
            if (!m_grabCandidates.TryGetValue(grabbable, out refCount))
            {
                return;
            }

            if (refCount > 1)
            {
                m_grabCandidates[grabbable] = refCount - 1;
            }
            else
            {
                m_grabCandidates.Remove(grabbable);
            }
        }

        private void Update()
        {
            // The steps are chained with else-if, so assigning the hand, searching the joints and
            // raycasting happen on separate frames; raycasting runs only once both index
            // transforms have been found.
            if (handTransform == null)
            {
                if (handState.SDKHandTrans != null)
                    handTransform = handState.SDKHandTrans;
            } else if (handState.JointsLoaded && handTransform.childCount > 0 && indexBaseTrans == null && indexTipTrans == null)
            {
                FindPointer(handTransform);
            }
            else if (handState.JointsLoaded && indexBaseTrans != null && indexTipTrans != null)
            {
                CreateRayCast(pointTrans);
            }

            if (OVRInput.GetUp(OVRInput.Button.PrimaryHandTrigger, controller))
            {
                selected = null;
                inHand = null;
            }
            // On the left glove both Start checks fire in the same frame, so gamePause is read
            // after UiEventButton(6) has run.
            if (OVRInput.GetDown(OVRInput.Button.Start, controller))
            {
                airHockeyScript.UiEventButton(6);
            }
            if (OVRInput.GetDown(OVRInput.Button.Start, OVRInput.Controller.LTouch))
            {
                if (airHockeyScript.gameState != "menu")
                {
                    pointerActivated = airHockeyScript.gamePause;
                }
            }
        }

        protected void CreateRayCast(Transform pointer)
        {
            // The cursor ray is updated even while the pointer is inactive; only hit handling is
            // skipped.
            laserPointer.SetCursorRay(pointer);

            Ray pointerRay = new Ray(indexBaseTrans.position, pointer.forward);

            if (!pointerActivated)
                return;

                RaycastHit hit;
            Physics.Raycast(pointerRay, out hit);

            if (hit.collider)
            {
                // The cursor starts hoverLaserLength before the hit point; if that start is
                // further from the hit than the pointer itself, the pointer position is used
                // instead. For example, length 0.5 with the pointer 0.3 from the hit gives 0.5 >
                // 0.3, so the start is the pointer.
                Vector3 pointPos = hit.point - (hoverLaserLength * pointer.forward);

                if (Vector3.Distance(hit.point, pointPos) > Vector3.Distance(hit.point, pointTrans.position))
                {
                    pointPos = pointTrans.position;
                }

                if (hit.collider.GetComponent<ObjectInteractable>())
                {
                    // startTime marks the first frame on an interactable and is reset when the ray
                    // hits anything else or nothing, which drives the Lerp below.
                    if (!timeStarted)
                    {
                        timeStarted = true;
                        startTime = Time.time;
                    }

                    // The cursor collider turns on only in the frame a non-Start button is
                    // released, and DisableCursor turns it off one second later.
                    laserCursorCollider.enabled = OVRInput.GetUp(OVRInput.Button.Any, controller) && !OVRInput.GetUp(OVRInput.Button.Start, controller);

                    Invoke("DisableCursor", 1f);

                    selected = hit.collider.gameObject;
                    // Lerp clamps t to 0..1; with pointSpeed 1, half a second in puts the cursor
                    // start midway to the pointer, and after one second it sits at the pointer.
                    pointPos = Vector3.Lerp(hit.point - (hoverLaserLength * pointer.forward), pointTrans.position, (Time.time - startTime) / pointSpeed);

                    if (selected.GetComponent<ObjectInteractable>())
                    {
                        // Any button except Start and the hand trigger selects the object;
                        // otherwise it is only hovered, which re-applies its short highlight.
                        if (OVRInput.Get(OVRInput.Button.Any, controller) && !OVRInput.Get(OVRInput.Button.Start, controller) && !OVRInput.Get(OVRInput.Button.PrimaryHandTrigger, controller))
                        {
                            selected.GetComponent<ObjectInteractable>().SelectObject();
                        }
                        else
                        {
                            selected.GetComponent<ObjectInteractable>().HoverObject();
                        }

                        if (selected.GetComponent<ObjectUiTarget>())
                        {
                            // Here the hand trigger does count as a press, unlike the select test
                            // above.
                            if (OVRInput.Get(OVRInput.Button.Any, controller) && !OVRInput.Get(OVRInput.Button.Start, controller))
                            {
                                selected.GetComponent<ObjectUiTarget>().Press();
                            }
                            else
                            {
                                selected.GetComponent<ObjectUiTarget>().Hover();
                            }
                        }
                    }
                } else
                {
                    timeStarted = false;
                    laserCursorCollider.enabled = false;
                }

                if (pointerActivated)
                    laserPointer.SetCursorStartDest(pointPos, hit.point, hit.normal);
            }
            else
            {
                laserCursorCollider.enabled = false;
                selected = null;
                timeStarted = false;
            }

            lastSelected = selected;
        }

        void DisableCursor()
        {
            laserCursorCollider.enabled = false;
        }

        protected void FindPointer(Transform joint)
        {
            // Searches depth-first over every descendant; a later match overwrites an earlier one,
            // so the last matching joint in traversal order wins.
            for (int i = 0; i < joint.childCount; i++)
            {
                Transform child = joint.GetChild(i);
                if (child.name.EndsWith("_index1"))
                {
                    indexBaseTrans = child;
                }
                else if (child.name.EndsWith("_index_ignore"))
                {
                    indexTipTrans = child;
                }
                else if (child.name.EndsWith("hand_world"))
                {
                    handModelTrans = child;
                }
                FindPointer(child);
            }
        }




        public void GrabObject()
        {
            // The check skips an object equal to the one OVRGrabber already holds in m_grabbedObj.
            if (selected != null && selected.GetComponent<OVRGrabbable>() && m_grabbedObj != selected)
            {
                int refCount = 0;
                // Adds the selected object with count 1 only when it is absent; an existing count
                // is left unchanged.
                if (!m_grabCandidates.TryGetValue(selected.GetComponent<OVRGrabbable>(), out refCount))
                    m_grabCandidates[selected.GetComponent<OVRGrabbable>()] = refCount + 1;

                inHand = selected;
                GrabBegin();
            }
        }

        protected override void GrabBegin()
        {
            // grabbedObj is set by a trigger contact or by MoveGrabbedObject; without it the base
            // grab never starts.
            if (grabbedObj != null)
            {
                base.GrabBegin();

                // Any controller other than LTouch is treated as the right hand.
                if (controller == OVRInput.Controller.LTouch)
                    ovrAvatar.LeftHandCustomPose = customGrip;
                else
                    ovrAvatar.RightHandCustomPose = customGrip;
            }
        }

        protected override void MoveGrabbedObject(Vector3 pos, Quaternion rot, bool forceTeleport = false)
        {
            // base.MoveGrabbedObject is never called, so this override moves nothing except a
            // mallet that can move while any button is held.
            if (grabbedObj != null && grabbedObj.GetComponent<MalletPlayerScript>() && grabbedObj.GetComponent<MalletPlayerScript>().canMove && OVRInput.Get(OVRInput.Button.Any, controller))
            {
                // For example, a hand at x 2.5 clamps to 2.38 and z -2.0 clamps to -1.48, which
                // keeps the mallet inside this box.
                float x = Mathf.Clamp(transform.position.x, 1.34f, 2.38f);
                float z = Mathf.Clamp(transform.position.z, -1.48f, -0.435f);

                // The hand model is placed on the mallet plus the grip offsets, so the hand
                // follows the mallet rather than the reverse.
                handModelTrans.position = new Vector3(grabbedObj.transform.position.x + gripXOff, grabbedObj.transform.position.y + gripYOff, grabbedObj.transform.position.z + gripZOff);
                pos = new Vector3(x, grabbedObj.transform.position.y, z);
                rot = grabbedObj.transform.rotation;

                grabbedObj.GetComponent<Rigidbody>().MovePosition(pos);
            }
            else
            {
                // Releasing resets grabbedObj to the current selection and clears the custom hand
                // pose set in GrabBegin.
                grabbedObj = selected;
                if (controller == OVRInput.Controller.LTouch)
                    ovrAvatar.LeftHandCustomPose = null;
                else
                    ovrAvatar.RightHandCustomPose = null;
            }
        }

        public void MoveMallet()
        {
            if (grabbedObj != null && grabbedObj.GetComponent<MalletPlayerScript>() && OVRInput.Get(OVRInput.Button.Any, controller))
            {
                // targetTr receives the hand's unclamped x and z while keeping its own height.
                Transform tr = grabbedObj.GetComponent<MalletPlayerScript>().targetTr;
                float x = transform.position.x;
                float z = transform.position.z;
                tr.position = new Vector3(x, tr.position.y, z);
            } else
            {
                if (grabbedObj != selected)
                    grabbedObj = null;
            }
        }

        public bool PointerActivated
        {
            get { return pointerActivated; }
            set { pointerActivated = value; }
        }
    }
}
