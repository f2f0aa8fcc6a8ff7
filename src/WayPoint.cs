/*
 * Forms a linked chain of waypoints, each pointing to its next. On Awake, the one flagged isStart
 * is published in the static start field. Followers ask a waypoint for a target position and
 * rotation, and gizmos show the chain in the editor.
 */
using UnityEngine;

[System.Serializable]
public class WayPoint : MonoBehaviour
{
    [System.NonSerialized]
    public static WayPoint start;
    public WayPoint next;
    public bool isStart;

    public virtual Vector3 CalculateTargetPosition(Vector3 position)
    {
        // At 6 or more units away the target stays on this waypoint, and closer it moves to next,
        // e.g. distance 4 already aims onward. This needs next to be assigned.
        return Vector3.Distance(transform.position, position) >= 6 ? transform.position : next.transform.position;
    }

    public virtual Quaternion CalculateTargetRotation(Vector3 position)
    {
        return transform.rotation;
    }

    public virtual Quaternion CalculateTargetRotation2(Vector3 position)
    {
        return next.transform.rotation;
    }

    public virtual void Awake()
    {
        if (isStart)
            start = this;
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Waypoint.tif");
    }

    public virtual void OnDrawGizmosSelected()
    {
        // Unity object truthiness is false when next is unassigned or destroyed.
        if (next)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, next.transform.position);
        }
    }

    public virtual Vector3 CalculatePosition(Vector3 position)
    {
        return next.transform.position;
    }

    public virtual float CalPosition()
    {
        return transform.position.z;
    }
}
