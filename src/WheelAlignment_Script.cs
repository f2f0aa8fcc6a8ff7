/*
 * Each frame, places and spins a visible wheel to match its WheelCollider. A downward ray finds
 * the ground to set the wheel's height. The collider's rotation, steer angle and accumulated spin
 * set its orientation, and strong sideways slip spawns a skid prefab at the contact point.
 */
using UnityEngine;

[System.Serializable]
public class WheelAlignment_Script : MonoBehaviour
{
    public WheelCollider CorrespondingCollider;
    public GameObject SlipPrefab;
    private float RotationValue;

    public virtual void Update()
    {
        RaycastHit hit = new RaycastHit();
        Vector3 wheelCenterPos = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);
        // The ray reaches suspension travel plus radius; on a hit the wheel center sits one radius
        // above the ground, otherwise at full suspension extension.
        if (Physics.Raycast(wheelCenterPos,
                -CorrespondingCollider.transform.up,
                out hit,
                CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius))
        {
            this.transform.position = hit.point + CorrespondingCollider.transform.up * CorrespondingCollider.radius;
        }
        else
        {
            this.transform.position = wheelCenterPos - CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance;
        }

        this.transform.rotation = CorrespondingCollider.transform.rotation *
            Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0f);
        // Multiplying rpm by 6 gives degrees per second (360/60), e.g. 100 rpm adds 600 degrees
        // each second.
        RotationValue += CorrespondingCollider.rpm * 6 * Time.deltaTime;
        WheelHit wheelHit = new WheelHit();
        CorrespondingCollider.GetGroundHit(out wheelHit);
        // A new instance spawns on every frame that the absolute sideways slip exceeds 2.
        if (Mathf.Abs(wheelHit.sidewaysSlip) > 2 && SlipPrefab)
            Instantiate(SlipPrefab, wheelHit.point, Quaternion.identity);
    }
}
