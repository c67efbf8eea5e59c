/*
 * Wobbles the object around its starting local rotation: each frame a smooth noise vector is
 * shifted down by 0.5 and scaled by twice angularRange, so a component of 0.75 becomes 0.25 × 60 =
 * 15 degrees.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Noise/Transform Rotation")]
public class NoiseRotation : MonoBehaviour{
	public float speed = 1.0F;
	public Vector3 angularRange = new Vector3(30, 30, 30);
	private Quaternion baseRotation;
	
	public void Start(){
		baseRotation = transform.localRotation;
	}
	
	public void Update(){
		Vector3 noise;
		Quaternion noiseRot;
		noise = SmoothRandom.GetVector3(speed);
		noise -= new Vector3(0.5f, 0.5f, 0.5f);
		noise = Vector3.Scale(noise, angularRange * 2);
		noiseRot = Quaternion.Euler(noise);
		transform.localRotation = (baseRotation * noiseRot);
	}
	
	public void Main(){
	}

}
