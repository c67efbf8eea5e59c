// The start: plays the engine's part for one race. Build lays out what a race level holds, as the
// scripts find it; Frame does the physics engine's part (each car moves along the track's centre
// line at its own steady pace, and crosses the start line and the halfway gate) and plays a frame.
using System;
using System.Collections.Generic;
using System.Text;
using Boo.Lang.Runtime;
using UnityEngine;

public class RaceLevel
{
	public const float Radius = 60, HalfWidth = 6;
	public const int Segments = 96;

	public GameObject pasaVariables, hud, track;
	public GameObject[] cars;
	public ControlTiempo control;
	public float[] pace = { 20, 18.5f, 18 };
	public float[] travelled = { -15, -9, -3 };
	public Collider startLine, halfwayGate;

	/// <summary>A race level as the menus leave it for an Instant Race: mode 1, track 0, car 0, direction 0.
	/// Until the first Frame, a test may change the choices on PasaVariables and the saved progress.</summary>
	public static RaceLevel Build()
	{
		RaceLevel level = new RaceLevel();
		Engine.Reset();
		Application.levelCount = 8;
		Application.loadedLevel = 4;

		level.pasaVariables = new GameObject("PasaVariables");
		level.pasaVariables.AddComponent<PasaSeleccionCar>().pasaMode = 1;
		level.pasaVariables.AddComponent<InitPrefs>();
		level.pasaVariables.AddComponent<DontDestroy>();
		new GameObject("Test").AddComponent<GraphicTest>();
		// These come from the menus, where their first frame has run.
		Engine.Step(0.02f);

		new GameObject("Luz Solar").AddComponent<Light>();
		new GameObject("MainShadow");
		new GameObject("CollSound").AddComponent<AudioSource>();

		level.track = new GameObject("recorrido");
		level.track.tag = "Asfalt";
		Mesh mesh = TrackMesh();
		level.track.AddComponent<MeshFilter>().mesh = mesh;
		level.track.AddComponent<MeshCollider>().sharedMesh = mesh;
		level.startLine = Trigger("StartLine", "Start");
		level.halfwayGate = Trigger("Gate3", "puerta3");

		GameObject[] pistas = { level.track, level.track };
		level.cars = new GameObject[] { Car("buggyP", pistas), Car("racer1", pistas), Car("racer2", pistas) };

		level.hud = new GameObject("GameHUD");
		ControlTiempo control = level.control = level.hud.AddComponent<ControlTiempo>();
		control.racers = level.cars;
		control.contador = level.cars[0];
		control.greyScreen = Part(level.hud, "GreyScreen", Vector3.zero);
		control.initPos = new GameObject("StartPosition").transform;
		control.sfSport = new Font { name = "sfSport" };
		control.BugFont2 = new Font { name = "BugFont2" };
		control.timeRotulo = Text(level.hud, "timeRotulo");
		control.lapTime = Text(level.hud, "lapTime");
		control.mensajeRotulo = Text(level.hud, "mensajeRotulo");
		control.lapCounter = Text(level.hud, "lapCounter");
		control.Raceposition = Text(level.hud, "Raceposition");
		control.BestLapTime = Text(level.hud, "BestLapTime");

		GameObject chase = CameraAt("ChaseCamera", new Vector3(0, 20, 0));
		chase.AddComponent<SmoothLookAt>();
		MultiCamara multi = level.hud.AddComponent<MultiCamara>();
		multi.cameras = new GameObject[] { null, chase, CameraAt("HighCamera", new Vector3(0, 80, 0)),
			CameraAt("TrackCamera1", OnTrack(0, 10)), CameraAt("TrackCamera2", OnTrack(Segments / 3, 10)), CameraAt("TrackCamera3", OnTrack(2 * Segments / 3, 10)) };
		CameraAt("StartCameraN", OnTrack(1, 5));
		CameraAt("StartCameraR", OnTrack(-1, 5));

		GameObject dial = new GameObject("Speedometer");
		velocimetro speed = dial.AddComponent<velocimetro>();
		speed.target = level.cars[0];
		speed.aguja = new Texture2D { name = "aguja" };
		speed.fondoVelocimetro = new Texture2D { name = "fondoVelocimetro" };
		dial.AddComponent<c>().frenteVelocimetro = new Texture2D { name = "frenteVelocimetro" };

		for (int i = 0; i < level.cars.Length; i++)
			level.Place(i);
		return level;
	}

	/// <summary>The physics engine's part of one frame, then the frame itself.</summary>
	public void Frame(float seconds)
	{
		bool racing = object.Equals(CarAI_V3_K.startRace, true);
		for (int i = 0; i < cars.Length; i++)
		{
			float before = travelled[i];
			if (racing)
				travelled[i] += pace[i] * seconds * Time.timeScale;
			Place(i);
			double lap = 2 * Math.PI * Radius;
			if (Math.Floor(travelled[i] / lap) > Math.Floor(before / lap))
				cars[i].SendMessage("OnTriggerEnter", startLine);
			if (Math.Floor(travelled[i] / lap - 0.5) > Math.Floor(before / lap - 0.5))
				cars[i].SendMessage("OnTriggerEnter", halfwayGate);
		}
		Engine.Step(seconds);
	}

	// Puts car i on the centre line where it has travelled to, with the velocity and wheel rpm of that motion.
	private void Place(int i)
	{
		bool racing = object.Equals(CarAI_V3_K.startRace, true);
		float angle = travelled[i] / Radius;
		Vector3 direction = new Vector3(-(float)Math.Sin(angle), 0, (float)Math.Cos(angle));
		cars[i].transform.position = new Vector3(Radius * (float)Math.Cos(angle), 0.5f, Radius * (float)Math.Sin(angle));
		cars[i].transform.rotation = Quaternion.LookRotation(direction);
		cars[i].rigidbody.velocity = racing ? direction * pace[i] : Vector3.zero;
		foreach (WheelCollider wheel in cars[i].GetComponentsInChildren(typeof(WheelCollider)))
			wheel.rpm = racing ? pace[i] / (2 * (float)Math.PI * wheel.radius) * 60 : 0;
	}

