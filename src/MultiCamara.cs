/*
 * Switches which race camera is active. Start takes the start camera for the chosen direction,
 * puts it in slot 0 and gets the racers from ControlTiempo on GameHUD; after 11 seconds of intro,
 * slot 1 shows. In game mode 1 the C key cycles through slots 1 to the last; otherwise slots
 * advance every 10 seconds up to 3, after which the view follows whichever slot from 3 up is
 * within 50 units of the target car. cambioCamara is the only switch point: it enables only
 * cameras[camaraActiva], draws a random slot and restarts the 10 second timer.
 */
using UnityEngine;

[System.Serializable]
public class MultiCamara : MonoBehaviour{
	// Arreglo de las camaras que se van a usar
	public GameObject[] cameras;
	public int camaraActiva;
	public int activeDirection;
	private object tiempo;
	
	// Tiempo del cual se va a usar para saber si ya se realizo la primera animacion de inicio.
	private object interpolatorTime;
	private object start;
	
	// Objeto de lod. esta variable es para acceder a los buildings que estan lejos del recorrido, estos son los que llevan el tag distant.
	public GameObject[] distantObject;
	
	// Arreglo de fakeshadows
	public GameObject[] fakeShadow;
	private object performance;
	private object gameMode;
	
	// Arreglo de carros. Fundamental para la camara aerea
	public GameObject[] racers;
	private object RacerPosition;
	private object targetCar;
	private object RacersScript;
	private object camaraTrack;
	private int incamera;
	private object randomCamera;
	
	public MultiCamara(){
		camaraActiva = 0;
		incamera = 0;
	}
	
	public void Start(){
		start = false;
		interpolatorTime = 0.0f;
		tiempo = Time.time + 1;
		
		distantObject = GameObject.FindGameObjectsWithTag("Distant");
		fakeShadow = GameObject.FindGameObjectsWithTag("FakeShadow");
		
		GameObject findPasa = GameObject.Find("PasaVariables");
		PasaSeleccionCar getPasa = (PasaSeleccionCar)findPasa.GetComponent("PasaSeleccionCar");
		performance = getPasa.performance;
		gameMode = getPasa.pasaMode;
		activeDirection = getPasa.pasaDirection;
		
		// Buscar Scrip de los racers.
		GameObject racersFinder = GameObject.Find("GameHUD");
		// acceder al script
		RacersScript = racersFinder.GetComponent("ControlTiempo");
		// variable para acceder a los carros.
		racers = ((ControlTiempo)RacersScript).racers;
		GameObject startCameraN;
		GameObject startCameraR;
		
		// verificar si se selecciono la pista natural o la pista de red, para mostrar la camara correcta.
		if((activeDirection == 0)){
			startCameraN = GameObject.Find("StartCameraN");
			startCameraR = GameObject.Find("StartCameraR");
			startCameraR.active = false;
		}
		else {
			startCameraN = GameObject.Find("StartCameraR");
			startCameraR = GameObject.Find("StartCameraN");
			startCameraR.active = false;
		}
		// poner la camara en el array de todas las camaras en la primera posicion.
		cameras[0] = startCameraN;
		int i = 0;
		for(; i < cameras.Length; i++){
			cameras[i].active = false;
		}
		cameras[0].active = true;
		camaraActiva = 0;
		camaraTrack = 3;
		cambioCamara();
	}
	
	public void Update(){
		if(((float)interpolatorTime >= 11) && ((bool)start == false)){
			camaraActiva = 1;
			cambioCamara();
			start = true;
		}
		else {
			interpolatorTime = ((float)interpolatorTime + Time.deltaTime);
		}
		if((object.Equals(gameMode, 1))){
			if((Input.GetKeyDown("c") && ((bool)start == true))){
				if((camaraActiva < (cameras.Length - 1))){
					camaraActiva = (camaraActiva + 1);
					cambioCamara();
				}
				else {
					camaraActiva = 1;
					cambioCamara();
				}
			}
		}
		else {
			targetCar = ((ControlTiempo)RacersScript).targetCar;
			Transform carToFollow = racers[(int)targetCar].transform;
			int j = 3;
			// Later slots win: if slots 3 and 5 are both within 50 units, camaraTrack ends as 5.
			for(; j < cameras.Length; j++){
				if((Vector3.Distance(cameras[j].transform.position, carToFollow.position) < 50)){
					camaraTrack = j;
				}
			}
			// Timed advance: the end of the intro shows slot 1, 10 seconds later slot 2, then slot
			// 3, where tracking takes over.
			if((Time.time > (float)tiempo) && ((bool)start == true) && (camaraActiva < 3) && (incamera == 0)){
				camaraActiva = (camaraActiva + 1);
				cambioCamara();
			}
			else {
				if(((bool)start == true) && (camaraActiva > 2)){
					if(((int)camaraTrack != camaraActiva)){
						camaraActiva = (int)camaraTrack;
						cambioCamara();
					}
					// Reaching the randomly drawn slot sends the view back to slot 1, which starts
					// the timed run through 1, 2 and 3 again.
					if(((float)randomCamera == (int)camaraTrack)){
						camaraActiva = 1;
						cambioCamara();
					}
				}
			}
		}
	}
	
	public void cambioCamara(){
		int i = 0;
		for(; i < cameras.Length; i++){
			cameras[i].active = false;
		}
		cameras[camaraActiva].active = true;
		// The int overload excludes the upper bound, giving 3, 4 or 5; Round stores the result
		// back as a boxed float, so the (float) unbox in the comparison works.
		randomCamera = Random.Range(3, 6);
		randomCamera = Mathf.Round((float)(int)(randomCamera));
		tiempo = Time.time + 10;
	}
	
	public void Main(){
	}

}
