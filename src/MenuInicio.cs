/*
 * Draws the start screen. While the scene at nextLevel is still streaming, it shows a loading
 * label and the percentage streamed. Once the scene can load, it plays loadedSound one time, then
 * shows either a start button that loads the scene or, until GraphicTest on TestObject reports
 * passTest, a Testing Performance label.
 */
using UnityEngine;

[System.Serializable]
public class MenuInicio : MonoBehaviour{
	public GUISkin Skin;
	public int nextLevel;
	private int tmp;
	/// <summary>
	/// Goes from 0 to 1 the first time the level is ready, so the sound is started at most once.
	/// </summary>
	private int soundPlayed;
	public GameObject loadedSound;
	public GameObject TestObject;
	private object testScript;
	private object testPassed;
	
	public MenuInicio(){
		tmp = 0;
		soundPlayed = 0;
	}
	
	public void Start(){
		testScript = TestObject.GetComponent("GraphicTest");
	}
	
	public void OnGUI(){
		//cargando niveles. Se calcula el porcentaje con que viene cargando el nivel que tengo en mi builder.
		float progressPercent;
		float roundProgress;
		string roundProgressText;
		GUI.skin = Skin;
		if((Application.CanStreamedLevelBeLoaded(nextLevel))){
			if((soundPlayed == 0)){
				if((!loadedSound.audio.isPlaying)){
					loadedSound.audio.Play();
				}
				soundPlayed = 1;
			}
			if(((GraphicTest)testScript).passTest){
				if((GUI.Button(new Rect((Screen.width/2)-200, (Screen.height)-50, 400, 50), "start"))){
					Application.LoadLevel(nextLevel);
				}
			}
			else {
				GUI.Label(new Rect((Screen.width/2)-200, (Screen.height)-50, 400, 50), "Testing Performance", "loading");
			}
		}
		else {
			//Mostrar la barra de carga mientras carga la escena de la pista.
			GUI.Label(new Rect((Screen.width/2)-200, (Screen.height)-70, 400, 50), "loading", "Loading");
			// Stream progress runs from 0 to 1, so 0.437 becomes 43.7, which is rounded to 44 and
			// shown as text.
			progressPercent = Application.GetStreamProgressForLevel(nextLevel) * 100;
			roundProgress = Mathf.Round(progressPercent);
			roundProgressText = roundProgress.ToString();
			GUI.Box(new Rect((Screen.width/2)-30, (Screen.height)-30, 60, 25), roundProgressText, "label3");
		}
	}
	
	public void Main(){
	}

}
