using UnityEngine;

[System.Serializable]
public class SnowGlobalControl : MonoBehaviour{
	
	public bool snowFall;
	public float transitionSpeed = 1;
	public float offLevel = 1;	
	public bool melt;
	
	[System.NonSerialized]
	static public float varAcum;
	[System.NonSerialized]
	static public int snowDir;
	
	[System.NonSerialized]
	static public bool extSnowFall;
	[System.NonSerialized]
	static public float extTransitionSpeed;
	
		
	Transform mytransform;
	Vector3[] vertices;
	int vertCount;
	GameObject snowAcum;
	GameObject snowPart;
	
	public virtual void FixedUpdate (){
		
		// Expose the current settings to other scripts
		extSnowFall = snowFall;
		extTransitionSpeed = transitionSpeed;
		
		// If there's enough snow, stop producing more
		if(varAcum >= offLevel){		
			snowFall = false;
		}
		
		// Set the direction of the effects
		if(snowFall == true){
			snowDir = 1;
		}else if(melt == true){
			snowDir = -1;
		}else{
			snowDir = 0;
		}
				
		//Controls the graphical effects
		Acumulate();
		
	}
	
	public virtual void Acumulate(){
		
		//Searching for the objects tagged as SnowSurfaces...
		GameObject[] snows = GameObject.FindGameObjectsWithTag("SnowSurfaces");
		
		//Searching for the objects tagged as SnowParticles
		GameObject[] snowParts = GameObject.FindGameObjectsWithTag("SnowParticles");
		
		//This pars adjust the transparency of the textures.
		foreach(GameObject snow in snows){
			
			float alpha = snow.renderer.material.color.a;
			
			//Computing transition speed
			varAcum = Mathf.Lerp(alpha, alpha + snowDir, Time.deltaTime*(transitionSpeed*0.0005f));
			
			//Volumes and GUI
			if(varAcum < 1 && varAcum > 0.1f){
				//Changing transparency of the textures...
				Color temp = snow.renderer.material.color;
				temp.a = varAcum;
				snow.renderer.material.color = temp;
			}	
		}
		
		//This part of the script adjust the rate of particles
		foreach(GameObject snowPart in snowParts){
			if(snowFall == true){
				snowPart.particleEmitter.emit = true;
			}else{
				snowPart.particleEmitter.emit = false;
			}
		}
	}
}
