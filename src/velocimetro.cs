/*
 * Draws a speedometer at the bottom right: Update works out the needle's pivot and its angle from
 * the target's CarAI_V3_K velocidad, then OnGUI draws the dial and turns the GUI around the pivot
 * before drawing the needle.
 */
using UnityEngine;
using System;

[System.Serializable]
public class velocimetro : MonoBehaviour {
	
	public Texture2D aguja;
	public Texture2D fondoVelocimetro;
	private float theAngle = 0;
	private object thePoint;
	
	public GameObject target;
	private object targetScript;
	
	public void  Start (){;
	
	    targetScript = target.GetComponent("CarAI_V3_K");	
		
	
	}
	
	public void OnGUI (){

	//dibujo el velocimetro base.
	//rota la aguja 
	GUI.Label(new Rect(Screen.width - 216, Screen.height - 216, 256, 256),fondoVelocimetro);
	GUIUtility.RotateAroundPivot(theAngle, (Vector2)thePoint);
	//dibujo la aguja.
	GUI.Label(new Rect(Screen.width - 216, Screen.height - 216, 256, 256),aguja);
	
	
	}
	
	public void  Update (){
		
		thePoint = new Vector2( Screen.width - 91, Screen.height - 91);
		// A velocidad of 0 gives -130 degrees; 100 gives 90.
		theAngle = (((CarAI_V3_K)targetScript).velocidad * 2.2f) - 130;
		
		}
		
	}
