/*
 * Moves a minimap marker after a car: Start caches the car's CarAI_V3_K component, and each frame
 * Update turns its track position into the GUI texture's pixel inset.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TrackPositionRef : MonoBehaviour {
	public GameObject car;
	object scriptRef;
	// Use this for initialization
	void  Start (){
		if(car!=null)
			scriptRef = car.GetComponent("CarAI_V3_K");
	}
	// Update is called once per frame
	void  Update (){
		if(car!=null){
		
		// The position is halved, negated and offset; for example x = 20 gives -10 + 50 = 40
		// pixels.
		float xp = -((CarAI_V3_K)scriptRef).trackPosition.x/2 +50;
		float zp = -((CarAI_V3_K)scriptRef).trackPosition.z/2 +18;
     	
		guiTexture.pixelInset = new Rect(xp, zp,12, 12);
		}
	
	}
}
