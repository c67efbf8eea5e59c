/*
 * Lets the player step through vehicles with left and right and confirm with return, giving user
 * input to the chosen vehicle only. Update switches between a selecting mode, which keeps the
 * highlighted vehicle's camera set up, and a controlling mode, where return goes back to
 * selecting. keyPress makes each press count once: no further key acts until left, right and
 * return are all released.
 */
using UnityEngine;
using System;

[System.Serializable]
public class VehicleController : MonoBehaviour {
	public GameObject[] vehicles ;
	int selected = 0;
	bool controlling = false;
	bool keyPress = false;
	float selectTime = 0;
	// Use this for initialization
	void  Start (){
		foreach (GameObject vehicle in vehicles) {
			vehicle.BroadcastMessage("SetEnableUserInput", false); 
		
		}
	}
	
	// Update is called once per frame
	void  Update (){
		
		if(controlling){
			if(keyPress){
				if(!Input.GetKey("left") && !Input.GetKey("right") && !Input.GetKey("return")){
					keyPress = false;
				}
			
			} else {
				if(Input.GetKey("return")){
					keyPress = true;
					controlling = false;	
				}		
			}
		} else {
			vehicles[selected%vehicles.Length].SendMessage("SetupCamera");
			if(keyPress){
				if(!Input.GetKey("left") && !Input.GetKey("right") && !Input.GetKey("return")){
					keyPress = false;
				}
			
			} else {
				if(Input.GetKey("left")){
					keyPress = true;
					selected -=1;
				}
				if(Input.GetKey("right")){
					keyPress = true;
					selected +=1;
				}
				
				// Wraps the index into range; with 3 vehicles, -1 becomes 2 and 3 becomes 0.
				selected = (selected+vehicles.Length)%vehicles.Length;
				
				if(Input.GetKey("return")){
					keyPress = true;
					controlling = true;
					selectTime = Time.time;
					
					
					foreach (GameObject vehicle in vehicles) {
						vehicle.BroadcastMessage("SetEnableUserInput", false); 
		
					}
					
					vehicles[selected%vehicles.Length].BroadcastMessage("SetEnableUserInput", true); 
						
				}				
			}		
		}		
	}
}
