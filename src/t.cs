using UnityEngine;

[System.Serializable]
public class t : MonoBehaviour{
	
	public bool footPrintsEnabled;
	public GameObject footprintR;
	public GameObject footprintL;
	public float footDelay;
	public int decayRate;
	public float minSpeed;
	public float groundDistance;
	public Vector3 offset;
	public AudioClip[] footSounds;
	
	[System.NonSerialized]
	static public Rigidbody playerRigidbody;
	[System.NonSerialized]
	static public float playerVelocity;
	float lastPrint;
	bool rightLeft = true;
	Transform mytransform;
	GameObject feet;
	Quaternion reflected;
	float ry;
	[System.NonSerialized]
	static public float acum;
	
	public virtual void Awake () {
		mytransform = transform;
	}
	
	// In tutorial, movement is based on fixed updates and physics,
	// so we do the same here for consistency...
	public virtual void FixedUpdate (){
		
		playerRigidbody = rigidbody;
		playerVelocity = playerRigidbody.velocity.magnitude;
		
		//Getting the accumulation in order to draw the foot prints
		acum = SnowGlobalControl.varAcum;
		
		if(playerVelocity <= minSpeed || acum <= 0.45f || footPrintsEnabled != true){
			//Footprints Disabled in GUI or not moving enough
		}else{
			FootPrints();
		}
	}	
	
	public virtual void FootPrints(){
		//Creates the footprints
		RaycastHit hit = new RaycastHit();
		AudioClip footSound = footSounds.Length > 0 ? footSounds[Random.Range(0, footSounds.Length)] : null;
		Vector3 rayPosition = mytransform.position + offset;
		
		if(Physics.Raycast(rayPosition, -Vector3.up, out hit, groundDistance) && hit.collider.CompareTag("Ground") && Time.time > lastPrint + footDelay) {		
		
			//Computes the foot rotation according with the terrain inclination
			reflected = Quaternion.FromToRotation(Vector3.up, hit.normal);
			
			//Y is the only axis in which we should rotate the footprint
			ry = mytransform.eulerAngles.y;
			
						
						
			//Set footprint sides. Player is always alternating feets
			if(rightLeft == true){
				feet = Instantiate(footprintR, hit.point + offset, reflected) as GameObject;
				feet.transform.Rotate(0, ry, 0, Space.Self);
				rightLeft = false;
				
				//Play sound
				audio.clip = footSound;
				audio.Play();
			}else{
				feet = Instantiate(footprintL, hit.point + offset, reflected) as GameObject;
				feet.transform.Rotate(0, ry, 0, Space.Self);
				rightLeft = true;	
				
				//Play sound
				audio.clip = footSound;
				audio.Play();
			}
			//End searching for sides
			
			//Store the delay value
			lastPrint = Time.time;
			
			//Destroys footprints after decayRate in seconds
			Destroy(feet, decayRate);
		}
	}	
}
