// Stands in for the Oculus sample framework's LaserPointer, a renderer of the beam and cursor: it keeps what it is given.
using UnityEngine;

public class LaserPointer : MonoBehaviour
{
    public enum LaserBeamBehavior
    {
        On,
        Off,
        OnWhenHitTarget,
    }

    public LaserBeamBehavior laserBeamBehavior;
    public Transform cursorRay;
    public Vector3 start, dest;

    public void SetCursorRay(Transform t)
    {
        cursorRay = t;
    }

    public void SetCursorStartDest(Vector3 start, Vector3 dest, Vector3 normal)
    {
        this.start = start;
        this.dest = dest;
    }
}
