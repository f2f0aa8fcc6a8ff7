/*
 * Turns the stored level number from 1 to 4 into a gameplay scene name, then loads that scene
 * asynchronously. Because Start is a coroutine, it waits until the load completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class LoadingScript : MonoBehaviour {
	string  loadLevel;
	
	public virtual IEnumerator Start() {
		int levelNumer = PlayerPrefs.GetInt("LevelNumer");
		if(levelNumer == 1){
			loadLevel = "gamePlayScene 1";
		}else if(levelNumer == 2){
			loadLevel = "gamePlayScene 2";
		}else if(levelNumer == 3){
			loadLevel = "gamePlayScene 3";
		}else if(levelNumer == 4){
			loadLevel = "gamePlayScene 4";
		}
		
       	AsyncOperation async = Application.LoadLevelAsync(loadLevel);
       	yield return async;
    }
}
