/*
 * Starts the race on load: Awake broadcasts StartRaceAll with true to this object and its
 * children, then Start finds the CarAI_V3_Expo component, sets start to 1 and broadcasts PaceCarOut
 * with true from that component.
 */
using UnityEngine;
using System;

[System.Serializable]
public class StartFake : MonoBehaviour {
	public int start=0;
	public int startTime=0;
	float tiempoVuelta=0;
	float tiempoRecord=0;
	object tiempo;
	int lap=-1;
	int cont=0;
	
	object paceScript; 
	bool paceOut=false;
	
	object tempPoints;
	object racePosition;
	
	public GameObject[] racers;
	
	void Awake () {
	
		BroadcastMessage("StartRaceAll", true);	
	}
	
	// Use this for initialization
	void  Start (){
	
		paceScript = GetComponent("CarAI_V3_Expo");
		tempPoints = 0;
		racePosition = 0;
		
		start = 1;
		paceOut = true;
		((Component)paceScript).BroadcastMessage("PaceCarOut",paceOut);
	}
	
}
