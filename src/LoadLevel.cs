/*
 * Each frame, loads the scene at levelToLoad as soon as its streamed data can be loaded, replacing
 * the current scene.
 */
using UnityEngine;

[System.Serializable]
public class LoadLevel : MonoBehaviour{
	public int levelToLoad;
	
	public void Update(){
		// Precargar un mundo. Ya que no queremos que el user se canse de ver el load, les hacemos una pequeña ajugadita en una de las escenas del juego.
		if((Application.CanStreamedLevelBeLoaded(levelToLoad))){
			Application.LoadLevel(levelToLoad);
		}
	}
	
	public void Main(){
	}

}
