/*
 * Drives one race car, either from the player's keys or from an autopilot that follows the track
 * mesh. Start reads the car, track, direction and mode choices from the "PasaVariables" object,
 * applies one of three physics presets, sets up the rigidbody and four wheel colliders, and
 * collects the other racers from the GameHUD list. Each physics step, FixedUpdate reads input and
 * updates engine and gear state while the shared startRace flag is true, then runs UpdateWheels
 * and HandlePhysics. It then runs AutoDrive, which raycasts onto the track to compute steering,
 * braking and a respawn point. LateUpdate puts a stuck or off-track car back at that point, and
 * Update and OnGUI handle pilot switching, sound and the off-track banner.
 */
using System;
using UnityEngine;


[System.Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.AudioSource))]
public class CarAI_V3_K : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every car. It is tested with object.Equals(startRace, true), so
	/// only a boxed true counts as started; null or any other value keeps all cars held by full
	/// brakes.
	/// </summary>
	public static object startRace;
	/// <summary>
	/// Although this is an instance method, it writes the static flag, so calling it on any one car
	/// starts or stops every car at once.
	/// </summary>
	public void StartRaceAll(object ControlStartRace)
	{
		startRace = ControlStartRace;
	}
	/// <summary>
	/// This flag belongs to this car only. Once it holds a boxed true, FixedUpdate removes user
	/// input and caps maxTorque at 150.
	/// </summary>
	public void FinishRaceAll(object finishRace)
	{
		finishRaceAll = finishRace;
	}
	/// <summary>
	/// Convert.ToBoolean accepts a bool, a number (non-zero means true) or the strings
	/// "True"/"False". Other strings throw FormatException.
	/// </summary>
	public void SetEnableUserInput(object enableInput)
	{
		queryUserInput = System.Convert.ToBoolean(enableInput);
	}
	/// <summary>
	/// Camera.main needs a camera tagged MainCamera. Without one it is null and this line throws.
	/// </summary>
	public void SetupCamera()
	{
		UnityEngine.Camera.main.transform.LookAt(transform);
	}

	public UnityEngine.GUISkin Skin;
	public UnityEngine.GameObject pasarela;
	public UnityEngine.GameObject[] audioFx;
	public UnityEngine.GameObject[] modelos;
	public bool assisted = true;
	public UnityEngine.Material[] materiales;
	public UnityEngine.AudioClip[] engineSound;
	public UnityEngine.GameObject[] Parts;
	private UnityEngine.GameObject[] ColoredParts;
	/// <summary>
	/// Start fills this by index with every racer except this car and never resizes it. The array
	/// must already hold at least one slot per other racer.
	/// </summary>
	public UnityEngine.GameObject[] opRacers;
	private int opRacerPos;
	public UnityEngine.Transform palierFL;
	public UnityEngine.Transform palierFR;
	public UnityEngine.Transform palierRefFL;
	public UnityEngine.Transform palierRefFR;
	/// <summary>
	/// modeloFisico picks both the visible model in modelos and the physics preset in Start. Only
	/// 0, 1 and 2 have presets.
	/// </summary>
	public int modeloFisico, pistaSeleccionada;

	public int engineRPM;
	/// <summary>
	/// Starts true. AutoDrive sets it false only when its downward ray hits the collider named
	/// after the active track, and LateUpdate uses it to trigger a respawn.
	/// </summary>
	public bool outOfTrack = true;

	public int mass;
	public float drag;
	public float cogY;
	public int minRPM;
	public int maxRPM;
	public int maxTorque;
	public int modelTorque;
	public float maxDragPista;
	public float maxDragGrass;
	public int shiftDownRPM;
	public int shiftUpRPM;
	public int maxSteer;
	public int clutch;
	/// <summary>
	/// Start replaces this with a six-entry table. Index 0 is the negative reverse ratio, and gear
	/// never drops below 1 in the shown code.
	/// </summary>
	public float[] gearRatios = new float[] { -2.66f, 2, 1 };
	public int finalDriveRatio;
	public float velocidad = 0;
	public UnityEngine.Transform wheelFR;
	public UnityEngine.Transform wheelFL;
	public UnityEngine.Transform wheelBR;
	public UnityEngine.Transform wheelBL;
	public UnityEngine.WheelCollider collFR;
	public UnityEngine.WheelCollider collFL;
	public UnityEngine.WheelCollider collBR;
	public UnityEngine.WheelCollider collBL;
	public UnityEngine.Transform Lfoot;
	public UnityEngine.Transform Rfoot;
	private UnityEngine.Quaternion LfootOriginalRotation;
	private UnityEngine.Quaternion RfootOriginalRotation;
	public UnityEngine.Transform thrustBone;
	public UnityEngine.Transform brakeBone;
	private UnityEngine.Quaternion thrustBoneOriginalRotation;
	private UnityEngine.Quaternion brakeBoneOriginalRotation;
	public int traccion = 0;
	public bool autoPilot = true;
	public UnityEngine.GameObject[] Pistas;
	public UnityEngine.GameObject Pista;
	public float suspensionDistance;
	public int springs;
	public int dampers;
	public float wheelRadius;
	public float forwFrictionFW;
	public float sideFrictionFW;
	public float forwFrictionBW;
	public float sideFrictionBW;
	public UnityEngine.Transform groundDustEffect;
	public bool queryUserInput = true;
	public UnityEngine.Transform engineSmoke;
	private object springLength;
	/// <summary>
	/// Holds the index of the track-mesh triangle under the car. AutoDrive compares it between cars
	/// to find opponents just ahead.
	/// </summary>
	public int Raceposition = 0;
	public UnityEngine.Vector3 trackPosition;
	/// <summary>
	/// Holds 1 for sound on and -1 for muted. The M key flips it by multiplying by -1.
	/// </summary>
	private int soundMute = 1;
	private float volumenFX0 = 0;
	/// <summary>
	/// 0 selects Pistas[0]; any other value selects Pistas[1].
	/// </summary>
	private int activeDirection = 0;
	private float brake = 0;
	private object handbrake;
	private float handBrakeForce = 0;
	private float steer = 0;
	private float motorCar = 0;
	public bool onGround = false;
	private float wheelRPM;
	// internal variables
	private int gear = 1;
	// wheel info
	private WheelData[] wheels;
	// visual wheels
	private float wheelY = 0;
	/// <summary>
	/// t1 and t2 index the two driven wheels: 0 and 1 (front) when traccion is 0, otherwise 2 and 3
	/// (rear).
	/// </summary>
	private int t1;
	private int t2;
	private float slip = 0;
	private int switchPilot = 1;
	private float diff;
	private float contadorAtras;
	private UnityEngine.Vector3 direccion2;
	private UnityEngine.Vector3[] verticesPista;
	private int[] trianglesPista;
	private float opRacerRelPos;
	private object trianglesCurrent;
	private object verticesCurrent;
	private object lastTriangle;
	private UnityEngine.Transform hitTransform;
	/// <summary>
	/// Holds a boxed Vector3, so null means no respawn point yet. LateUpdate does nothing until
	/// AutoDrive has also set lastRot.
	/// </summary>
	private object lastPos;
	private object lastRot;
	/// <summary>
	/// 0 means no respawn countdown is running and 1 means one is armed. LateUpdate sets both
	/// states.
	/// </summary>
	private int outOftrackTrigger = 0;
	private float outOftrackTime = 0;
	private float phantomTime = 0;
	private bool phantomMode = false;
	private float angulo3;
	private float angulof3;
	private float anguloC3;
	private Skidmarks skidmarks;
	private int visionDistancia;
	private int visionDistancia2;
	private float giroRueda;
	private int factorVision;
	private object finishRaceAll;
	private int factorPista;
	private int triangulo;
	private float timeLeft = 0;
	/// <summary>
	/// With flipFlop, blinks the off-track label: flipFlop changes sign every changeInterval
	/// seconds.
	/// </summary>
	private float changeInterval = 0.4f;
	private int flipFlop = -1;
	private UnityEngine.Vector3 alturaPista;
	private float maxSpeed;
	/// <summary>
	/// changing is true when no upshift is pending. It is false between scheduling an upshift and
	/// changeGearTime, and both throttle paths ease off during that window.
	/// </summary>
	private float changeGearTime = 0;
	private bool changing = true;
	private string pistaActiva;
	private bool actualCar;
	/// <summary>
	/// Distance to one track edge vertex minus distance to the other. Other cars read it to steer
	/// around this car.
	/// </summary>
	private float relativePos = 0;
	/// <summary>
	/// Set by OnCollisionStay and consumed once by AutoDrive's opponent-avoidance step.
	/// </summary>
	private bool tocado = false;
	private int performance;
	private object bodyColor;
	private object centerlineColor;
	private object detailsColor;
	private float ptmp = 0.6f;
	private float pichUp = 0;
	private bool pichTop = false;
	private int gameMode;
	private UnityEngine.GameObject collSound;
	/// <summary>
	/// P0–P2 are the near look-ahead triangle, f0–f2 the far one and P01–P21 the triangle two
	/// ahead. AutoDrive fills all of them in world space.
	/// </summary>
	private UnityEngine.Vector3 P0;
	private UnityEngine.Vector3 P1;
	private UnityEngine.Vector3 P2;
	private UnityEngine.Vector3 f0;
	private UnityEngine.Vector3 f1;
	private UnityEngine.Vector3 f2;
	private UnityEngine.Vector3 P01;
	private UnityEngine.Vector3 P11;
	private UnityEngine.Vector3 P21;
	private UnityEngine.Vector3 leftDistance;
	private UnityEngine.Vector3 rightDistance;
	private float animacionManos;

	public void Start()
	{
		// Needs a "GameHUD" object with a ControlTiempo component. Find returns null otherwise,
		// and the next line then throws.
		UnityEngine.GameObject contador = UnityEngine.GameObject.Find("GameHUD");
		ControlTiempo controlScript = (ControlTiempo)contador.GetComponent("ControlTiempo");
		int j = 0;
		int i = 0;
		// Copies every racer whose name differs from this car's. A racer sharing this car's name
		// would also be skipped.
		while (i < controlScript.racers.Length)
		{
			// buggyP porque asi esta prescrito en los racaers
			if (controlScript.racers[i].name != transform.name)
			{
				opRacers[j] = controlScript.racers[i];
				j = j + 1;
			}
			i++;
		}

		// Overrides the inspector values: reverse plus five forward gears, so
		// AutomaticTransmission can climb up to index 5.
		gearRatios = new float[] { -2.66f, 2.2f, 1.4f, 1.2f, 1f, 0.8f };
		alturaPista = new UnityEngine.Vector3(0, 0, 0);
		timeLeft = changeInterval;
		// Stored as a boxed false because Update re-enables player input only while finishRaceAll
		// equals false.
		finishRaceAll = false;

		if (queryUserInput)
			actualCar = true;

		pasarela = UnityEngine.GameObject.Find("PasaVariables");

		// primero deshabilitamos todos los modelos
		foreach (UnityEngine.GameObject modelo in modelos)
			modelo.SetActiveRecursively(false);

		// luego habilitamos la pasarela si existe
		if (pasarela != null)
		{
			// Without this object, the car, track, direction, performance and mode keep their
			// inspector values, and no model is re-enabled.
			PasaSeleccionCar pasarelaScriptV3 = (PasaSeleccionCar)pasarela.GetComponent("PasaSeleccionCar");
			// Used below as an index into modelos, so it must be within that array's length.
			modeloFisico = pasarelaScriptV3.pasaCar;
			pistaSeleccionada = pasarelaScriptV3.pasaTrack;
			activeDirection = pasarelaScriptV3.pasaDirection;
			performance = pasarelaScriptV3.performance;
			gameMode = pasarelaScriptV3.pasaMode;
			// carga los modelos visuales
			modelos[modeloFisico].SetActiveRecursively(true);

			// carga la paleta de colores usada en la pasarela temporal
			Parts = UnityEngine.GameObject.FindGameObjectsWithTag("GetShadowColor");
			// Mode 1 copies the chosen colours; every other mode sets switchPilot to 0 instead.
			if (gameMode == 1)
			{
				bodyColor = pasarelaScriptV3.bodyColor;
				centerlineColor = pasarelaScriptV3.centerlineColor;
				detailsColor = pasarelaScriptV3.detailsColor;
			}
			else
			{
				switchPilot = 0;
			}
		}

		// Integer Random.Range excludes its upper bound, so each non-player car moves by -1 or 0
		// on world x.
		if (transform.name != "buggyP")
			transform.position = transform.position + new UnityEngine.Vector3(UnityEngine.Random.Range(-1, 1), 0, 0);

		// define los materiales de la sombra
		UnityEngine.Projector projectorShadow = (UnityEngine.Projector)gameObject.GetComponentInChildren(typeof(UnityEngine.Projector));

		// Models 0 and 1 use material 0 and model 2 uses material 1. With performance 1, AI cars
		// keep the shadow projector on, while the player car gets material 0 and the projector
		// off. With any other performance setting, the projector is off for every car.
		int indiceMaterial = 0;
		if (performance == 1)
		{
			if (transform.name != "buggyP")
			{
				// busca si es un modelo original o pintado
				if (modeloFisico == 0 || modeloFisico == 1)
					indiceMaterial = 0;
				else
					indiceMaterial = 1;

				projectorShadow.material = materiales[indiceMaterial];
			}
			else
			{
				projectorShadow.material = materiales[indiceMaterial];
				projectorShadow.active = false;
			}
		}
		else
		{
			projectorShadow.active = false;
			// busca si es un modelo original o pintado
			if (modeloFisico == 0 || modeloFisico == 1)
				indiceMaterial = 0;
			else
				indiceMaterial = 1;

			projectorShadow.material = materiales[indiceMaterial];
		}

		// detecta los paths existentes
		if (activeDirection == 0)
			Pista = Pistas[0];
		else
			Pista = Pistas[1]; // 0 CCW  1 CW

		// almacena la dirección que se usará luego en la pista para el start.
		if (Pista != null)
		{
			trackPosition = transform.position;
			// Vertices and triangle indices are cached for AutoDrive. trianglesPista holds three
			// vertex indices per triangle, so its length divided by 3 is the triangle count.
			UnityEngine.Mesh mesh = ((UnityEngine.MeshFilter)Pista.GetComponent(typeof(UnityEngine.MeshFilter))).mesh;
			verticesPista = mesh.vertices;
			trianglesPista = mesh.triangles;
		}

		// AutoDrive recognises the track by comparing collider names against this string.
		pistaActiva = Pista.name;

		// inicializa la distancia de vision
		visionDistancia = 8;
		giroRueda = 0.0f;

		diff = UnityEngine.Random.value * 20;
		contadorAtras = UnityEngine.Time.time + 4;

		// Compensacion de los niveles de dificultad
		if (UnityEngine.Application.loadedLevel == 4) // Sylvania
			factorPista = 0;
		else if (UnityEngine.Application.loadedLevel == 5) // Utopia
			factorPista = 2;
		else if (UnityEngine.Application.loadedLevel == 6) // Nova
			factorPista = 2;
		else
			factorPista = 0;
		// FIN Compensacion de los Niveles

		factorVision = modeloFisico * 2;

		// These become the front and rear suspension distances after the presets run.
		float regSus = 0;
		float rearForSus2 = 0;

		// Each preset sets mass, rev range, shift points, steering, springs and grip. For example,
		// model 0 shifts up above 16000 rpm and down below 10000 rpm, while model 1 uses 6200 and
		// 3000.
		if (modeloFisico == 0) // Original
		{
			cogY = -1.0f;
			mass = 500;
			drag = 0.1f;
			minRPM = 1700;
			maxRPM = 18000;
			modelTorque = 300;
			shiftDownRPM = 10000;
			shiftUpRPM = 16000;

			maxSteer = 15;
			springs = 10000;
			dampers = 10;
			wheelRadius = 0.3f;

			regSus = 0.1f;
			rearForSus2 = 0.1f;
			forwFrictionFW = 0.001f;
			sideFrictionFW = 0.001f;
			forwFrictionBW = 0.001f;
			sideFrictionBW = 0.001f;

			finalDriveRatio = 1;
			traccion = 1;
			clutch = 0;
			maxDragGrass = 0.6f; // Agarre 40% en Grass

			maxSpeed = 250;
		}

		if (modeloFisico == 1) // Road
		{
			cogY = -0.9f;
			mass = 1400;
			drag = 0.1f;
			minRPM = 1700;
			maxRPM = 7500;
			modelTorque = 600;
			shiftDownRPM = 3000;
			shiftUpRPM = 6200;

			maxSteer = 30;
			springs = 6000;
			dampers = 200;
			wheelRadius = 0.4f;

			regSus = 0.3f;
			rearForSus2 = 0.3f;
			forwFrictionFW = 0.001f;
			sideFrictionFW = 0.001f;
			forwFrictionBW = 0.001f;
			sideFrictionBW = 0.001f;

			finalDriveRatio = 1;
			traccion = 1;
			clutch = 0;
			maxDragGrass = 0.6f; // Agarre 40% en Grass

			maxSpeed = 250;
		}

		if (modeloFisico == 2) // Buggy
		{
			cogY = -1.1f;
			mass = 1400;
			drag = 0.1f;
			minRPM = 1700;
			maxRPM = 7500;
			modelTorque = 700;
			shiftDownRPM = 3500;
			shiftUpRPM = 6800;

			maxSteer = 30;
			springs = 6000;
			dampers = 400;
			wheelRadius = 0.4f;

			regSus = 0.3f;
			rearForSus2 = 0.3f;
			forwFrictionFW = 0.001f;
			sideFrictionFW = 0.001f;
			forwFrictionBW = 0.001f;
			sideFrictionBW = 0.001f;

			finalDriveRatio = 1;
			traccion = 1;
			clutch = 0;
			maxDragGrass = 0.6f; // Agarre 40% en Grass

			maxSpeed = 250;
		}

		if (transform.name == "buggyP")
		{
			modelTorque = (int)Mathf.Round(modelTorque);

			// The player car needs a "CollSound" object with an AudioSource; otherwise this
			// throws.
			collSound = UnityEngine.GameObject.Find("CollSound");
			collSound.audio.Stop();
		}

		// Integer Random.Range gives -20 to 11, so a Road car's 600 becomes anything from 580 to
		// 611. maxTorque copies the result near the end of Start.
		modelTorque = modelTorque + UnityEngine.Random.Range(-20, 12);
		rigidbody.mass = mass;
		rigidbody.drag = drag;
		rigidbody.angularDrag = 1;
		// Puts the centre of mass cogY below the origin and 0.2 units back. A lower value, such as
		// the Buggy's -1.1, sits lower still.
		rigidbody.centerOfMass = new UnityEngine.Vector3(0, cogY, -0.2f);
		rigidbody.interpolation = UnityEngine.RigidbodyInterpolation.Interpolate;

		// Initiate values
		wheels = new WheelData[4];

		// Create wheel data
		for (int index = 0; index < 4; index++)
			wheels[index] = new WheelData();

		// Assign WheelCollider and Transforms
		wheels[0].graphic = wheelFL;
		// Order matters: 0 FL, 1 FR, 2 BL, 3 BR. Only wheels 0 and 1 get a steer angle, and the
		// friction and traction code elsewhere relies on these indices.
		wheels[1].graphic = wheelFR;
		wheels[2].graphic = wheelBL;
		wheels[3].graphic = wheelBR;

		wheels[0].coll = collFL;
		wheels[1].coll = collFR;
		wheels[2].coll = collBL;
		wheels[3].coll = collBR;

		wheels[0].maxSteerAngle = maxSteer;
		wheels[1].maxSteerAngle = maxSteer;

		// tambien podemos cambiar los valores de la hebra aca
		foreach (WheelData wheel in wheels)
		{
			// These checks only log; execution continues.
			if (wheel.graphic == null)
				UnityEngine.Debug.Log("You need to assign all four wheels for the car script!");

			if (!wheel.graphic.transform.IsChildOf(transform))
				UnityEngine.Debug.Log("Wheels need to be children of the Object with the car script");

			// The rest rotation is saved so UpdateWheels can multiply the steering rotation onto
			// it each step.
			wheel.originalRotation = wheel.graphic.localRotation;

			// Modificacion
			UnityEngine.JointSpring js = wheel.coll.suspensionSpring;
			js.spring = springs;
			wheel.coll.suspensionSpring = js;
			UnityEngine.JointSpring js2 = wheel.coll.suspensionSpring;
			js2.damper = dampers;
			wheel.coll.suspensionSpring = js2;
		}

		// Modificacion individualizar amortiguadores y frenadas
		wheels[0].coll.suspensionDistance = regSus;
		wheels[1].coll.suspensionDistance = regSus;
		wheels[2].coll.suspensionDistance = rearForSus2;
		wheels[3].coll.suspensionDistance = rearForSus2;

		// WheelFrictionCurve is also a struct and needs the same copy, edit and assign-back
		// pattern. These near-zero stiffness values last only until UpdateWheels overwrites them
		// on asphalt.
		UnityEngine.WheelFrictionCurve ffc = wheels[0].coll.forwardFriction;
		ffc.stiffness = forwFrictionFW;
		wheels[0].coll.forwardFriction = ffc;
		UnityEngine.WheelFrictionCurve ffc2 = wheels[1].coll.forwardFriction;
		ffc2.stiffness = forwFrictionFW;
		wheels[1].coll.forwardFriction = ffc2;
		UnityEngine.WheelFrictionCurve ffc3 = wheels[2].coll.forwardFriction;
		ffc3.stiffness = forwFrictionBW;
		wheels[2].coll.forwardFriction = ffc3;
		UnityEngine.WheelFrictionCurve ffc4 = wheels[3].coll.forwardFriction;
		ffc4.stiffness = forwFrictionBW;
		wheels[3].coll.forwardFriction = ffc4;

		UnityEngine.WheelFrictionCurve sfc = wheels[0].coll.sidewaysFriction;
		sfc.stiffness = sideFrictionFW;
		wheels[0].coll.sidewaysFriction = sfc;
		UnityEngine.WheelFrictionCurve sfc2 = wheels[1].coll.sidewaysFriction;
		sfc2.stiffness = sideFrictionFW;
		wheels[1].coll.sidewaysFriction = sfc2;
		UnityEngine.WheelFrictionCurve sfc3 = wheels[2].coll.sidewaysFriction;
		sfc3.stiffness = sideFrictionBW;
		wheels[2].coll.sidewaysFriction = sfc3;
		UnityEngine.WheelFrictionCurve sfc4 = wheels[3].coll.sidewaysFriction;
		sfc4.stiffness = sideFrictionBW;
		wheels[3].coll.sidewaysFriction = sfc4;

		// Fin Modificacion
		foreach (WheelData wheel in wheels)
			wheel.coll.radius = wheelRadius;

		wheelY = wheels[0].graphic.localPosition.y;

		// Index 1 is the first forward gear.
		gear = 1;

		// Determinar la traccion para el calculo del engine
		if (traccion == 0)
		{
			t1 = 0;
			t2 = 1;
		}
		else
		{
			t1 = 2;
			t2 = 3;
		}

		// All effect sources are stopped first. Then, with performance 1, effect 0 restarts at
		// volume 0 and Update raises its volume later. Models 0 and 1 use engineSound[0], and
		// model 2 uses engineSound[1].
		int audioIndex = 0;
		while (audioIndex <= audioFx.Length - 1)
		{
			audioFx[audioIndex].audio.Stop();
			audioIndex = audioIndex + 1;
		}

		if (modeloFisico == 0 && performance == 1)
		{
			audio.clip = engineSound[0];
			audioFx[0].audio.volume = 0;
			audioFx[0].audio.Play();
		}

		if (modeloFisico == 1 && performance == 1)
		{
			audio.clip = engineSound[0];
			audioFx[0].audio.volume = 0;
			audioFx[0].audio.Play();
		}

		if (modeloFisico == 2 && performance == 1)
		{
			audio.clip = engineSound[1];
			audioFx[0].audio.volume = 0;
			audioFx[0].audio.Play();
		}

		// The engine loop plays for every performance setting; outside performance 1 it keeps the
		// clip set on the component.
		audio.loop = true;
		audio.rolloffFactor = 0.2f;
		audio.Play();

		// This may be null when the scene has no Skidmarks; UpdateWheels checks for that before
		// adding marks.
		skidmarks = (Skidmarks)UnityEngine.Object.FindObjectOfType(typeof(Skidmarks));

		maxTorque = modelTorque;

		// Rest poses of the feet and pedal bones. UpdateWheels adds the pedal angles on top of
		// them.
		LfootOriginalRotation = Lfoot.localRotation;
		RfootOriginalRotation = Rfoot.localRotation;
		thrustBoneOriginalRotation = thrustBone.localRotation;
		brakeBoneOriginalRotation = brakeBone.localRotation;

		// Only lastPos is set here; lastRot stays null, so LateUpdate cannot respawn until
		// AutoDrive has run once on the track.
		lastPos = transform.position;
		animacionManos = 0.5f;
	}


	public void UpdateWheels()
	{
		// Reset every step. It becomes true if any wheel touches a collider tagged "Asfalt", and
		// stays true for the later wheels in the loop.
		onGround = false;
		bool waterDetect = false;

		foreach (WheelData wheel in wheels)
		{
			// Converts rpm to degrees per step: 600 rpm with a 0.02 s step gives 600/60*360*0.02 =
			// 72 degrees. Repeat then wraps the total into 0–360.
			wheel.rotation = wheel.rotation + wheel.coll.rpm / 60 * 360 * UnityEngine.Time.fixedDeltaTime;
			wheel.rotation = Mathf.Repeat(wheel.rotation, 360);
			// Acumula rotaciones
			giroRueda = giroRueda + (-wheel.coll.rpm / 8000);
			// Sets the front wheel graphics to twice the collider steer angle, repeated once per
			// loop pass. At |steer| of 0.9 or more they keep their last angle.
			if (Mathf.Abs(steer) < 0.9f)
			{
				wheels[0].graphic.localRotation = UnityEngine.Quaternion.Euler(0, wheels[0].coll.steerAngle * 2, 0) * (UnityEngine.Quaternion)wheels[0].originalRotation;
				wheels[1].graphic.localRotation = UnityEngine.Quaternion.Euler(0, wheels[1].coll.steerAngle * 2, 0) * (UnityEngine.Quaternion)wheels[1].originalRotation;
			}

			// The AI brake drives the left foot with a much larger factor (250 against 30), so it
			// shows even for small automatic brake values.
			if (transform.name == "buggyP")
			{
				if (queryUserInput == true)
					Lfoot.localRotation = UnityEngine.Quaternion.Euler(0, 0, brake * 30) * LfootOriginalRotation;
				else
					Lfoot.localRotation = UnityEngine.Quaternion.Euler(0, 0, brake * 250) * LfootOriginalRotation;

				Rfoot.localRotation = UnityEngine.Quaternion.Euler(0, 0, motorCar * 20) * RfootOriginalRotation;

				thrustBone.localRotation = UnityEngine.Quaternion.Euler(0, 0, -motorCar * 20) * thrustBoneOriginalRotation;

				brakeBone.localRotation = UnityEngine.Quaternion.Euler(0, 0, -brake * 200) * brakeBoneOriginalRotation;
			}

			wheel.graphic.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(giroRueda, 0));

			UnityEngine.WheelHit hit;

			bool groundHit = wheel.coll.GetGroundHit(out hit);
			if (groundHit)
			{
				// ground detection
				if (hit.collider.tag == "Asfalt")
					onGround = true;
				// water detection
				UnityEngine.RaycastHit[] ray = UnityEngine.Physics.RaycastAll(wheel.graphic.position, new UnityEngine.Vector3(0, -1, 0), 50);
				// Body speed times 3. It serves as the speed figure for the friction formulas, the
				// top-speed checks and the shift thresholds.
				velocidad = rigidbody.velocity.magnitude * 3;
				// The first hit named "water" sets waterDetect and stops the scan. If a wheel's
				// ray hits nothing, the value left by the previous wheel carries over.
				if (ray.Length > 0)
				{
					for (int i = 0; i < ray.Length; i++)
					{
						if (ray[i].transform.name == "water")
						{
							waterDetect = true;
							break;
						}
						waterDetect = false;
					}
				}
				if (velocidad > 0 && onGround)
				{
					if (!waterDetect)
					{
						slip = hit.sidewaysSlip;
						float skid = hit.forwardSlip;
						// Example: 250 rpm gives 250/5000+0.002 = 0.052, within the 0.002–0.08
						// clamp. During the race brake/10 is added on top; before the start,
						// stiffness 100 holds the car in place.
						float forwardLive = wheel.coll.rpm / 5000 + 0.002f;
						forwardLive = Mathf.Clamp(forwardLive, 0.002f, 0.08f);
						if (object.Equals(startRace, true))
						{
							UnityEngine.WheelFrictionCurve forw = wheel.coll.forwardFriction;
							forw.stiffness = forwardLive + (brake / 10);
							wheel.coll.forwardFriction = forw;
						}
						else
						{
							UnityEngine.WheelFrictionCurve forwLive = wheel.coll.forwardFriction;
							forwLive.stiffness = 100;
							wheel.coll.forwardFriction = forwLive;
						}

						if (onGround)
						{
							// Example: wheelRPM 1000 and slip 5 give 1000/500*5/10 = 1.0, which is
							// full tyre-squeal volume. Slip of 2 or less silences it.
							if (Mathf.Abs(slip) > 2)
								volumenFX0 = (wheelRPM / 500 * Mathf.Abs(slip) / 10);
							else
								volumenFX0 = 0;
							volumenFX0 = Mathf.Clamp(volumenFX0, 0, 1);
						}

						// Sonido de esfuerzo del motor
						if (wheels[2].coll.isGrounded && wheels[3].coll.isGrounded)
							audioFx[0].audio.pitch = wheelRPM / 4000 * UnityEngine.Time.timeScale;

						// Agarre adherencia
						if (object.Equals(startRace, true))
						{
							// Sideways grip is (model + 1.5 - |steer|)/(sqrt(speed) + 1). For
							// model 1 at velocidad 49 with no steer that is 2.5/8 = 0.3125. The
							// rear wheels use 1.7, or 1.3 once |slip| reaches 17, and all four are
							// written whichever wheel the loop is on.
							UnityEngine.WheelFrictionCurve sideFriction = wheels[0].coll.sidewaysFriction;
							sideFriction.stiffness = (modeloFisico + 1.5f - Mathf.Abs(steer)) / (Mathf.Sqrt(velocidad) + 1);
							wheels[0].coll.sidewaysFriction = sideFriction;
							UnityEngine.WheelFrictionCurve sideFriction2 = wheels[1].coll.sidewaysFriction;
							sideFriction2.stiffness = (modeloFisico + 1.5f - Mathf.Abs(steer)) / (Mathf.Sqrt(velocidad) + 1);
							wheels[1].coll.sidewaysFriction = sideFriction2;
							if (Mathf.Abs(slip) < 17)
							{
								UnityEngine.WheelFrictionCurve sideFriction3 = wheels[2].coll.sidewaysFriction;
								sideFriction3.stiffness = (modeloFisico + 1.7f - Mathf.Abs(steer)) / (Mathf.Sqrt(velocidad) + 1);
								wheels[2].coll.sidewaysFriction = sideFriction3;
								UnityEngine.WheelFrictionCurve sideFriction4 = wheels[3].coll.sidewaysFriction;
								sideFriction4.stiffness = (modeloFisico + 1.7f - Mathf.Abs(steer)) / (Mathf.Sqrt(velocidad) + 1);
								wheels[3].coll.sidewaysFriction = sideFriction4;
							}
							else
							{
								UnityEngine.WheelFrictionCurve sideFriction5 = wheels[2].coll.sidewaysFriction;
								sideFriction5.stiffness = (modeloFisico + 1.3f - Mathf.Abs(steer)) / (Mathf.Sqrt(velocidad) + 1);
								wheels[2].coll.sidewaysFriction = sideFriction5;
								UnityEngine.WheelFrictionCurve sideFriction6 = wheels[3].coll.sidewaysFriction;
								sideFriction6.stiffness = (modeloFisico + 1.3f - Mathf.Abs(steer)) / (Mathf.Sqrt(velocidad) + 1);
								wheels[3].coll.sidewaysFriction = sideFriction6;
							}
						}
						else
						{
							UnityEngine.WheelFrictionCurve sideFriction7 = wheel.coll.sidewaysFriction;
							sideFriction7.stiffness = 100;
							wheel.coll.sidewaysFriction = sideFriction7;
						}


						// define la particula que simula el lodo hacia atras, despues de cierto slip y cierta velocidad
						if (Mathf.Abs(slip) > 8 || Mathf.Abs(skid) > 14)
						{
							groundDustEffect.position = hit.point;
							groundDustEffect.particleEmitter.worldVelocity = rigidbody.velocity * .6f;
							groundDustEffect.particleEmitter.minSize = 1;
							groundDustEffect.particleEmitter.maxSize = 2;
							float particleDust = (wheelRPM / 12000 * slip) + Mathf.Abs(skid) / 6;
							particleDust = Mathf.Clamp(particleDust, 0, 4);
							groundDustEffect.particleEmitter.minEmission = Mathf.Abs(particleDust);
							groundDustEffect.particleEmitter.maxEmission = Mathf.Abs(particleDust);
							groundDustEffect.particleEmitter.Emit();
						}

						// define la marca de goma producto del forzar la llanta por derrape
						if (Mathf.Abs(slip) > 15 && skidmarks != null)
							wheel.lastSkidMark = skidmarks.AddSkidMark(hit.point, hit.normal, (Mathf.Abs(slip) - 15), wheel.lastSkidMark);
						else
							wheel.lastSkidMark = -1;
					}
					// if water detect
					else
					{
						// Water cuts grip sharply: sideways stiffness is 2/(velocidad+1), so
						// velocidad 19 gives 0.1, and forward stiffness stays near 0.001.
						UnityEngine.WheelFrictionCurve sideFriction8 = wheel.coll.sidewaysFriction;
						sideFriction8.stiffness = 2 / (velocidad + 1);
						wheel.coll.sidewaysFriction = sideFriction8;
						UnityEngine.WheelFrictionCurve forw0 = wheel.coll.forwardFriction;
						forw0.stiffness = wheel.coll.rpm / 550000 + 0.001f;
						wheel.coll.forwardFriction = forw0;
					}
				}
			}
		}

		// Points each drive-shaft graphic at its reference transform so it follows the wheel.
		palierFL.LookAt(palierRefFL);
		palierFR.LookAt(palierRefFR);
	}

	public float CalcEngine()
	{
		// Get current engine speed
		wheelRPM = (wheels[t1].coll.rpm + wheels[t2].coll.rpm) * 1.1f; // * 1.1 ajuste de gama para subir por puente

		// define la velocidad en cada marcha, mediante un multiplicador, en este caso solo la primera y segunda, que son distintas en velocidad maxima
		// se usa en la transmision automatica
		// corresponde a la cantidad maxima de r.p.m. que es limitada mediante motorCar tomada desde el input.axis.vertical de las flechas
		// EL ENGINERPM sale de la velocidad angular de las ruedas wheelRPM y el valor de la marcha

		float diff = 0; // no se está ocupando
		return diff;
	}

	public void AutomaticTransmission()
	{
		bool shift = false;

		if (wheels[t1].coll.isGrounded && wheels[t2].coll.isGrounded)
		{
			// Inside FixedUpdate, deltaTime equals the fixed step. Example: wheelRPM 1500 in gear
			// 1 (2.2) with a 0.02 s step gives 1500*2.2*0.02*100 = 6600, above the Road car's 6200
			// upshift point.
			engineRPM = (int)(wheelRPM * gearRatios[gear] * finalDriveRatio * UnityEngine.Time.deltaTime * 100);
			if (engineRPM > shiftUpRPM && gear < gearRatios.Length - 1)
			{
				// Speed must also pass maxSpeed/(ratio*3): about 37.9 in gear 1 and about 59.5 in
				// gear 2, so rpm alone cannot force an early upshift.
				if (velocidad > maxSpeed / (gearRatios[gear] * 3))
				{
					shift = true;

					// Schedules the upshift 0.6 s ahead. Meanwhile changing is false, and both
					// throttle paths bleed off power.
					if (changing && shift)
					{
						changeGearTime = UnityEngine.Time.time + 0.6f;
						changing = false;
					}
				}
			}

			// When the delay expires, the gear rises by one even if rpm has dropped since.
			if (!changing && UnityEngine.Time.time > changeGearTime)
			{
				gear = gear + 1;
				shift = false;
				changing = true;
			}

			// Drops one gear per step while rpm is below shiftDownRPM, but never below gear 1, so
			// reverse is never selected here.
			if (engineRPM < shiftDownRPM && gear > 1 && !shift)
				gear = gear - 1;
		}
		else
		{
			// With a driven wheel off the ground, rpm climbs with throttle instead: at full
			// throttle in gear 1 it adds 2.2*0.02*800 = 35.2 per step.
			engineRPM = (int)(engineRPM + motorCar * gearRatios[gear] * finalDriveRatio * UnityEngine.Time.deltaTime * 800);
		}

		if (engineRPM > maxRPM)
			engineRPM = maxRPM;

		if (engineRPM < minRPM)
		{
			// supone que desde el neutro sigue acelerando
			engineRPM = minRPM;
		}

		// ADICION TRANSMISION
		engineSmoke.particleEmitter.localVelocity = new UnityEngine.Vector3(0, engineRPM / 7000f, 0);
		engineSmoke.particleEmitter.minEmission = Mathf.Abs(engineRPM / 5000f);
		engineSmoke.particleEmitter.maxEmission = Mathf.Abs(engineRPM / 5000f);
		engineSmoke.particleEmitter.Emit();
	}

	public void HandlePhysics()
	{
		// Pass the current power output to the wheels
		float HandShotClutch = 0;
		if (queryUserInput)
		{
			// Above 30 m/s the player's steer angle is divided by speed/30, so at 60 m/s it is
			// halved. Both sign branches compute the same values.
			if (rigidbody.velocity.magnitude > 30) // aqui se ajusta la fuerza del volante
			{
				if (steer > 0)
				{
					wheels[0].coll.steerAngle = maxSteer * steer * 1 / (rigidbody.velocity.magnitude / 30);
					wheels[1].coll.steerAngle = maxSteer * steer / (rigidbody.velocity.magnitude / 30);
				}
				else
				{
					wheels[0].coll.steerAngle = maxSteer * steer / (rigidbody.velocity.magnitude / 30);
					wheels[1].coll.steerAngle = maxSteer * steer * 1 / (rigidbody.velocity.magnitude / 30);
				}
			}
			else
			{
				if (steer > 0)
				{
					wheels[0].coll.steerAngle = maxSteer * steer * 1;
					wheels[1].coll.steerAngle = maxSteer * steer;
				}
				else
				{
					wheels[0].coll.steerAngle = maxSteer * steer;
					wheels[1].coll.steerAngle = maxSteer * steer * 1;
				}
			}
		}
		else
		{
			if (steer > 0)
			{
				wheels[0].coll.steerAngle = maxSteer * steer * 1;
				wheels[1].coll.steerAngle = maxSteer * steer;
			}
			else
			{
				wheels[0].coll.steerAngle = maxSteer * steer;
				wheels[1].coll.steerAngle = maxSteer * steer * 1;
			}
		}

		// Power
		if (object.Equals(startRace, true))
		{
			// Torque is written only when throttle exceeds 0.1 and both driven wheels are
			// grounded. Airborne with throttle, the wheels keep their last torque.
			if (motorCar > 0.1f)
			{
				if (wheels[t1].coll.isGrounded)
				{
					if (wheels[t2].coll.isGrounded)
					{
						// Example: 600 max torque at full throttle in gear 1 gives 600*1*2.2 =
						// 1320 on each driven wheel.
						wheels[t1].coll.motorTorque = maxTorque * motorCar * gearRatios[gear];
						wheels[t2].coll.motorTorque = maxTorque * motorCar * gearRatios[gear];
					}
				}
			}
			else
			{
				wheels[t1].coll.motorTorque = 0;
				wheels[t2].coll.motorTorque = 0;
			}

			// Brake / HandBrake force
			if (brake > 0.01f)
			{
				if (queryUserInput)
					HandShotClutch = 300;
				else
					HandShotClutch = 300;
			}
			else
			{
				HandShotClutch = 0;
			}

			if (gear > 0)
			{
				wheels[0].coll.brakeTorque = HandShotClutch + handBrakeForce;
				wheels[1].coll.brakeTorque = HandShotClutch + handBrakeForce;
				wheels[2].coll.brakeTorque = HandShotClutch + handBrakeForce;
				wheels[3].coll.brakeTorque = HandShotClutch + handBrakeForce;
			}
			else
			{
				brake = 0;
			}
		}
		else
		{
			// Before the start, 10000 brake torque on every wheel keeps the cars on the grid.
			wheels[0].coll.brakeTorque = 10000;
			wheels[1].coll.brakeTorque = 10000;
			wheels[2].coll.brakeTorque = 10000;
			wheels[3].coll.brakeTorque = 10000;
		}
	}

	public void Update()
	{
		// Manejo transmision
		// GEAR = marcha hacia atras
		if (gameMode == 1)
		{
			autoPilot = UnityEngine.Input.GetKeyUp("i");
			if (autoPilot)
			{
				if (switchPilot == 0)
					switchPilot = 1;
				else
					switchPilot = 0;
			}
			if (transform.name == "buggyP")
			{
				// Handing control back to the player happens only while finishRaceAll equals
				// false, so a finished car stays on autopilot.
				if (switchPilot == 0)
				{
					queryUserInput = false;
				}
				else
				{
					if (object.Equals(finishRaceAll, false))
						queryUserInput = true;
				}
			}

			// P always mutes, while M toggles.
			if (UnityEngine.Input.GetKeyDown("p"))
				soundMute = -1;
		}

		if (UnityEngine.Input.GetKeyDown("m"))
			soundMute = soundMute * -1;


		trackPosition = transform.position; // lo uso como sistema de control, pero que idea mas ridicula


		// steer + 0.5 maps steer -1..1 onto -0.5..1.5. The value eases 20% of the way there each
		// frame and is clamped to 0.1–0.9 for the steering-wheel animation; steer 0.4 targets 0.9.
		animacionManos = Mathf.Lerp(animacionManos, steer + 0.5f, 0.2f);
		animacionManos = Mathf.Clamp(animacionManos, 0.1f, 0.9f);
		animation["volante"].normalizedTime = animacionManos;

		if (object.Equals(startRace, true))
		{
			// Example: 7500 rpm at normal time scale gives 0.5 + 0.375 = 0.875; 18000 rpm gives
			// 1.4. The result is then clamped to 0.5–2.
			float pitchAudio = 0.5f + (0.00005f * engineRPM) * UnityEngine.Time.timeScale;
			pitchAudio = Mathf.Clamp(pitchAudio, 0.5f, 2);
			audio.pitch = pitchAudio;
		}

		if (soundMute == -1)
		{
			audio.volume = 0;
			audioFx[0].audio.volume = 0;
		}
		else
		{
			// Engine volume is half the pitch, so it rises with rpm up to the clamp at 1.
			audio.volume = audio.pitch / 2;
			audio.volume = Mathf.Clamp01(audio.volume);
			audioFx[0].audio.volume = volumenFX0;
		}
	}

	public void FixedUpdate()
	{
		if (object.Equals(startRace, true))
		{
			if (queryUserInput == true)
			{
				// Reset values cada vez que se ejecuta (por seguridad)
				brake = Mathf.Clamp01(UnityEngine.Input.GetAxis("HandBrake"));
				steer = UnityEngine.Input.GetAxis("Horizontal");

				if (velocidad < maxSpeed)
				{
					if (changing == false)
						motorCar -= UnityEngine.Time.deltaTime;
					else
						motorCar = Mathf.Clamp01(UnityEngine.Input.GetAxis("Vertical"));
				}
				else
				{
					motorCar = motorCar - 0.1f;
				}

				if (outOfTrack == false)
					rigidbody.drag = 0.1f;
				else
					rigidbody.drag = 0.1f;
			}

			// Without asphalt contact, an extra downward force of 3000 is applied and throttle is
			// cut.
			if (!onGround)
			{
				rigidbody.angularDrag = 0;
				rigidbody.AddForce(-new UnityEngine.Vector3(0, 1, 0) * 3000);
				motorCar = 0;
			}
			else
			{
				rigidbody.angularDrag = 0;
			}

			// Calcula las rpm
			CalcEngine();

			// AutomaticTransmission se activa la definicion de la pista
			AutomaticTransmission();
		}
		else
		{
			// Before the start the car is braked and its rigidbody put to sleep, so it cannot
			// drift.
			brake = 1;
			rigidbody.Sleep();
		}

		if (object.Equals(finishRaceAll, true))
		{
			queryUserInput = false;
			maxTorque = 150;
		}

		// AutoDrive runs after HandlePhysics, so the steer, brake and throttle it sets take effect
		// on the next physics step.
		UpdateWheels();
		HandlePhysics();

		if (object.Equals(startRace, true))
			AutoDrive();
	}

	public void LateUpdate()
	{
		// si el auto se encuentra fuera de pista o se da vuelta y no queda spawneado

		if (lastPos != null && lastRot != null)
		{
			// el auto detecta que está sobre el plano de la pista y no le presta atencion al flipeo
			if (outOfTrack || rigidbody.velocity.sqrMagnitude < 0.02f)
			{
				// Arms the countdown once. The player waits 3 s with 5 s of phantom time; an AI
				// car waits 1 s with 3 s.
				if (outOftrackTrigger == 0)
				{
					phantomMode = true;
					// apaga el auto y espera 3 segundos
					motorCar = 0;
					if (queryUserInput)
					{
						outOftrackTime = UnityEngine.Time.time + 3;
						// establece el flag de phantom mode, para no detectar el wheel collider - triangulo
						phantomTime = UnityEngine.Time.time + 5;
					}
					else
					{
						outOftrackTime = UnityEngine.Time.time + 1;
						// establece el flag de phantom mode, para no detectar el wheel collider - triangulo
						phantomTime = UnityEngine.Time.time + 3;
					}
					outOftrackTrigger = 1;
				}

				// FromToRotation turns the car's back direction onto lastRot, so after the respawn
				// the car's forward points opposite lastRot, two units above the track centre.
				if (Time.time > outOftrackTime && outOftrackTrigger == 1)
				{
					rigidbody.velocity = new UnityEngine.Vector3(0, 0, 0);
					transform.position = (UnityEngine.Vector3)lastPos;
					transform.rotation = UnityEngine.Quaternion.FromToRotation(-UnityEngine.Vector3.forward, (UnityEngine.Vector3)lastRot);
					outOftrackTrigger = 0;
				}

				// R respawns the player's car immediately whenever the off-track or stopped
				// condition holds.
				if (Input.GetKey("r") && queryUserInput)
				{
					phantomTime = Time.time + 2;
					rigidbody.velocity = new UnityEngine.Vector3(0, 0, 0);
					transform.position = (UnityEngine.Vector3)lastPos;
					transform.rotation = UnityEngine.Quaternion.FromToRotation(-UnityEngine.Vector3.forward, (UnityEngine.Vector3)lastRot);
					outOftrackTrigger = 0;
				}
			}
			else
			{
				// Returning to the track disarms the countdown, so the next incident starts a
				// fresh wait.
				outOftrackTrigger = 0;
			}
			if (Time.time > phantomTime && phantomMode)
				phantomMode = false;
		}
	}

	// indices negativos cuentan desde el final de la malla de la pista
	private UnityEngine.Vector3 VerticePista(int triangle, int corner)
	{
		// Each triangle owns three consecutive entries in trianglesPista. A negative index is
		// wrapped once by adding the array length, so triangle -2, corner 1 gives -5 + Length, and
		// values below -Length are not handled.
		int index = triangle * 3 + corner;
		if (index < 0)
			index = index + trianglesPista.Length;
		return verticesPista[trianglesPista[index]];
	}

	public void AutoDrive()
	{
		// Visualiza hacia adelante basandose en la velocidad
		// control para compensar la distancia de vision
		visionDistancia = (int)(Mathf.Round(rigidbody.velocity.magnitude) * 2);
		visionDistancia2 = (int)(Mathf.Round(rigidbody.velocity.magnitude) * 6);
		visionDistancia = Mathf.Clamp(visionDistancia, 4, 20);
		visionDistancia2 = Mathf.Clamp(visionDistancia2, 4, 46);

		UnityEngine.Vector3 wheelDownRay = -transform.up;
		// The ray is cast along the car's own down axis, so on a tilted car it leaves the
		// vertical.
		UnityEngine.RaycastHit[] ray = UnityEngine.Physics.RaycastAll(rigidbody.position, wheelDownRay, 50);
		outOfTrack = true;

		if (ray.Length > 0)
		{
			for (int i = 0; i < ray.Length; i++)
			{
				// Only the first hit on the active track is used. triangleIndex is meaningful only
				// for a MeshCollider hit.
				if (ray[i].collider.name == pistaActiva)
				{
					alturaPista = ray[i].point;
					outOfTrack = false;
					triangulo = ray[i].triangleIndex;
					int trianguloLejano = ray[i].triangleIndex;
					Raceposition = triangulo;

					// verifica errores de lectura en los triangulos
					if (triangulo + visionDistancia >= trianglesPista.Length / 3 - 1)
						triangulo = Raceposition - trianglesPista.Length / 3;

					if (trianguloLejano + visionDistancia2 >= trianglesPista.Length / 3 - 1)
						trianguloLejano = trianguloLejano - trianglesPista.Length / 3;

					// extrae punto de detección dentro de la pista
					P0 = VerticePista(triangulo + visionDistancia, 0);
					P1 = VerticePista(triangulo + visionDistancia, 1);
					P2 = VerticePista(triangulo + visionDistancia, 2);

					// triangulo referencial de seteo de carga de puntaje
					f0 = VerticePista(trianguloLejano + visionDistancia2, 0);
					f1 = VerticePista(trianguloLejano + visionDistancia2, 1);
					f2 = VerticePista(trianguloLejano + visionDistancia2, 2);

					// establece el centro del puente
					P01 = VerticePista(triangulo + 2, 0);
					P11 = VerticePista(triangulo + 2, 1);
					P21 = VerticePista(triangulo + 2, 2);

					hitTransform = ray[i].collider.transform;

					// The cached vertices are in the track's local space; TransformPoint brings
					// them into world space for comparison with the car.
					P0 = hitTransform.TransformPoint(P0);
					P1 = hitTransform.TransformPoint(P1);
					P2 = hitTransform.TransformPoint(P2);

					f0 = hitTransform.TransformPoint(f0);
					f1 = hitTransform.TransformPoint(f1);
					f2 = hitTransform.TransformPoint(f2);

					P01 = hitTransform.TransformPoint(P01);
					P11 = hitTransform.TransformPoint(P11);
					P21 = hitTransform.TransformPoint(P21);

					break;
				}
				else
				{
					outOfTrack = true;
				}
			}
		}

		if (outOfTrack == false)
		{
			if (velocidad < maxSpeed)
			{
				if (queryUserInput == false)
				{
					// On autopilot, throttle eases off during a pending upshift while accelerating
					// or braking; otherwise it ramps up by 10 per second, capped at 1, on asphalt.
					if (changing == false)
					{
						if (motorCar > 0 || brake > 0.01f)
							motorCar -= UnityEngine.Time.deltaTime;
					}
					else
					{
						if (onGround)
						{
							motorCar = motorCar + UnityEngine.Time.deltaTime * 10;
							motorCar = Mathf.Clamp01(motorCar);
						}
					}
				}
			}
			else
			{
				motorCar = motorCar - 0.1f;
			}

			// Calculo variacion de los angulos de la pista
			// direccion2 como angulo lo deja completamente picado
			// dependiendo de las cifras puede ser facil de desviar
			UnityEngine.Vector3 direccionL;
			UnityEngine.Vector3 direccionR;
			UnityEngine.Vector3 P;
			float angulo;
			float angulof;
			float anguloC;
			// Even and odd triangle indices use different vertex pairs for the direction vectors
			// and for the edge midpoint that becomes the respawn point. Even uses the vertex
			// height and odd uses the hit height, both plus 2.
			if (triangulo % 2 == 0)
			{
				direccion2 = P1 - P2;

				// direccionL y direccionR como Array de angulaciones a diferentes distancias
				direccionL = f1 - f2;
				direccionR = P11 - P21;

				P = P01 + (P11 - P01) / 2;

				lastPos = new UnityEngine.Vector3(P.x, P.y + 2, P.z);

				angulo = UnityEngine.Vector3.Angle(direccion2, transform.forward);
				angulof = UnityEngine.Vector3.Angle(direccionL, transform.forward);
				anguloC = UnityEngine.Vector3.Angle(direccionR, transform.forward);

				angulo3 = angulo;
				angulof3 = angulof;
				anguloC3 = anguloC;
				lastRot = direccionR;

				UnityEngine.Debug.DrawLine(P11, P21, UnityEngine.Color.red);
			}
			else
			{
				direccion2 = P0 - P2;
				// direccionL y direccionR como Array de angulaciones a diferentes distancias
				direccionL = f0 - f2;
				direccionR = P01 - P21;

				P = P11 + (P01 - P11) / 2;

				lastPos = new UnityEngine.Vector3(P.x, alturaPista.y + 2, P.z);

				angulo = UnityEngine.Vector3.Angle(direccion2, transform.forward);
				angulof = UnityEngine.Vector3.Angle(direccionL, transform.forward);
				anguloC = UnityEngine.Vector3.Angle(direccionR, transform.forward);

				angulo3 = angulo;
				angulof3 = angulof;
				anguloC3 = anguloC;
				lastRot = direccionR;

				UnityEngine.Debug.DrawLine(P01, P21, UnityEngine.Color.red);
			}
			// Mejora de la discretizacion de los angulos de giro
			angulo3 = 180 - angulo3;
			angulof3 = 180 - angulof3;
			anguloC3 = 180 - anguloC3;

			// The sign of each cross product's y component tells which side the track bends toward
			// relative to the car.
			UnityEngine.Vector3 giroCCW = UnityEngine.Vector3.Cross(direccion2, transform.forward);
			UnityEngine.Vector3 giroCCWL = UnityEngine.Vector3.Cross(direccionL, transform.forward);
			UnityEngine.Vector3 giroCCWC = UnityEngine.Vector3.Cross(direccionR, transform.forward);

			leftDistance = rigidbody.position - P11;
			rightDistance = rigidbody.position - P01;

			// Steering and braking from the track run only on autopilot; the player's steer is
			// left alone.
			if (giroCCW.y != 0 && queryUserInput == false)
			{
				relativePos = leftDistance.magnitude - rightDistance.magnitude;

				if (giroCCW.y != 0 && giroCCWL.y != 0 && giroCCWC.y != 0)
				{
					float signo = giroCCW.y / Mathf.Abs(giroCCW.y);
					angulo3 = angulo3 * signo / 90;

					float signoL = giroCCWL.y / Mathf.Abs(giroCCWL.y);
					angulof3 = angulof3 * signoL / 90;

					float signoC = giroCCWC.y / Mathf.Abs(giroCCWC.y);
					anguloC3 = anguloC3 * signoC / 90;

					// Example: near angle 10 degrees gives 10/90 ≈ 0.111; with relativePos 7,
					// steer = 0.333 - 0.1 = 0.233. Lerp with t = 1 simply returns the target.
					float leftSide = angulo3 * 3 - (relativePos / 70);

					if (!queryUserInput)
						steer = Mathf.Lerp(steer, leftSide, 1.0f);
					// When the far heading differs from the near one by more than 0.1, the car
					// brakes by |far|/20: 0.5 gives 0.025.
					if (Mathf.Abs(angulof3 - angulo3) > 0.1f)
					{
						brake = Mathf.Abs(angulof3) / 20;
						brake = Mathf.Clamp01(brake);
					}
					else
					{
						brake = 0;
					}
				}
			}

			// buscamos la posición de los racers respecto del player
			foreach (UnityEngine.GameObject opRacer in opRacers)
			{
				// Every opponent must carry this same component, or the cast fails.
				opRacerPos = ((CarAI_V3_K)opRacer.GetComponent("CarAI_V3_K")).Raceposition;

				opRacerRelPos = ((CarAI_V3_K)opRacer.GetComponent("CarAI_V3_K")).relativePos;

				// For each AI opponent 1 to 11 triangles ahead, this car steers by the opponent's
				// relativePos and brakes more the closer it is. With a gap of 2 and relativePos 4,
				// steer gains 0.1 and brake 0.0125, and throttle drops by 0.1.
				if ((opRacerPos - Raceposition > 0) && (opRacerPos - Raceposition < 12) && !queryUserInput)
				{
					// tenia 0.05, pero se quedaba devido. Los que estaba mas atrás tenian mas velocidad y corrian no mas pero m-as alla
					steer = steer + opRacerRelPos * 0.05f / (opRacerPos - Raceposition);
					brake = brake + 0.025f / (opRacerPos - Raceposition);
					motorCar = motorCar - 0.1f;

					// A contact reported since the last step adds 0.2 brake and extra drag once,
					// then the flag is cleared.
					if (tocado)
					{
						brake = brake + 0.2f;
						rigidbody.drag = 0.2f;
						rigidbody.angularDrag = 0.3f;
						tocado = false;
					}
					else
					{
						rigidbody.drag = 0.1f;
						rigidbody.angularDrag = 0;
					}
				}
			}

			// Only steer is clamped here; brake can exceed 1 after the additions above.
			steer = Mathf.Clamp(steer, -1f, 1f);
		}
	}

	public void OnCollisionStay(UnityEngine.Collision collision)
	{
		// Only contacts with bodies that have a rigidbody, such as other cars, mark a hit; static
		// scenery does not.
		if (collision.rigidbody)
			tocado = true;
	}

	public void OnCollisionEnter(UnityEngine.Collision collision)
	{
	}

	public void OnCollisionExit()
	{
		// Leaving any contact restores the base drag that AutoDrive may have raised.
		rigidbody.drag = 0.1f;
	}

	public void OnGUI()
	{
		UnityEngine.GUI.skin = Skin;

		timeLeft -= UnityEngine.Time.deltaTime;
		if (timeLeft < 0)
		{
			// flipFlop changes sign each time the timer runs out, and the label shows only during
			// the +1 phases.
			flipFlop = flipFlop * -1;
			timeLeft = changeInterval;
		}

		if (transform.name == "buggyP")
		{
			// Only the player's car shows the banner. The "label4" style must exist in the
			// assigned skin.
			if (outOfTrack == true && flipFlop == 1)
				UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 200, 40, 400, 100), "Out of the Trak", "label4");
		}
	}

	public void Main()
	{
	}
}
