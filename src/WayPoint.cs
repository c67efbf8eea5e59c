/*
 * A link in the track's waypoint chain; Awake logs a warning when next is unset and stores the
 * waypoint marked isStart in the shared static start.
 */
using UnityEngine;
using System;

[System.Serializable]
public class WayPoint : MonoBehaviour {
	
	public static WayPoint start;
	public WayPoint next;
	public bool isStart = false;
	
	void  Awake (){
	
		if(!next)
			Debug.Log("This waypoint is not connected, you need to set the next waypoint!", this);
		if(isStart)
			start = this;	
	}
}
