/*
 * Lets a pinched object be stretched along one of its local axes by moving the hand. Pinched sets
 * isPinched, starts the Scale coroutine with the hand's pointer transform and fires onPinch.
 * PinchEnd clears isPinched, which is the only thing that ends the coroutine. Grabbed only fires
 * onGrab, and GrabEnd does nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace VRPlayerController
{
    public class ObjectManipulation : MonoBehaviour
    {
        public UnityEvent onGrab, onPinch;
        public bool isPinched;
        public void Grabbed(HandState hand)
        {
            onGrab.Invoke();
        }


        public void GrabEnd()
        {
           
        }
        public void Pinched(HandState hand)
        {
            isPinched = true;
            StartCoroutine(Scale(hand.pointerTransform));
            onPinch.Invoke();
        }

        public void PinchEnd()
        {
            isPinched = false;

        }

        /// <summary>
        /// Hand offsets come from InverseTransformDirection, so they are in the object's rotated
        /// axes but in world units, unaffected by its scale. The inner loop has the same condition
        /// as the outer one, so the axis is chosen once per pinch, and the outer loop ends as soon
        /// as the inner one does.
        /// </summary>
        IEnumerator Scale(Transform handTransform)
        {
            // firstLoop and amountMoved are shared by all six branches and persist for the whole
            // pinch; each new pinch starts a fresh coroutine with fresh values.
            bool firstLoop = true;
            float amountMoved = 0, lessAff = 0, dif = 0;
            Vector3 inversOBP = transform.InverseTransformDirection(handTransform.position - transform.position);
            Vector3 scaleDir = Vector3.zero;
            while (isPinched)
            {
                float newScale = 0;
                inversOBP = transform.InverseTransformDirection(handTransform.position - transform.position);

                // Chooses the axis the hand lies furthest along. For example, offset (0.1, 0.05,
                // 0) passes the +X test and gives scaleDir (1, 0, 0). Offset (0.01, 0.03, 0.02)
                // matches no test, so scaleDir stays zero and no inner branch applies for this
                // pinch.
                if (inversOBP.x > 0.02f && inversOBP.z > -0.2f && inversOBP.x > inversOBP.y && inversOBP.x > inversOBP.z)
                {
                    scaleDir = new Vector3(1, 0, 0);
                } else if (inversOBP.x < -0.02f && inversOBP.x < inversOBP.y && inversOBP.x < inversOBP.z)
                {
                    scaleDir = new Vector3(-1, 0, 0);
                } else if (inversOBP.y > 0.04f && inversOBP.z > -0.2f && inversOBP.y > inversOBP.x && inversOBP.y > inversOBP.z)
                {
                    scaleDir = new Vector3(0, 1, 0);
                } else if (inversOBP.y < -0.02f && inversOBP.y < inversOBP.x && inversOBP.y < inversOBP.z)
                {
                    scaleDir = new Vector3(0, -1, 0);
                } else if (inversOBP.z > inversOBP.y && inversOBP.z > inversOBP.x)
                {
                    scaleDir = new Vector3(0, 0, 1);
                } else if (inversOBP.z < inversOBP.y && inversOBP.z < inversOBP.x)
                {
                    scaleDir = new Vector3(0, 0, -1);
                }


                while (isPinched)
                {
                    inversOBP = transform.InverseTransformDirection(handTransform.position - transform.position);

                    // Each branch acts only while the hand stays on the chosen side; if the hand
                    // crosses over, that frame changes nothing, but the loop keeps waiting.
                    if (scaleDir.x == 1 && inversOBP.x > 0)
                    {
                        // Worked +X example: x scale 1 and hand offset 0.8 give lessAff 0.5. The
                        // first frame translates by -0.5, amountMoved becomes 0.3, the new x scale
                        // is |0.5 + 0.3| = 0.8, and the object then translates by +0.3.
                        lessAff = transform.localScale.x / 2;

                        if (firstLoop)
                        {
                            firstLoop = false;
                            // Translate uses local axes, so this first shift moves the object by
                            // half its x scale along its own -x, once per pinch.
                            transform.Translate(-lessAff, 0, 0);
                        }

                        dif = inversOBP.x;
                        amountMoved += (dif - lessAff);
                        newScale = Mathf.Abs(lessAff + amountMoved);

                        transform.localScale = new Vector3(newScale, transform.localScale.y, transform.localScale.z);
                        transform.Translate(dif - lessAff, 0, 0);
                    }
                    else if (scaleDir.x == -1 && inversOBP.x < 0)
                    {
                        // Mirror of the +X branch, with lessAff's sign flipped in the first shift,
                        // the accumulation and the final translation.
                        lessAff = transform.localScale.x / 2;

                        if (firstLoop)
                        {
                            firstLoop = false;
                            transform.Translate(lessAff, 0, 0);
                        }

                        dif = inversOBP.x;
                        amountMoved += (dif + lessAff);
                        newScale = Mathf.Abs(-lessAff + amountMoved);

                        transform.localScale = new Vector3(newScale, transform.localScale.y, transform.localScale.z);
                        transform.Translate(dif + lessAff, 0, 0);
                    } else if (scaleDir.y == 1 && inversOBP.y > 0)
                    {
                        // The Y and Z branches repeat the same arithmetic on their own scale
                        // component and axis.
                        lessAff = transform.localScale.y / 2;

                        if (firstLoop)
                        {
                            firstLoop = false;
                            transform.Translate(0, -lessAff, 0);
                        }

                        dif = inversOBP.y;
                        amountMoved += (dif - lessAff);
                        newScale = Mathf.Abs(lessAff + amountMoved);

                        transform.localScale = new Vector3(transform.localScale.x, newScale, transform.localScale.z);
                        transform.Translate(0, dif - lessAff, 0);
                    }
                    else if (scaleDir.y == -1 && inversOBP.y < 0)
                    {
                        lessAff = transform.localScale.y / 2;

                        if (firstLoop)
                        {
                            firstLoop = false;
                            transform.Translate(0, lessAff, 0);
                        }

                        dif = inversOBP.y;
                        amountMoved += (dif + lessAff);
                        newScale = Mathf.Abs(-lessAff + amountMoved);

                        transform.localScale = new Vector3(transform.localScale.x, newScale, transform.localScale.z);
                        transform.Translate(0, dif + lessAff, 0);
                    } else if (scaleDir.z == 1 && inversOBP.z > 0)
                    {
                        lessAff = transform.localScale.z / 2;

                        if (firstLoop)
                        {
                            firstLoop = false;
                            transform.Translate(0, 0, -lessAff);
                        }

                        dif = inversOBP.z;
                        amountMoved += (dif - lessAff);
                        newScale = Mathf.Abs(lessAff + amountMoved);

                        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, newScale);
                        transform.Translate(0, 0, dif - lessAff);
                    }
                    else if (scaleDir.z == -1 && inversOBP.z < 0)
                    {
                        lessAff = transform.localScale.z / 2;

                        if (firstLoop)
                        {
                            firstLoop = false;
                            transform.Translate(0, 0, lessAff);
                        }

                        dif = inversOBP.z;
                        amountMoved += (dif + lessAff);
                        newScale = Mathf.Abs(-lessAff + amountMoved);

                        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, newScale);
                        transform.Translate(0, 0, dif + lessAff);
                    }

                    // Each inner-loop pass yields once, so exactly one resize step runs per frame,
                    // after rendering.
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }
}
