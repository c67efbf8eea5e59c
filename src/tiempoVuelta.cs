/*
 * Times laps and scores one car. start holds the state: 0 before a lap begins, 1 while a lap is
 * being timed, 2 once the race is over. Crossing a Start trigger records the last lap time and
 * restarts the clock, and FixedUpdate copies the lap count into lap only while the car holds one
 * of the top three positions. Update ends the race when lap reaches totalLaps, which is read from
 * the PasaSeleccionCar component on PasaVariables, and it adds points while a lap is timed; after
 * the finish it keeps sending the points to PasaVariables.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class tiempoVuelta : MonoBehaviour {
	
	public object start;
	public float startTime = 0; 
	private float lapTime = 0; 
	private float tiempoRecord = 0;
	private object tiempo;
	private int lap = -1;
	private int tempLap = -1;
	private int cont = 0;
	public object pasarela;
	private object tempPoints;
	private object racePosition;
	private object pasarelaScript;
	private object totalLaps;
	private object LapTimeList;
	private float bestLap = 0f;
	
	/// <summary>
	/// Any value set here is replaced by the CarAI_V3_K value at the next FixedUpdate.
	/// </summary>
	public void SetRacePosition (object GetracePosition){

	racePosition=GetracePosition;
	
	}
	
	
	// Use this for initialization
	void  Start (){
	
	pasarela = GameObject.Find("PasaVariables");
	pasarelaScript = ((GameObject)pasarela).GetComponent("PasaSeleccionCar");
	totalLaps = ((PasaSeleccionCar)pasarelaScript).totalLaps;
	
	
	
	tempPoints = 0;
	racePosition = 0;
	
	start=0;
	LapTimeList = new UnityScript.Lang.Array();
	   	
	}
	
	
	
	void  OnTriggerEnter ( Collider other   ){
	
	
	// cont becomes 1 after a crossing, and only a puerta3 trigger sets it back to 0, so one pass
	// over the line counts once.
	if(!object.Equals(start, 2)){
	if((cont==0)){
	
	if((other.tag=="Start")){	
	start=0;
		if(object.Equals(start, 0)){ 
		tempLap=tempLap+1;
		// lapTime is still 0 at the first crossing, because Update advances it only while start is 1, so
		// the list always holds a 0 and after sorting index 1 is the shortest lap; laps 0, 42, 39
		// sort to 0, 39, 42, giving 39.
		tiempoRecord= lapTime;
		((UnityScript.Lang.Array)LapTimeList).Add( tiempoRecord);
		((UnityScript.Lang.Array)LapTimeList).Sort();
		
		if(tempLap>0)
		bestLap =  (float) ((UnityScript.Lang.Array)LapTimeList)[1];
		
		startTime=Time.time;
			start=1;
		}
		cont=1;
	};
	}}
	
	if((other.tag=="puerta3")){	cont=0;};
	
	}
	
	void  FixedUpdate (){
	
		racePosition=((CarAI_V3_K)GetComponent("CarAI_V3_K")).Raceposition;
		
	
			// lap follows tempLap only while the race position, read as a float, is 0, 1 or 2.
			if(Convert.ToSingle(racePosition)>=0 && Convert.ToSingle(racePosition)<3)
			lap=tempLap;
	
	}
	
	
	void  Update ()
	 {
	 
	 // This fires on every frame in which lap equals totalLaps; setting start to 2 stops lap
	 // counting and point gain.
	 if(lap == Convert.ToInt32(totalLaps)){
			
			gameObject.BroadcastMessage("FinishRaceAll", true);	
	 		
	 		start=2;
	 
	 }
			
		if(object.Equals(start, 1)){
			
			if(((PasaSeleccionCar)pasarelaScript).pasaTrack==0){
			
				if((gameObject.name=="buggyP")&& Convert.ToSingle(racePosition)==1){
					// Only the object named buggyP scores, each frame and scaled by timeScale:
					// track 0 gives 2 in first place and 1 otherwise, track 1 gives 4 or 2, track
					// 2 gives 6 or 3.
					tempPoints = Convert.ToSingle(tempPoints)+ 2*Time.timeScale;
				}else if((gameObject.name=="buggyP")){
					tempPoints = Convert.ToSingle(tempPoints)+ 1*Time.timeScale;
				}
			}else if(((PasaSeleccionCar)pasarelaScript).pasaTrack==1){
			
				if((gameObject.name=="buggyP")&& Convert.ToSingle(racePosition)==1){
					tempPoints = Convert.ToSingle(tempPoints)+ 4*Time.timeScale;
				}else if((gameObject.name=="buggyP")){
					tempPoints = Convert.ToSingle(tempPoints)+  2*Time.timeScale;
				}
			}else if(((PasaSeleccionCar)pasarelaScript).pasaTrack==2){
			
				if((gameObject.name=="buggyP")&& Convert.ToSingle(racePosition)==1){
					tempPoints = Convert.ToSingle(tempPoints)+ 6*Time.timeScale;
				}else if((gameObject.name=="buggyP")){
					tempPoints = Convert.ToSingle(tempPoints)+ 3*Time.timeScale;
				}
			}
		
	    	lapTime = Time.time - startTime;
		}
	
		// Once the race is over, the points are sent to PasaVariables again on every frame.
		if(object.Equals(start, 2)){
			((GameObject)pasarela).BroadcastMessage("SetPoints",tempPoints);
		}
	 
	 }
	
	
}
