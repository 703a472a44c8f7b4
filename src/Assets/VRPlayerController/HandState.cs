/*
 * Holds one hand's controller and transforms; joints count as loaded once SDKHandTrans is set and
 * has any child.
 */
using UnityEngine;

namespace VRPlayerController
{
    public class HandState : MonoBehaviour
    {
        public OVRInput.Controller controller;
        public Transform SDKHandTrans;
        public Transform pointerTransform;

        public bool JointsLoaded
        {
            get { return SDKHandTrans != null && SDKHandTrans.childCount > 0; }
        }
    }
}