	/// <summary>What the screen shows: the last OnGUI pass and the HUD's texts.</summary>
	public string Shown()
	{
		StringBuilder text = new StringBuilder();
		foreach (GUILine line in Engine.Screen)
			text.AppendLine("  " + line.ToString().Replace("\n", " / "));
		foreach (GUIText label in hud.GetComponentsInChildren(typeof(GUIText)))
			text.AppendLine("  " + label.name + ": " + label.text.Replace("\n", " / "));
		return text.ToString();
	}

	// Two triangles a segment in driving order: back-right, back-left, front-left, then back-right,
	// front-left, front-right, so that AutoDrive reads the track's direction and sides from them.
	private static Mesh TrackMesh()
	{
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[2 * Segments];
		mesh.triangles = new int[6 * Segments];
		for (int k = 0; k < Segments; k++)
		{
			mesh.vertices[2 * k] = OnTrack(k, 0) * ((Radius + HalfWidth) / Radius);
			mesh.vertices[2 * k + 1] = OnTrack(k, 0) * ((Radius - HalfWidth) / Radius);
			int next = (k + 1) % Segments;
			int[] corners = { 2 * k, 2 * k + 1, 2 * next + 1, 2 * k, 2 * next + 1, 2 * next };
			corners.CopyTo(mesh.triangles, 6 * k);
		}
		return mesh;
	}

	// The centre line at the start of segment k, raised by height.
	private static Vector3 OnTrack(int k, float height)
	{
		double angle = 2 * Math.PI * k / Segments;
		return new Vector3(Radius * (float)Math.Cos(angle), height, Radius * (float)Math.Sin(angle));
	}

	private static Collider Trigger(string name, string tag)
	{
		GameObject trigger = new GameObject(name);
		trigger.tag = tag;
		return trigger.AddComponent<Collider>();
	}

	private static GameObject Part(GameObject owner, string name, Vector3 localPosition)
	{
		GameObject part = new GameObject(name);
		part.transform.parent = owner.transform;
		part.transform.localPosition = localPosition;
		return part;
	}

	private static GUIText Text(GameObject hud, string name)
	{
		return Part(hud, name, Vector3.zero).AddComponent<GUIText>();
	}

	private static GameObject CameraAt(string name, Vector3 position)
	{
		GameObject camera = new GameObject(name);
		camera.tag = "MainCamera";
		camera.transform.position = position;
		camera.AddComponent<Camera>();
		return camera;
	}

	private static GameObject Car(string name, GameObject[] pistas)
	{
		GameObject car = new GameObject(name);
		car.AddComponent<Rigidbody>();
		car.AddComponent<Animation>();
		CarAI_V3_K ai = car.AddComponent<CarAI_V3_K>();
		car.AddComponent<tiempoVuelta>();
		ai.queryUserInput = false;
		ai.Pistas = pistas;
		ai.opRacers = new GameObject[2];
		ai.modelos = new GameObject[] { Part(car, "Original", Vector3.zero), Part(car, "Road", Vector3.zero), Part(car, "Buggy", Vector3.zero) };
		ai.materiales = new Material[] { new Material(), new Material() };
		ai.engineSound = new AudioClip[] { new AudioClip(), new AudioClip() };
		GameObject skid = Part(car, "SkidSound", Vector3.zero);
		skid.AddComponent<AudioSource>();
		ai.audioFx = new GameObject[] { skid };
		Part(car, "Shadow", Vector3.zero).AddComponent<Projector>();
		List<WheelCollider> colliders = new List<WheelCollider>();
		List<Transform> wheels = new List<Transform>();
		foreach (string wheel in new[] { "FL", "FR", "BL", "BR" })
		{
			GameObject part = Part(car, "wheel" + wheel, new Vector3(wheel[1] == 'L' ? -0.8f : 0.8f, -0.3f, wheel[0] == 'F' ? 1.2f : -1.2f));
			part.AddComponent<Renderer>();
			colliders.Add(part.AddComponent<WheelCollider>());
			wheels.Add(part.transform);
		}
		ai.wheelFL = wheels[0]; ai.wheelFR = wheels[1]; ai.wheelBL = wheels[2]; ai.wheelBR = wheels[3];
		ai.collFL = colliders[0]; ai.collFR = colliders[1]; ai.collBL = colliders[2]; ai.collBR = colliders[3];
		ai.Lfoot = Part(car, "Lfoot", Vector3.zero).transform;
		ai.Rfoot = Part(car, "Rfoot", Vector3.zero).transform;
		ai.thrustBone = Part(car, "thrustBone", Vector3.zero).transform;
		ai.brakeBone = Part(car, "brakeBone", Vector3.zero).transform;
		ai.palierFL = Part(car, "palierFL", new Vector3(-0.3f, -0.3f, 1.2f)).transform;
		ai.palierFR = Part(car, "palierFR", new Vector3(0.3f, -0.3f, 1.2f)).transform;
		ai.palierRefFL = wheels[0];
		ai.palierRefFR = wheels[1];
		GameObject smoke = Part(car, "EngineSmoke", new Vector3(0, 0.5f, -1.5f));
		smoke.AddComponent<ParticleEmitter>();
		ai.engineSmoke = smoke.transform;
		GameObject dust = Part(car, "GroundDust", Vector3.zero);
		dust.AddComponent<ParticleEmitter>();
		ai.groundDustEffect = dust.transform;
		return car;
	}
}
