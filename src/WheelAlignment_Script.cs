using Object = UnityEngine.Object;

[System.Serializable]
public class WheelAlignment_Script : UnityEngine.MonoBehaviour
{
    public UnityEngine.WheelCollider CorrespondingCollider;
    public UnityEngine.GameObject SlipPrefab;
    private float RotationValue;

    public WheelAlignment_Script()
    {
    }

    public virtual void Update()
    {
        UnityEngine.RaycastHit hit;
        hit = new UnityEngine.RaycastHit();
        UnityEngine.Vector3 wheelCenterPos = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);
        if (UnityEngine.Physics.Raycast(wheelCenterPos,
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
            UnityEngine.Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0f);
        RotationValue += CorrespondingCollider.rpm * 6 * UnityEngine.Time.deltaTime;
        UnityEngine.WheelHit Hit;
        Hit = new UnityEngine.WheelHit();
        CorrespondingCollider.GetGroundHit(out Hit);
        if (!(UnityEngine.Mathf.Abs(Hit.sidewaysSlip) <= 2) && SlipPrefab)
            UnityEngine.Object.Instantiate(SlipPrefab, Hit.point, UnityEngine.Quaternion.identity);
    }

    public virtual void Main()
    {
    }
}
