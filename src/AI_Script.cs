/*
 * Drives a computer opponent car along one of two waypoint chains, WayPoint2 and WayPoint, which
 * always advance together. Each FixedUpdate takes a target point from the active waypoint of the
 * chain chosen by onSecondRoute. UpdateWithTargetPosition steers the front wheels toward that
 * point, pushes the car forward if OnCollisionStay saw wheel contact, and raises drag to brake on
 * sharp steering or at named waypoints. Update casts rays ahead from both front wheels, switches chain when an
 * object named Body is ahead, and starts ResetCar when the car is nearly stopped. The static
 * fields are shared by every instance.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class AI_Script : MonoBehaviour {
    public Transform frontLeftWheel;
    public Transform frontRightWheel;
    public Transform backLeftWheel;
    public Transform backRightWheel;
    public GameObject PlayerCar;
    public float wheelForce = 120f;
    private bool hasWheelContact = false;
    private float steerMaxAngle = 25f;
    /// <summary>
    /// Active waypoint on the first route, the WayPoint2 chain, followed while onSecondRoute is
    /// false.
    /// </summary>
    private WayPoint2 activeWayPoint;
    /// <summary>
    /// Active waypoint on the second route, the WayPoint chain, followed while onSecondRoute is
    /// true.
    /// </summary>
    private WayPoint activeWayPoint2;
    private Transform TempPosition;
    private bool gameFinished = false;
    [System.NonSerialized]
    public static int carPosition;
    [System.NonSerialized]
    public static int position;
    private bool collion = false;
    private float _originalRotX;
    private float _originalRotZ;
    /// <summary>
    /// Selects the route: false follows activeWayPoint and true follows activeWayPoint2. The
    /// forward raycasts in Update flip it.
    /// </summary>
    private bool onSecondRoute;
    /// <summary>
    /// Set once the first waypoint is passed; until then ResetCar does nothing.
    /// </summary>
    private bool reset = false;
    /// <summary>
    /// True while a ResetCar coroutine waits, so that only one runs at a time.
    /// </summary>
    private bool resetting = false;
    /// <summary>
    /// 0 allows one route switch. A switch sets it to 1, and each waypoint passed sets it back to
    /// 0, so the car changes route at most once per waypoint.
    /// </summary>
    private int path;
    private int route = 1;
    private bool slow = false;
    [HideInInspector]
    public int layerMask = 0x100;
    private int time;
    private float timeCount;
    [System.NonSerialized]
    public static float RaceFinishTime;
    
    public virtual void Start()
    {
        RaceFinishTime = 0;
        position = 0;
        activeWayPoint = WayPoint2.start;
        activeWayPoint2 = WayPoint.start;
        // The centre of mass and inertia tensor are set by hand. The tensor is scaled by mass and
        // is twice as large about the local z axis.
        this.rigidbody.centerOfMass = new Vector3(0.005f, 0f, 0f);
        this.rigidbody.inertiaTensorRotation = Quaternion.identity;
        this.rigidbody.inertiaTensor = new Vector3(1f, 1f, 2f) * this.rigidbody.mass;
        _originalRotX = this.transform.rotation.x;
        _originalRotZ = this.transform.rotation.z;
    }
    
    public virtual void UpdateWithTargetPosition(Vector3 target)
    {
        // Nothing happens before Timer_Script.startRace or after the car has finished, so drag and
        // hasWheelContact keep their last values in those periods.
        if (Timer_Script.startRace && !gameFinished)
        {
            Vector3 relativePos = this.transform.InverseTransformPoint(target);
            // Atan2 of the target's local x and z gives the angle off the car's forward axis,
            // positive to the right, which is then converted to degrees. Example: a target 5 right
            // and 10 ahead gives 0.4636 rad, or 26.6 degrees, clamped to 25.
            float newSteer = Mathf.Atan2(relativePos.x, relativePos.z);
            newSteer *= Mathf.Rad2Deg;
            newSteer = Mathf.Clamp(newSteer, -steerMaxAngle, steerMaxAngle);
            frontLeftWheel.localEulerAngles = new Vector3(0, newSteer, 0);
            frontRightWheel.localEulerAngles = new Vector3(0, newSteer, 0);
            // Drag starts at zero each step and is raised only to brake. Later checks overwrite
            // earlier ones, so steering 20 degrees at speed 25 near WayPoint_9 sets drag to 4 and
            // then to 1.2.
            this.rigidbody.drag = 0;
            // Drive force is applied only if a wheel reported contact since the last step.
            if (hasWheelContact)
            {
                this.rigidbody.AddRelativeForce(0, 0, wheelForce);
                if (Mathf.Abs(newSteer) > 18)
                {
                    if (this.rigidbody.velocity.magnitude > 10)
                    {
                        this.rigidbody.drag = 4;
                    }
                }
                if (activeWayPoint.name == "WayPoint_9" && !slow)
                {
                    if (this.rigidbody.velocity.magnitude > 20)
                    {
                        this.rigidbody.drag = 1.2f;
                    }
                }
                else
                {
                    if (activeWayPoint.name == "WayPoint_36")
                    {
                        if (this.rigidbody.velocity.magnitude > 20)
                        {
                            this.rigidbody.drag = 1.4f;
                        }
                    }
                    else
                    {
                        if (activeWayPoint.name == "WayPoint_38")
                        {
                            if (this.rigidbody.velocity.magnitude > 20)
                            {
                                this.rigidbody.drag = 1.4f;
                            }
                        }
                        else
                        {
                            if (activeWayPoint.name == "WayPoint_59")
                            {
                                if (this.rigidbody.velocity.magnitude > 20)
                                {
                                    this.rigidbody.drag = 1.2f;
                                }
                            }
                        }
                    }
                }
                // WayPoint_2 has its own much higher speed limit and drag, and it overrides any
                // value set above.
                if (activeWayPoint.name == "WayPoint_2")
                {
                    if (this.rigidbody.velocity.magnitude > 80)
                    {
                        this.rigidbody.drag = 25;
                    }
                }
            }
            Debug.DrawLine(this.transform.position, target);
            // Cleared so that the next step drives only if OnCollisionStay again finds a wheel
            // touching.
            hasWheelContact = false;
        }
    }
    
    public virtual void FixedUpdate()
    {
        // time is never assigned, so it stays 0 and timeCount is Time.time minus one second.
        timeCount = Time.time - time - 1;
        Vector3 targetPos;
        // route records which chain is in use, for ResetCar.
        if (!onSecondRoute)
        {
            targetPos = activeWayPoint.CalculateTargetPosition(this.transform.position);
            route = 1;
        }
        else
        {
            targetPos = activeWayPoint2.CalculateTargetPosition(this.transform.position);
            route = 2;
        }
        UpdateWithTargetPosition(targetPos);
    }
    
    public virtual void OnTriggerEnter(Collider triggerWaypoint)
    {
        // Passing the active waypoint of either route advances both chains one step, which keeps
        // them in step, and allows a route switch again.
        if (activeWayPoint.collider == triggerWaypoint && !gameFinished)
        {
            reset = true;
            activeWayPoint = activeWayPoint.next;
            activeWayPoint2 = activeWayPoint2.next;
            path = 0;
        }
        if (activeWayPoint2.collider == triggerWaypoint && !gameFinished)
        {
            reset = true;
            activeWayPoint = activeWayPoint.next;
            activeWayPoint2 = activeWayPoint2.next;
            path = 0;
        }
    }
    
    public virtual void Update()
    {
        Vector3 fwd = new Vector3(this.transform.forward.x, this.transform.forward.y, this.transform.forward.z) * 40;
        RaycastHit hit;
        // Rays start 0.6 above each front wheel and reach 40 units along the car's forward
        // direction. A hit on an object named Body flips the route once, and setting path to 1
        // stops the second ray from undoing the flip in the same frame.
        if (Physics.Raycast(new Vector3(frontLeftWheel.transform.position.x, frontLeftWheel.transform.position.y + 0.6f, frontLeftWheel.transform.position.z), fwd, out hit, 40, layerMask))
        {
            if (hit.collider.gameObject.name == "Body")
            {
                if (path == 0)
                {
                    if (onSecondRoute)
                    {
                        onSecondRoute = false;
                    }
                    else
                    {
                        onSecondRoute = true;
                    }
                    path = 1;
                }
            }
        }
        if (Physics.Raycast(new Vector3(frontRightWheel.transform.position.x, frontRightWheel.transform.position.y + 0.6f, frontRightWheel.transform.position.z), fwd, out hit, 40, layerMask))
        {
            if (hit.collider.gameObject.name == "Body")
            {
                if (path == 0)
                {
                    if (onSecondRoute)
                    {
                        onSecondRoute = false;
                    }
                    else
                    {
                        onSecondRoute = true;
                    }
                    path = 1;
                }
            }
        }
        // While speed stays below 4, ResetCar starts whenever none is already running.
        if (this.rigidbody.velocity.magnitude < 4 && !resetting)
        {
            StartCoroutine(ResetCar());
        }
    }
    
    public virtual void OnCollisionStay(Collision collision)
    {
        // A contact on any of the four wheel colliders marks ground contact for the next drive
        // step.
        foreach (ContactPoint contact in collision.contacts)
        {
            if (contact.thisCollider.transform == frontLeftWheel)
            {
                hasWheelContact = true;
            }
            if (contact.thisCollider.transform == frontRightWheel)
            {
                hasWheelContact = true;
            }
            if (contact.thisCollider.transform == backLeftWheel)
            {
                hasWheelContact = true;
            }
            if (contact.thisCollider.transform == backRightWheel)
            {
                hasWheelContact = true;
            }
        }
    }
    
    public virtual void OnCollisionEnter(Collision collision)
    {
        // When an object named FL_Collider hits this car, the player car is pushed sideways in
        // world x: 8 if it is at or right of this car's x, -10 otherwise. Its z speed rises by 5
        // and its y speed is zeroed.
        if (collision.collider.name == "FL_Collider")
        {
            if (PlayerCar.rigidbody.position.x >= this.rigidbody.position.x)
            {
                PlayerCar.rigidbody.velocity = new Vector3(8, 0, PlayerCar.rigidbody.velocity.z + 5);
            }
            if (PlayerCar.rigidbody.position.x < this.rigidbody.position.x)
            {
                PlayerCar.rigidbody.velocity = new Vector3(-10, 0, PlayerCar.rigidbody.velocity.z + 5);
            }
        }
    }
    
    public virtual IEnumerator ResetCar()
    {
        // Before the first waypoint is passed, the coroutine ends at once. Otherwise it waits 3
        // seconds and then turns the car toward a waypoint on the chain chosen by route.
        if (reset)
        {
            resetting = true;
            // The distance is always measured to the first-route waypoint. Within 10 units
            // CalculateTargetRotation2 is used, otherwise CalculateTargetRotation.
            if (Vector3.Distance(this.transform.position, activeWayPoint.transform.position) < 10)
            {
                yield return new WaitForSeconds(3f);
                if (route == 1)
                {
                    this.rigidbody.MoveRotation(activeWayPoint.CalculateTargetRotation2(this.transform.position));
                }
                else
                {
                    this.rigidbody.MoveRotation(activeWayPoint2.CalculateTargetRotation2(this.transform.position));
                }
            }
            else
            {
                yield return new WaitForSeconds(3f);
                if (route == 1)
                {
                    this.rigidbody.MoveRotation(activeWayPoint.CalculateTargetRotation(this.transform.position));
                }
                else
                {
                    this.rigidbody.MoveRotation(activeWayPoint2.CalculateTargetRotation(this.transform.position));
                }
            }
            resetting = false;
        }
    }
    
    public virtual void FinishTime()
    {
        // Copies the running timeCount into the static RaceFinishTime that all instances share.
        RaceFinishTime = timeCount;
    }
    
    public virtual void stopCar()
    {
        this.rigidbody.velocity = Vector3.zero;
        // Halts the car and stops gravity from acting on it.
        this.gameObject.rigidbody.useGravity = false;
    }
    
    public virtual void getPlayerCar(GameObject playerSelectedCar)
    {
        // Replaces the car that OnCollisionEnter pushes aside.
        PlayerCar = playerSelectedCar;
    }
}
