/*
 * The performance test on the object named Test. From Start it counts the frames drawn for
 * testLength seconds; then performance becomes 1 when they came at minFrameRate frames a second
 * or faster, else 0, and passTest becomes true. InitPrefs stores the result; MenuInicio and
 * SelectMode wait for passTest.
 */
using UnityEngine;

[System.Serializable]
public class GraphicTest : MonoBehaviour {
	public float testLength = 3;
	public float minFrameRate = 30;
	public int performance = 0;
	public bool passTest = false;
	private float startTime;
	private int frames;

	void Start (){
		startTime = Time.time;
		frames = 0;
	}

	void Update (){
		if(passTest)
			return;
		frames++;
		float elapsed = Time.time - startTime;
		if(elapsed >= testLength){
			performance = (frames / elapsed >= minFrameRate) ? 1 : 0;
			passTest = true;
		}
	}
}
