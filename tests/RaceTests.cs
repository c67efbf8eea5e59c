/*
 * Plays the race level that RaceLevel.Build sets up and checks what the player would see and what
 * gets saved: HUD texts, PlayerPrefs, the cars' script fields and which camera is active. Time
 * passes either through Drive, which plays 0.02 s frames with level.Frame, or through Engine.Step
 * and Play.Run, which step the engine directly. Many tests first change the selection, the pace or
 * the travelled distances, and only then play frames. Script members that are reached only
 * late-bound are read with Field, and the boxed result is unboxed with RuntimeServices.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using Xunit;

// The race level that the start builds, played with the motion and triggers that physics would give.
public class RaceTests
{
	/// <summary>
	/// xUnit makes a new instance of the class for each test, so each test builds its own level
	/// here.
	/// </summary>
	private readonly RaceLevel level = RaceLevel.Build();
	private ControlTiempo hud { get { return level.control; } }
	private PasaSeleccionCar selection { get { return level.pasaVariables.GetComponent<PasaSeleccionCar>(); } }

	/// <summary>
	/// The 1e-4 margin stops float drift from adding a frame: Drive(0.1f) plays 5 frames, whereas a
	/// bare t &lt; 0.1 could let a sum of 0.09999 through for a sixth.
	/// </summary>
	private void Drive(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f; t += 0.02f)
			level.Frame(0.02f);
	}

	/// <summary>
	/// Goes through Boo's late-bound property lookup by name and returns the value boxed, so
	/// callers unbox it as float or int themselves.
	/// </summary>
	private static object Field(object script, string name)
	{
		return RuntimeServices.GetProperty(script, name);
	}

	private CarAI_V3_K Car(int index)
	{
		return level.cars[index].GetComponent<CarAI_V3_K>();
	}

	/// <summary>
	/// Press and release each get a frame of their own, so the scripts see the key down in one
	/// frame and up in the next.
	/// </summary>
	private void Key(string key)
	{
		Engine.Press(key);
		level.Frame(0.02f);
		Engine.Release(key);
		level.Frame(0.02f);
	}

	[Fact]
	public void RaceOpensWithTheIntroBoxThenCountsDownToGo()
	{
		Drive(0.5f);
		Assert.NotNull(Play.Shown("Course: B Ring\nCar: BR 320\nDirection: Normal\nLaps: 3"));
		Drive(15);
		Assert.Null(Play.Shown("Course: B Ring\nCar: BR 320\nDirection: Normal\nLaps: 3"));
		// The intro box is gone by 15.5 s, but the static start flag only turns true a second
		// later, and GO shows once it has.
		Assert.Equal(false, CarAI_V3_K.startRace);
		Assert.Equal("0/3", hud.lapCounter.text);
		Drive(1);
		Assert.Equal(true, CarAI_V3_K.startRace);
		Assert.Equal("GO", hud.mensajeRotulo.text);
	}

	[Fact]
	public void HudShowsTheRunningLapTimeAndTheRacePosition()
	{
		// At 18 s the player's car (index 0) shows lap 1/3 in third place; 7 s later it leads and
		// is the HUD's target car.
		Drive(18);
		Assert.Equal("1/3", hud.lapCounter.text);
		Assert.Equal("3", hud.Raceposition.text);
		Drive(7);
		float lapTime = RuntimeServices.UnboxSingle(Field(level.cars[0].GetComponent<tiempoVuelta>(), "lapTime"));
		Assert.InRange(lapTime, 8, 10);
		Assert.Equal(hud.FormatTime(lapTime), hud.lapTime.text);
		// FormatTime writes minutes, seconds and tenths: 19.6 gives 0:19:6 and 59.7 gives 0:59:7.
		Assert.Equal("0:19:6 0:59:7", hud.FormatTime(19.6f) + " " + hud.FormatTime(59.7f));
		Assert.Equal("1", hud.Raceposition.text);
		Assert.Equal(0, hud.targetCar);
		Assert.NotEqual("0", hud.timeRotulo.text);
	}

	[Theory]
	[InlineData(0, 1000f, 1, 0, "New Track Available")]
	[InlineData(49990, 10f, 2, 1, "New Car Available")]
	public void FinishRecordsPointsLapRecordAndUnlocks(int points, float record, int track, int car, string message)
	{
		// A single lap lets the race finish within the 37 s driven.
		selection.totalLaps = 1;
		PlayerPrefs.SetInt("PlayerPoints", points);
		PlayerPrefs.SetFloat("lapRecord0", record);
		// In the first row the stored track starts at 0 and must become 1; in the second it starts
		// at 2 and must stay 2.
		PlayerPrefs.SetInt("PlayerTrack", track == 1 ? 0 : 2);
		Drive(37);
		Assert.Equal("Finish", hud.mensajeRotulo.text);
		Assert.True(hud.greyScreen.active);
		float bestLap = RuntimeServices.UnboxSingle(Field(level.cars[0].GetComponent<tiempoVuelta>(), "bestLap"));
		// The best lap must equal the time one lap of the circle of RaceLevel.Radius takes at 20
		// units a second, that is 2πr/20, within 0.02 s.
		Assert.Equal(2 * System.Math.PI * RaceLevel.Radius / 20, bestLap, 0.02);
		// The points added are the number that timeRotulo shows at the finish.
		Assert.Equal(points + int.Parse(hud.timeRotulo.text), PlayerPrefs.GetInt("PlayerPoints"));
		// The saved record becomes the smaller of the old record and the best lap, so it can only
		// go down.
		Assert.Equal(System.Math.Min(record, bestLap), PlayerPrefs.GetFloat("lapRecord0"));
		Assert.Equal(track, PlayerPrefs.GetInt("PlayerTrack"));
		Assert.Equal(car, PlayerPrefs.GetInt("PlayerCar"));
		Assert.False(Car(0).queryUserInput);
		Assert.Equal(150, Car(0).maxTorque);
		// Three seconds after the finish, the Finish text has given way to the unlock message of
		// the row.
		Drive(3);
		Assert.Equal(message, hud.mensajeRotulo.text);
		Assert.NotEqual(0, RuntimeServices.UnboxSingle(Field(selection, "tempPoints")));
		Play.Click("Restart Race");
		// Level 4 is the one the race is already on, as the race-mode row of the Escape test
		// shows, so Restart loads the race again.
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void PPausesAndTSlowsDown()
	{
		Drive(17);
		Key("p");
		Assert.Equal(0, Time.timeScale);
		Assert.True(hud.greyScreen.active);
		Assert.NotNull(Play.Shown("paused"));
		float travelled = level.travelled[0];
		Drive(1);
		// While paused, travelled must not grow over a whole second of frames.
		Assert.Equal(travelled, level.travelled[0]);
		Key("p");
		Assert.Equal(1, Time.timeScale);
		Assert.False(hud.greyScreen.active);
		Key("t");
		Assert.Equal(0.5f, Time.timeScale);
		Key("t");
		Assert.Equal(1, Time.timeScale);
		Key("p");
		Play.Click("Go to Menu");
		// Leaving for the menu through the pause screen puts timeScale back to 1, and level 1 is
		// the menu.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(1, 4)]
	public void EscapeLeavesForTheMenuInDemoModeOnly(int mode, int level)
	{
		// Mode 0 is demo mode, where Escape loads the menu (level 1); in mode 1 the race stays
		// loaded (level 4).
		selection.pasaMode = mode;
		Engine.SetAxis("Escape", 1);
		Drive(1);
		Assert.Equal(level, Application.loadedLevel);
	}

	private void Cross(Collider line, float secondsAfter)
	{
		// Sends OnTriggerEnter with the line's collider straight to the car's scripts, then plays
		// on for the given seconds; 0 plays no frame.
		level.cars[0].SendMessage("OnTriggerEnter", line);
		Drive(secondsAfter);
	}

	[Fact]
	public void LapTimingKeepsTheShortestLapAndCountsAPassOnceUntilTheGate()
	{
		// With every pace at 0 and the player's car 2 along, only the crossings sent by hand
		// count.
		level.pace = new float[] { 0, 0, 0 };
		level.travelled[0] = 2;
		Drive(17);
		tiempoVuelta timing = level.cars[0].GetComponent<tiempoVuelta>();
		Assert.Equal(0, RuntimeServices.UnboxInt32(Field(timing, "tempPoints")));
		// The first crossing starts the timing and gives points without counting a lap; a second
		// start-line crossing one frame of 5 s later, with no gate in between, leaves lap at 0.
		Cross(level.startLine, 5);
		Cross(level.startLine, 1);
		Assert.Equal(0, RuntimeServices.UnboxInt32(Field(timing, "lap")));
		Assert.True(RuntimeServices.UnboxSingle(Field(timing, "tempPoints")) > 0);
		// Each gate then start line counts a lap. The first runs from the crossing above: 5 + 1 +
		// 0 = 6 s. The second takes 3 s and the third 4 s, so after three laps the best lap lies
		// between 3 and 4.
		Cross(level.halfwayGate, 0);
		Cross(level.startLine, 3);
		Cross(level.halfwayGate, 0);
		Cross(level.startLine, 4);
		Cross(level.halfwayGate, 0);
		Cross(level.startLine, 0.1f);
		Assert.Equal(3, RuntimeServices.UnboxInt32(Field(timing, "lap")));
		Assert.InRange(RuntimeServices.UnboxSingle(Field(timing, "bestLap")), 3, 4);
		Assert.Equal(true, Field(Car(0), "finishRaceAll"));
		Assert.Equal(2, Field(timing, "start"));
	}

	[Theory]
	[InlineData(0, 15, 500, 16000)]
	[InlineData(1, 30, 1400, 6200)]
	[InlineData(2, 30, 1400, 6800)]
	public void EachCarModelHasItsOwnSetUp(int model, int maxSteer, float mass, int shiftUp)
	{
		selection.pasaCar = model;
		Drive(0.1f);
		Assert.Equal(maxSteer, Car(0).maxSteer);
		Assert.Equal(mass, level.cars[0].rigidbody.mass);
		Assert.Equal(shiftUp, Car(0).shiftUpRPM);
		// Only the chosen model's body is active; the other two are not.
		for (int i = 0; i < 3; i++)
			Assert.Equal(i == model, Car(0).modelos[i].active);
	}

	[Fact]
	public void PlayerAxesDriveSteerAndBrakeTheCar()
	{
		Drive(17);
		Engine.SetAxis("Vertical", 1);
		Engine.SetAxis("Horizontal", 0.5f);
		Engine.SetAxis("HandBrake", 1);
		Drive(0.5f);
		Assert.True(Car(0).collBL.motorTorque > 0);
		// Half right on a 15° steering limit (model 0, as in the set-up test) gives 7.5°; the
		// handbrake puts 300 of brake torque on the rear right wheel.
		Assert.Equal(7.5f, Car(0).collFL.steerAngle);
		Assert.Equal(300, Car(0).collBR.brakeTorque);
		Assert.Equal(0.9f, level.cars[0].animation["volante"].normalizedTime, 3);
		Assert.NotEqual(0, Car(0).Rfoot.localRotation.z);
	}

	[Fact]
	public void GearboxShiftsUpAtHighRpmAndDownAtLowRpm()
	{
		Drive(17);
		foreach (WheelCollider wheel in level.cars[0].GetComponentsInChildren(typeof(WheelCollider)))
			wheel.rpm = 4000;
		Play.Run(0.3f);
		Assert.Equal(1, Field(Car(0), "gear"));
		Play.Run(0.4f);
		Assert.Equal(2, Field(Car(0), "gear"));
		Assert.Equal(18000, Car(0).engineRPM);
		Assert.True(level.cars[0].audio.isPlaying);
		Assert.Equal(1.4f, level.cars[0].audio.pitch, 3);
		foreach (WheelCollider wheel in level.cars[0].GetComponentsInChildren(typeof(WheelCollider)))
			wheel.rpm = 0;
		// With the wheels at 0 rpm, the box must drop back to first within 0.1 s.
		Play.Run(0.1f);
		Assert.Equal(1, Field(Car(0), "gear"));
	}

	[Fact]
	public void MMutesAndIHandsThePlayersCarToTheAutopilot()
	{
		Drive(17);
		// m mutes both the engine source and the first effect source; i then toggles the player's
		// car between the autopilot and user input.
		Key("m");
		Assert.Equal(0, level.cars[0].audio.volume);
		Assert.Equal(0, Car(0).audioFx[0].audio.volume);
		Assert.True(Car(0).queryUserInput);
		Key("i");
		Assert.False(Car(0).queryUserInput);
		Key("i");
		Assert.True(Car(0).queryUserInput);
	}

	[Fact]
	public void SkiddingRaisesDustAndLeavesChainedSkidMarks()
	{
		// The Skidmarks object is made before the first frame is played.
		Skidmarks marks = new GameObject("Skidmarks").AddComponent<Skidmarks>();
		Drive(17);
		foreach (WheelCollider wheel in level.cars[1].GetComponentsInChildren(typeof(WheelCollider)))
			wheel.sidewaysSlip = 20;
		Drive(0.04f);
		Assert.True(Car(1).groundDustEffect.particleEmitter.emitted > 0);
		// At a slip of 20, car 1's four wheels each add one section per frame, eight over two
		// frames: the first frame's sections begin chains (lastIndex -1), and section 4 links back
		// to section 0.
		Assert.Equal(8, System.Array.FindAll(marks.sections, s => s != null).Length);
		Assert.Equal(-1, marks.sections[0].lastIndex);
		Assert.Equal(0, marks.sections[4].lastIndex);
		Assert.Equal(1, marks.sections[4].intensity);
		foreach (WheelCollider wheel in level.cars[1].GetComponentsInChildren(typeof(WheelCollider)))
			wheel.sidewaysSlip = 10;
		Drive(0.02f);
		// At a slip of 10 no section is added, so 10 is below the slip that leaves marks.
		Assert.Equal(8, System.Array.FindAll(marks.sections, s => s != null).Length);
	}

	[Theory]
	[InlineData(60)]
	[InlineData(-60)]
	public void AiCarTurnedOffTheTracksDirectionSteersBackAndBrakesIntoTheCurve(float turn)
	{
		Drive(18);
		level.cars[1].transform.Rotate(0, turn, 0);
		Engine.Step(0.02f);
		float steer = RuntimeServices.UnboxSingle(Field(Car(1), "steer"));
		// Turned 60° either way off the track's direction, the AI steers with the opposite sign
		// and brakes.
		Assert.Equal(-System.Math.Sign(turn), System.Math.Sign(steer));
		Assert.True(RuntimeServices.UnboxSingle(Field(Car(1), "brake")) > 0);
	}

	[Fact]
	public void AiCarGivesWayToTheRacerJustAhead()
	{
		level.pace = new float[] { 0, 0, 0 };
		// Car 2 at 100 is far ahead of car 1 at 20; putting it at 24, four units ahead, must raise
		// car 1's brake.
		level.travelled = new float[] { 40, 20, 100 };
		Drive(17);
		float alone = RuntimeServices.UnboxSingle(Field(Car(1), "brake"));
		level.travelled[2] = 24;
		Drive(0.04f);
		Assert.True(RuntimeServices.UnboxSingle(Field(Car(1), "brake")) > alone);
	}

	[Theory]
	[InlineData(0, 3)]
	[InlineData(1, 1)]
	public void CarOffTheTrackFlashesAndIsPutBackAfterItsDelay(int car, float delay)
	{
		Drive(18);
		level.cars[car].transform.position = new Vector3(0, 0.5f, 0);
		bool flashed = false;
		// 45 checks with a step after each make 0.9 s. The warning shows only for the player's
		// car.
		for (int frame = 0; frame < 45; frame++, Engine.Step(0.02f))
			flashed |= Play.Shown("Out of the Trak") != null;
		Assert.Equal(car == 0, flashed);
		// After 0.9 + (delay - 1) = delay - 0.1 s the car still sits at the centre; 0.2 s later,
		// at delay + 0.1 s, it is back on the ring 54 to 66 from the centre.
		Play.Run(delay - 1);
		Assert.Equal(0, level.cars[car].transform.position.x, 3);
		Play.Run(0.2f);
		Assert.InRange(level.cars[car].transform.position.magnitude, 54, 66);
	}

	[Fact]
	public void RPutsThePlayersCarBackAtOnce()
	{
		Drive(18);
		level.cars[0].transform.position = new Vector3(0, 0.5f, 0);
		Play.Run(0.1f);
		// r puts the player's car back on the ring within a single step, without waiting for a
		// delay.
		Engine.Press("r");
		Engine.Step(0.02f);
		Assert.InRange(level.cars[0].transform.position.magnitude, 54, 66);
	}

	private GameObject ActiveCamera()
	{
		// Returns the first active camera in MultiCamara's list on the HUD object.
		return System.Array.Find(level.control.GetComponent<MultiCamara>().cameras, camera => camera.active);
	}

	[Theory]
	[InlineData(0, "StartCameraN", "StartCameraR")]
	[InlineData(1, "StartCameraR", "StartCameraN")]
	public void RaceStartsOnTheStartCameraOfItsDirectionThenCameraOneAfterElevenSeconds(int direction, string shown, string hidden)
	{
		selection.pasaDirection = direction;
		Drive(1);
		Assert.Equal(shown, ActiveCamera().name);
		// GameObject.Find skips inactive objects, so null means the other direction's start camera
		// is either inactive or gone.
		Assert.Null(GameObject.Find(hidden));
		Drive(10.5f);
		Assert.Equal("ChaseCamera", ActiveCamera().name);
	}

	[Fact]
	public void CCyclesTheCamerasInRaceModeOnly()
	{
		Drive(12);
		Key("c");
		Assert.Equal("HighCamera", ActiveCamera().name);
		for (int i = 0; i < 4; i++)
			Key("c");
		Assert.Equal("ChaseCamera", ActiveCamera().name);
	}

	[Fact]
	public void DemoModeAdvancesTheCamerasOnATimerThenFollowsTheLeader()
	{
		selection.pasaMode = 0;
		Drive(17);
		Assert.False(Car(0).queryUserInput);
		Assert.NotEqual(0f, Field(Car(0), "motorCar"));
		// In demo mode c leaves the chase camera as it is; the timer alone moves the view to the
		// high camera after 5 s.
		Key("c");
		Assert.Equal("ChaseCamera", ActiveCamera().name);
		Drive(5);
		Assert.Equal("HighCamera", ActiveCamera().name);
		// Plays single frames until the high camera's turn ends, so the next check sees the camera
		// that follows it.
		while (ActiveCamera().name == "HighCamera")
			level.Frame(0.02f);
		Assert.Equal("TrackCamera1", ActiveCamera().name);
		level.Frame(0.02f);
		GameObject camera = ActiveCamera();
		Transform leader = level.cars[(int)hud.targetCar].transform;
		// After TrackCamera1, the view moves either to the chase camera or to a camera within 50
		// of the leader.
		Assert.True(camera.name == "ChaseCamera" || Vector3.Distance(camera.transform.position, leader.position) < 50, camera.name);
		Assert.NotEqual("TrackCamera1", camera.name);
	}

	[Fact]
	public void ChaseCameraLooksAtTheLeaderAndNarrowsWithDistance()
	{
		Drive(25);
		Transform chase = GameObject.Find("ChaseCamera").transform;
		Transform leader = level.cars[(int)hud.targetCar].transform;
		// The chase camera is placed 20 above the leader, then given two steps to turn toward it
		// and set its field of view and the fog.
		chase.position = leader.position + new Vector3(0, 20, 0);
		Engine.Step(0.02f);
		Engine.Step(0.02f);
		Assert.True(Vector3.Angle(chase.forward, leader.position - chase.position) < 1);
		Assert.Equal(35, chase.camera.fieldOfView, 1);
		Assert.Equal(35f / 9000, RenderSettings.fogDensity, 5);
	}

	[Fact]
	public void SpeedometerNeedleFollowsTheCarsSpeed()
	{
		Drive(20);
		Assert.Equal(60, Car(0).velocidad, 2);
		// At a speed of 60 the needle angle is 60 × 2.2 − 130 = 2 degrees.
		Assert.Equal(60 * 2.2f - 130, GUIUtility.angle, 2);
		Assert.NotNull(Play.Shown("aguja"));
		Assert.NotNull(Play.Shown("frenteVelocimetro"));
	}

	[Fact]
	public void MinimapMarkerFollowsTheCarsTrackPosition()
	{
		GameObject marker = new GameObject("MarkerP");
		marker.AddComponent<GUITexture>();
		marker.AddComponent<TrackPositionRef>().car = level.cars[0];
		Drive(20);
		Vector3 position = level.cars[0].transform.position;
		// The marker's inset is the car's x and z halved, negated and offset by 50 and 18, in a 12
		// by 12 box: a car at x 60, z 0 gives an inset at (20, 18).
		Assert.Equal(new Rect(-position.x / 2 + 50, -position.z / 2 + 18, 12, 12), marker.guiTexture.pixelInset);
	}

	[Fact]
	public void VehicleChooserGivesUserInputToTheChosenCarAlone()
	{
		selection.pasaMode = 0;
		level.cars[0].AddComponent<VehicleController>().vehicles = level.cars;
		Drive(1);
		// With the chooser on car 0 in demo mode, right turns the main camera to car 1, and return
		// gives user input to car 1 and to no other car.
		Key("right");
		Transform camera = Camera.main.transform;
		Assert.True(Vector3.Angle(camera.forward, level.cars[1].transform.position - camera.position) < 1);
		Key("return");
		Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(level.cars, car => car.GetComponent<CarAI_V3_K>().queryUserInput));
	}
}
