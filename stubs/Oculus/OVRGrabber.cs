// Stands in for the Oculus Integration's OVRGrabbable and OVRGrabber.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// OVRGrabbable is empty here, unlike the Oculus class, which tracks its grabber and grab points.
/// </summary>
public class OVRGrabbable : MonoBehaviour
{
}

public class OVRGrabber : MonoBehaviour
{
    protected Dictionary<OVRGrabbable, int> m_grabCandidates = new Dictionary<OVRGrabbable, int>();
    protected OVRGrabbable m_grabbedObj;

    protected virtual void Start()
    {
    }

    protected virtual void FixedUpdate()
    {
        if (m_grabbedObj != null)
            MoveGrabbedObject(transform.position, transform.rotation);
    }

    protected virtual void GrabBegin()
    {
        float nearest = float.PositiveInfinity;
        foreach (OVRGrabbable candidate in m_grabCandidates.Keys)
        {
            float distance = Vector3.Distance(candidate.transform.position, transform.position);
            if (distance < nearest)
            {
                nearest = distance;
                m_grabbedObj = candidate;
            }
        }
    }

    protected virtual void MoveGrabbedObject(Vector3 pos, Quaternion rot, bool forceTeleport = false)
    {
        m_grabbedObj.transform.position = pos;
        m_grabbedObj.transform.rotation = rot;
    }
}
