/*
 * Drives a computer-controlled car along a chain of waypoints using rigidbody physics. FixedUpdate
 * picks a target from the active waypoint of one of two routes and passes it to
 * UpdateWithTargetPosition. That method steers the front wheels and pushes the car forward only
 * when OnCollisionStay has reported wheel contact since the previous call. Waypoint triggers and a
 * cone of rays toward tagged checkpoints advance both waypoint pointers together, and forward rays
 * that hit an object named "Body" switch the car to the second route once per waypoint. When the
 * car drops below 4 units per second, the ResetCar coroutine turns it toward the active waypoint
 * after a three second wait.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class AI_Script3 : MonoBehaviour
{
	public Transform frontLeftWheel;
	public Transform frontRightWheel;
	public Transform backLeftWheel;
	public Transform backRightWheel;
	public GameObject PlayerCar;
	public float wheelForce = 120.0F;

	/// <summary>
	/// Set by OnCollisionStay and cleared at the end of each UpdateWithTargetPosition, so drive
	/// force needs contact reported again for every call.
	/// </summary>
	bool hasWheelContact;
	float steerMaxAngle = 25.0F;
	/// <summary>
	/// Both waypoint pointers are always advanced together, so the two routes move on in step.
	/// </summary>
	WayPoint2 activeWayPoint;

	WayPoint activeWayPoint2;

	Transform TempPosition;
	public static int carPosition;
	bool gameFinished = false;
	public static int position;
	bool collion = false;
	/// <summary>
	/// Holds the x component of the rotation quaternion, not an Euler angle.
	/// </summary>
	float _originalRotX;
	float _originalRotZ;
	bool onSecondRoute = false;
	bool reset = false;
	bool resetting = false;
	/// <summary>
	/// While this is 0 the route-switch rays in Update can act; a switch sets it to 1, and passing
	/// a waypoint sets it back to 0.
	/// </summary>
	int path = 0;

	/// <summary>
	/// Written on every FixedUpdate from onSecondRoute and read by ResetCar to choose which
	/// waypoint to face.
	/// </summary>
	int route = 1;
	[HideInInspector]
	public int layerMask = 256;

	bool slow = false;

	int time = 0;
	float timeCount;
	public static float RaceFinishTime;

	void Start()
	{
		RaceFinishTime=0;
		position = 0;
		activeWayPoint = WayPoint2.start;

		activeWayPoint2 = WayPoint.start;
		// The small centre-of-mass offset and an inertia tensor of (1, 1, 2) times mass make the
		// car resist rotation about its local z axis twice as much as about x or y.
		rigidbody.centerOfMass = new Vector3(0.005F, 0, 0);
		rigidbody.inertiaTensorRotation = Quaternion.identity;
		rigidbody.inertiaTensor = new Vector3 (1, 1, 2) *	rigidbody.mass;	
		_originalRotX = transform.rotation.x;
		_originalRotZ = transform.rotation.z;
	}
	
	
	/// <summary>
	/// Runs only while the race is on. The target is converted to local space, and atan2(x, z)
	/// gives the yaw toward it: a target 1 unit right and 1 unit ahead yields 45 degrees, which is
	/// clamped to 25.
	/// </summary>
	public void UpdateWithTargetPosition(Vector3 target)
	
	{
		if (Timer_Script.startRace && !gameFinished) {
						Vector3 relativePosition = transform.InverseTransformPoint (target);
			
						float steerAngle = Mathf.Atan2 (relativePosition.x, relativePosition.z);
			
						steerAngle *= Mathf.Rad2Deg;
						steerAngle = Mathf.Clamp (steerAngle, -steerMaxAngle, steerMaxAngle);
						
			
						frontLeftWheel.localEulerAngles = new Vector3 (0, steerAngle, 0);
						frontRightWheel.localEulerAngles = new Vector3 (0, steerAngle, 0);
						// Drag returns to 0 on every call and the checks below can raise it, with
						// later checks overwriting earlier ones. At WayPoint_9 with speed 25 and
						// steering of 20 degrees, drag ends at 1.2, not 4.
						rigidbody.drag = 0;
						if (hasWheelContact) {
								rigidbody.AddRelativeForce (0, 0, wheelForce);
				
								if (Mathf.Abs (steerAngle) > 18) {
										if (rigidbody.velocity.magnitude > 10) {
												rigidbody.drag = 4;
										}
										
								}
										
										
								if (activeWayPoint.name == "WayPoint_9" && slow == false) { 
										if (rigidbody.velocity.magnitude > 20) {
												rigidbody.drag = 1.2f;
										}
								} else if (activeWayPoint.name == "WayPoint_36") {
										if (rigidbody.velocity.magnitude > 20) {
												rigidbody.drag = 1.4f;
										}
								} else if (activeWayPoint.name == "WayPoint_38") {
										if (rigidbody.velocity.magnitude > 20) {
												rigidbody.drag = 1.4f;
										}
								} else if (activeWayPoint.name == "WayPoint_59") {
										if (rigidbody.velocity.magnitude > 20) {
												rigidbody.drag = 1.2f;
										}
								} 

								// Above speed 80 at WayPoint_2, a drag of 25 acts as a hard brake
								// and overrides any value chosen above.
								if (activeWayPoint.name == "WayPoint_2") {
										if (rigidbody.velocity.magnitude > 80) {
												rigidbody.drag = 25;
										}	
								}
						}
			
			
		
						Debug.DrawLine (transform.position, target);
			
			
						// Cleared so that the next call drives only if OnCollisionStay reports
						// wheel contact again.
						hasWheelContact = false;
				}
	}
	
	
	void FixedUpdate()
	
	{	timeCount = Time.time - time - 1;
		Vector3 target;
		// Route 1 follows WayPoint2 objects and route 2 follows WayPoint objects.
		if (onSecondRoute == false) {
						target = activeWayPoint.CalculateTargetPosition (transform.position);
						route = 1;
		} else {
						target = activeWayPoint2.CalculateTargetPosition (transform.position);
						route = 2;
				}

				UpdateWithTargetPosition (target);
	}
	
	
	/// <summary>
	/// Entering either route's waypoint trigger advances both pointers and re-arms route switching
	/// through path = 0. Setting reset to true lets ResetCar act from then on.
	/// </summary>
	void OnTriggerEnter(Collider triggerWaypoint)
	
	{
				if (activeWayPoint.collider == triggerWaypoint && gameFinished == false) {
			
						reset = true;
						activeWayPoint = activeWayPoint.next;
						activeWayPoint2 = activeWayPoint2.next;
						path = 0;
			
				}
				if (activeWayPoint2.collider == triggerWaypoint && gameFinished == false) {
			
						reset = true;
						activeWayPoint = activeWayPoint.next;
						activeWayPoint2 = activeWayPoint2.next;
						path = 0;
			
				}
	}
	
	void Update()
	{

		Vector3 forward = new Vector3 (transform.forward.x, transform.forward.y, transform.forward.z) * 40;
		RaycastHit hit;

		// Casts a cone of rays toward each object tagged checkpointFalse that lies in front of the
		// car.
		foreach (var checkpoint in GameObject.FindGameObjectsWithTag("checkpointFalse")) {
			Transform obsTarget = checkpoint.transform;
			Vector3 checkpointTargetObjDir;
			
			if(obsTarget == null)

				checkpointTargetObjDir = transform.forward + transform.position;
			else 
				checkpointTargetObjDir = checkpoint.transform.position - transform.position;
			Debug.DrawLine(transform.position, checkpointTargetObjDir);

			// A positive dot product means the checkpoint lies in the car's forward hemisphere.
			if(Vector3.Dot(transform.forward, checkpointTargetObjDir) > 0) //if facing the checkpoint
			{
				float checkpointDistance = Vector3.Distance(checkpoint.transform.position, transform.position);

				// There are 8 ring angles (0 to 7π/16) and 8 directions around each ring, giving
				// 64 rays per checkpoint. Ring 0 points straight at the checkpoint, later rings
				// spread up to about 79 degrees off it, and each ray is as long as the checkpoint
				// distance.
				for(float circleOffset = 0; circleOffset < Mathf.PI/2; circleOffset += Mathf.PI/16)
				{
					for(float theta = 0; theta < Mathf.PI*2; theta += Mathf.PI/4)
					{
						Vector3 distanceCheckCenter = transform.position + checkpointTargetObjDir.normalized * checkpointDistance * Mathf.Cos(circleOffset);
						Vector3 sideCheck = transform.right * checkpointDistance* Mathf.Sin(circleOffset)*Mathf.Cos(theta);
						Vector3 upCheck = transform.up * checkpointDistance*Mathf.Sin(circleOffset)*Mathf.Sin(theta);

						// A ray that meets no layer 8 collider within that distance counts as a
						// clear line; for Checkpoint_22 a clear line advances the waypoints.
						if(!Physics.Raycast(transform.position, (distanceCheckCenter + sideCheck + upCheck) - transform.position, checkpointDistance, layerMask)) {
							if (checkpoint.name == "Checkpoint_22" && gameFinished == false){
								
								Debug.Log ("ENTROU");
								reset = true;
								activeWayPoint = activeWayPoint.next;
								activeWayPoint2 = activeWayPoint2.next;
								path = 0;
								
							}
						}
						Debug.DrawLine(transform.position, (distanceCheckCenter + sideCheck + upCheck));
					}
				}
				
			}
		}


		if(onSecondRoute == false){
						// Rays start 0.6 above each front wheel and reach 40 units ahead. Hitting
						// an object named Body while path is 0 moves the car onto the second
						// route.
						if (Physics.Raycast (new Vector3 (frontLeftWheel.transform.position.x, frontLeftWheel.transform.position.y + 0.6f, frontLeftWheel.transform.position.z), forward, out hit, 40, layerMask)) {
								if (hit.collider.gameObject.name == "Body" && path == 0) {
										
										if (onSecondRoute == false) {
												onSecondRoute = true;
										} else
												onSecondRoute = false;
										path = 1;
								}
								
						}
						if (Physics.Raycast (new Vector3 (frontRightWheel.transform.position.x, frontRightWheel.transform.position.y + 0.6f, frontRightWheel.transform.position.z), forward, out hit, 40, layerMask)) {
								if (hit.collider.gameObject.name == "Body" && path == 0) {
										if (onSecondRoute == false) {
												onSecondRoute = true;
										} else
												onSecondRoute = false;
										path = 1;
								}
							
						}
				}

				// The resetting flag keeps a second coroutine from starting while one is already
				// waiting.
				if(rigidbody.velocity.magnitude < 4 && !resetting)
					StartCoroutine(ResetCar());
	}
	void OnCollisionStay(Collision collision) 
	{
		foreach (ContactPoint contact in collision.contacts) 
		{
			if (contact.thisCollider.transform == frontLeftWheel)
				hasWheelContact = true;
			if (contact.thisCollider.transform == frontRightWheel)
				hasWheelContact = true;
			if (contact.thisCollider.transform == backLeftWheel)
				hasWheelContact = true;
			if (contact.thisCollider.transform == backRightWheel)
				hasWheelContact = true;
		}
	}
	
	
	void OnCollisionEnter (Collision collision)
	{


		// When a collider named FL_Collider hits, the player car is pushed along world x: +8 if it
		// is at or beyond this car's x, else -10, with vertical speed zeroed and 5 added to z.
		if (collision.collider.name == "FL_Collider") {
						
						if (PlayerCar.rigidbody.position.x >= rigidbody.position.x){
								PlayerCar.rigidbody.velocity = new Vector3 (8, 0, PlayerCar.rigidbody.velocity.z + 5);
						}
						if (PlayerCar.rigidbody.position.x < rigidbody.position.x){
								PlayerCar.rigidbody.velocity = new Vector3 (-10, 0, PlayerCar.rigidbody.velocity.z + 5);
								
						}
						
						
				}
	}

	/// <summary>
	/// Does nothing until a waypoint has been passed. After that it waits 3 seconds, then sets the
	/// rotation toward the current route's waypoint. It uses CalculateTargetRotation2 if the car
	/// was within 10 units of activeWayPoint before the wait, and CalculateTargetRotation
	/// otherwise.
	/// </summary>
	public IEnumerator ResetCar(){
		

				if (reset) {
				resetting = true;
				if (Vector3.Distance(transform.position, activeWayPoint.transform.position) < 10){
				yield return new WaitForSeconds (3);
						if (route == 1) {
								rigidbody.MoveRotation (activeWayPoint.CalculateTargetRotation2 (transform.position));
				
						} else {
								rigidbody.MoveRotation (activeWayPoint2.CalculateTargetRotation2 (transform.position));
						}
				}
				else {
					yield return new WaitForSeconds (3);
					if (route == 1) {
						rigidbody.MoveRotation (activeWayPoint.CalculateTargetRotation (transform.position));
						
					} else {
						rigidbody.MoveRotation (activeWayPoint2.CalculateTargetRotation (transform.position));
					}
				}
				resetting = false;
		}


	}

	public void FinishTime(){
		// Copies timeCount into the static RaceFinishTime, which all instances share.
		RaceFinishTime = timeCount;
	}

	public void stopCar(){
		rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.useGravity = false;
	}

	/// <summary>
	/// Sets the car that OnCollisionEnter pushes aside.
	/// </summary>
	public void getPlayerCar (GameObject playerSelectedCar)
	{
		PlayerCar = playerSelectedCar;
	}
	
}
