/*
 * Tests cover the track tools and in-race scripts by building small scenes in a simulated engine:
 * terrain export to OBJ and terrain fitting to colliders, the expo car AI, graphics settings
 * driven by performance, shadows, car resets, level loading, text file reading and writing, and
 * several small scene behaviours. Each test resets the engine in its constructor, steps frames,
 * then checks transforms, renderer state, files in the temp folder or lines in Engine.Log.
 * Parallel test runs are turned off for the assembly because the engine, PlayerPrefs and static
 * fields such as CarAI_V3_Expo.startRace are shared by all tests.
 */
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ToolsTests
{
	public ToolsTests()
	{
		Engine.Reset();
	}

	private static string Temp(string name)
	{
		// Files go to the system temp folder with a fixed prefix. Deleting first keeps a file left
		// by an earlier run from satisfying the checks; File.Delete does not throw when the file
		// is absent.
		string path = Path.Combine(Path.GetTempPath(), "racing-tests-" + name);
		File.Delete(path);
		return path;
	}

	private static Export_Terrain Exporter(float[,] heights, string objName)
	{
		GameObject land = new GameObject("Terrain");
		Terrain terrain = land.AddComponent<Terrain>();
		// Heights are fractions of size.y, so with this 20 by 10 by 20 terrain a height of 0.5
		// becomes y 5.
		terrain.terrainData = new TerrainData { heights = heights, size = new Vector3(20, 10, 20) };
		Export_Terrain export = land.AddComponent<Export_Terrain>();
		export.terrain = terrain;
		export.objName = objName;
		return export;
	}

	[Fact]
	public void TerrainExportWritesTheHeightmapAsTriangles()
	{
		string obj = Temp("terrain.obj");
		// A 3 by 3 grid gives 9 vertices. The centre is at x 10, y 0.5 × 10 = 5, z 10, and the far
		// corner at height 1 is at 20 10 20. Four cells at two triangles each give 8 faces,
		// indexed from 1 with matching UV indices.
		Exporter(new float[,] { { 0, 0, 0 }, { 0, 0.5f, 0 }, { 0, 0, 1 } }, obj);
		Engine.Step(0.02f);
		string[] lines = File.ReadAllLines(obj);
		Assert.Equal("# Unity terrain OBJ File", lines[0]);
		Assert.Equal(9, System.Array.FindAll(lines, l => l.StartsWith("v ")).Length);
		Assert.Contains("v 10 5 10", lines);
		Assert.Contains("v 20 10 20", lines);
		Assert.Equal(8, System.Array.FindAll(lines, l => l.StartsWith("f ")).Length);
		Assert.Equal("f 1/1 4/4 2/2", System.Array.Find(lines, l => l.StartsWith("f ")));
	}

	[Fact]
	public void TerrainExportWritesQuadsAtHalfResolution()
	{
		string obj = Temp("quads.obj");
		// At half resolution the 5 by 5 grid is sampled down to 3 by 3, giving 9 vertices and 4
		// quads, and the raised far corner is still the last vertex.
		float[,] heights = new float[5, 5];
		heights[4, 4] = 1;
		Export_Terrain export = Exporter(heights, obj);
		export.saveFormat = Export_Terrain.SaveFormat.Quads;
		export.saveResolution = Export_Terrain.SaveResolution.Half;
		Engine.Step(0.02f);
		string[] lines = File.ReadAllLines(obj);
		Assert.Equal(9, System.Array.FindAll(lines, l => l.StartsWith("v ")).Length);
		Assert.Equal("v 20 10 20", System.Array.FindLast(lines, l => l.StartsWith("v ")));
		Assert.Equal(new[] { "f 1/1 4/4 5/5 2/2", "f 2/2 5/5 6/6 3/3", "f 4/4 7/7 8/8 5/5", "f 5/5 8/8 9/9 6/6" }, System.Array.FindAll(lines, l => l.StartsWith("f ")));
	}

	private static GameObject Plane(string name, float height, float from, float to)
	{
		GameObject plane = new GameObject(name);
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(from, height, from), new Vector3(from, height, to), new Vector3(to, height, to), new Vector3(to, height, from) };
		mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		plane.AddComponent<MeshFilter>().mesh = mesh;
		plane.AddComponent<MeshCollider>().sharedMesh = mesh;
		return plane;
	}

	[Fact]
	public void TerrainFollowsTheCollidersNamedTerr()
	{
		// Only the plane named "terr" counts. On a 40-wide terrain with 5 samples the spacing is
		// 10, so only sample 2 (x and z 20) lies inside 15 to 25 and gets 4 / 10 = 0.4; the higher
		// "other" plane is ignored.
		Plane("terr", 4, 15, 25);
		Plane("other", 8, -1, 40);
		GameObject land = new GameObject("Terrain");
		TerrainData data = land.AddComponent<Terrain>().terrainData = new TerrainData { heights = new float[5, 5], size = new Vector3(40, 10, 40) };
		land.AddComponent<ManageTerrain>();
		Engine.Step(0.02f);
		float[,] expected = new float[5, 5];
		expected[2, 2] = 0.4f;
		Assert.Equal(expected, data.heights);
	}

	private static GameObject Wheeled(string name)
	{
		GameObject car = new GameObject(name);
		car.AddComponent<Rigidbody>();
		foreach (string wheel in new[] { "FL", "FR", "BL", "BR" })
		{
			GameObject part = new GameObject("wheel" + wheel);
			part.transform.parent = car.transform;
			// The second letter picks the side (L gives x -1) and the first picks the axle (F
			// gives z 1), with the wheels set 0.3 below the body.
			part.transform.localPosition = new Vector3(wheel[1] == 'L' ? -1 : 1, -0.3f, wheel[0] == 'F' ? 1 : -1);
			part.AddComponent<Renderer>();
			part.AddComponent<WheelCollider>();
		}
		return car;
	}

	[Fact]
	public void ExpoCarStartsOnLoadAndFollowsItsTrackOnceThePaceCarIsOut()
	{
		GameObject track = Plane("recorrido_3", 0, -5, 5);
		GameObject car = Wheeled("ExpoCar");
		car.transform.position = new Vector3(2, 0.5f, -2);
		CarAI_V3_Expo expo = car.AddComponent<CarAI_V3_Expo>();
		expo.Pista = track;
		Component[] wheels = car.GetComponentsInChildren(typeof(WheelCollider));
		// Relies on GetComponentsInChildren returning the wheels in creation order: FL, FR, BL,
		// BR.
		expo.collFL = (WheelCollider)wheels[0]; expo.collFR = (WheelCollider)wheels[1];
		expo.collBL = (WheelCollider)wheels[2]; expo.collBR = (WheelCollider)wheels[3];
		expo.wheelFL = wheels[0].transform; expo.wheelFR = wheels[1].transform;
		expo.wheelBL = wheels[2].transform; expo.wheelBR = wheels[3].transform;
		car.AddComponent<StartFake>();
		// StartFake starts the race. The car is expected to report the pace car out, first
		// position and being on the track; after being lifted to y 50 above the track, it reports
		// being off the track, with no engine errors either time.
		Play.Run(0.04f);
		Assert.Empty(Engine.Errors);
		Assert.Equal(true, CarAI_V3_Expo.startRace);
		Assert.Equal(true, RuntimeServices.GetProperty(expo, "paceOut"));
		Assert.False(expo.outOfTrack);
		Assert.Equal(1, RuntimeServices.GetProperty(expo, "Raceposition"));
		car.transform.position = new Vector3(2, 50, -2);
		Play.Run(0.04f);
		Assert.Empty(Engine.Errors);
		Assert.True(expo.outOfTrack);
	}

	[Theory]
	[InlineData(0, LightRenderMode.ForceVertex, "Specular")]
	[InlineData(1, LightRenderMode.ForcePixel, "Reflective/Specular")]
	public void GraphicsLevelFollowsPerformance(int performance, LightRenderMode mode, string shader)
	{
		// softVegetation starts true so the performance-0 case proves it is switched off. The
		// carrier's performance is set directly, without InitPrefs.
		QualitySettings.softVegetation = true;
		GameObject pasa = new GameObject("PasaVariables");
		pasa.AddComponent<PasaSeleccionCar>().performance = performance;
		Light sun = new GameObject("Luz Solar").AddComponent<Light>();
		GameObject shadow = new GameObject("MainShadow");
		Renderer body = new GameObject("Body").AddComponent<Renderer>();
		body.material.shader = Shader.Find("Reflective/Specular");
		new GameObject("Graphics").AddComponent<GetPasarela>();
		Engine.Step(0.02f);
		Assert.Equal(mode, sun.renderMode);
		Assert.Equal(performance == 1, shadow.active);
		Assert.Equal(performance == 1, QualitySettings.softVegetation);
		Assert.Same(Shader.Find(shader), body.material.shader);
	}

	[Fact]
	public void ShadowsGoOffExceptReceivingOnTheShadowTaggedParts()
	{
		GameObject car = new GameObject("Car");
		car.AddComponent<DeactivateShadows>();
		GameObject body = new GameObject("Body");
		GameObject stripe = new GameObject("Stripe");
		// Only the "GetShadowColor" part keeps receiving shadows; no part casts them.
		stripe.tag = "GetShadowColor";
		body.transform.parent = stripe.transform.parent = car.transform;
		body.AddComponent<Renderer>();
		stripe.AddComponent<Renderer>();
		Engine.Step(0.02f);
		Assert.False(body.renderer.receiveShadows);
		Assert.False(body.renderer.castShadows);
		Assert.True(stripe.renderer.receiveShadows);
		Assert.False(stripe.renderer.castShadows);
	}

	[Fact]
	public void ResetCarButtonPutsTheCarBackOnItsStart()
	{
		GameObject car = Wheeled("Car");
		RestartWhenStuck restart = car.AddComponent<RestartWhenStuck>();
		restart.startPosition = new GameObject("Start").transform;
		restart.startPosition.position = new Vector3(5, 1, 5);
		car.transform.position = new Vector3(0, 3, 0);
		car.rigidbody.velocity = new Vector3(4, 0, 0);
		// Without the ResetCar button the car stays where it is. Pressing it moves the car to the
		// start position and clears its velocity.
		Engine.Step(0.02f);
		Assert.Equal(new Vector3(0, 3, 0), car.transform.position);
		Engine.Press("ResetCar");
		Engine.Step(0.02f);
		Assert.Equal(new Vector3(5, 1, 5), car.transform.position);
		Assert.Equal(Vector3.zero, car.rigidbody.velocity);
	}

	[Fact]
	public void AutoResetLiftsACarThatStaysUngroundedPastTheTimeLimit()
	{
		GameObject car = Wheeled("Car");
		car.AddComponent<RestartWhenStuck>().Auto = true;
		car.transform.position = new Vector3(0, 3, 0);
		// The car is rolled onto its side. It is still not reset at 4.9 seconds, but by 5.1
		// seconds it has been lifted 0.1 and turned upright.
		car.transform.rotation = Quaternion.Euler(0, 0, 90);
		Play.Run(4.9f);
		Assert.Equal(new Vector3(0, 3, 0), car.transform.position);
		Play.Run(0.2f);
		Assert.Equal(new Vector3(0, 3.1f, 0), car.transform.position);
		Assert.Equal(Vector3.up, car.transform.up);
	}

	[Fact]
	public void RLoadsTheFirstLevel()
	{
		Application.loadedLevel = 3;
		new GameObject("Restart").AddComponent<Restart>();
		Engine.Press("r");
		Engine.Step(0.02f);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void LevelLoaderWaitsUntilItsLevelCanLoad()
	{
		// With two levels, level 2 is out of range and nothing loads; once a third level exists,
		// the next frame loads it.
		Application.levelCount = 2;
		new GameObject("Loader").AddComponent<LoadLevel>().levelToLoad = 2;
		Engine.Step(0.02f);
		Assert.Equal(0, Application.loadedLevel);
		Application.levelCount = 3;
		Engine.Step(0.02f);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void ReadTextLogsEachLineOrThatItCannotOpenTheFile()
	{
		string text = Temp("lines.txt");
		File.WriteAllLines(text, new[] { "one", "two" });
		GameObject reader = new GameObject("Reader");
		reader.AddComponent<ReadText>();
		reader.SendMessage("ReadFile", text);
		// Opening the file with FileShare.None succeeds only if the reader has closed it; the
		// missing file logs one message instead of throwing.
		File.Open(text, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
		reader.SendMessage("ReadFile", text + ".missing");
		Assert.Equal(new[] { "one", "two", "Could not Open the file: " + text + ".missing for reading." }, Engine.Log);
	}

	[Fact]
	public void WriteTextWritesItsFileOnceAndLeavesAnExistingOneAlone()
	{
		string text = Temp("prefs.txt");
		// The first writer creates the file. string.Format is used so the float is formatted in
		// the current culture, as the writer formats it. A second writer finds the file, leaves
		// "mine" untouched and logs that it exists.
		new GameObject("Writer").AddComponent<WriteText>().fileName = text;
		Engine.Step(0.02f);
		Assert.Equal(new[] { "Preferences", string.Format("I can write ints {0} or floats {1}, and so on.", 1, 4.2f) }, File.ReadAllLines(text));
		File.WriteAllText(text, "mine");
		new GameObject("Writer").AddComponent<WriteText>().fileName = text;
		Engine.Step(0.02f);
		Assert.Equal("mine", File.ReadAllText(text));
		Assert.Equal(text + " already exists.", Engine.Log[0]);
	}

	[Fact]
	public void GateCounterCountsEachPass()
	{
		GameObject gate = new GameObject("Gate");
		gate.AddComponent<ControlPuerta>();
		// Each trigger entry logs the running count, so two entries log "1" then "2".
		gate.SendMessage("OnTriggerEnter", gate.AddComponent<Collider>());
		gate.SendMessage("OnTriggerEnter", gate.GetComponent<Collider>());
		Assert.Equal(new[] { "1", "2" }, Engine.Log);
	}

	[Fact]
	public void WaypointsKnowTheirStartAndLogAMissingNext()
	{
		// The start waypoint becomes WayPoint.start. Only "Last", which has no next, logs the
		// message, so exactly one line appears.
		WayPoint first = new GameObject("First").AddComponent<WayPoint>();
		WayPoint last = new GameObject("Last").AddComponent<WayPoint>();
		first.isStart = true;
		first.next = last;
		Engine.Step(0.02f);
		Assert.Same(first, WayPoint.start);
		Assert.Equal(new[] { "This waypoint is not connected, you need to set the next waypoint!" }, Engine.Log);
	}

	[Fact]
	public void WobbleTurnsSmoothlyWithinItsRange()
	{
		GameObject flag = new GameObject("Flag");
		// A yaw of 90° points the flag along +x. Over 500 frames (10 seconds) it must keep moving,
		// turning no more than 3° per frame, and swing between 5° and 45° away from +x at its
		// widest.
		flag.transform.localRotation = Quaternion.Euler(0, 90, 0);
		flag.AddComponent<NoiseRotation>();
		Engine.Step(0.02f);
		Vector3 before = flag.transform.forward;
		float largest = 0, wobble = 0;
		for (int frame = 0; frame < 500; frame++)
		{
			Engine.Step(0.02f);
			largest = System.Math.Max(largest, Vector3.Angle(before, flag.transform.forward));
			wobble = System.Math.Max(wobble, Vector3.Angle(new Vector3(1, 0, 0), flag.transform.forward));
			before = flag.transform.forward;
		}
		Assert.InRange(largest, 0.01f, 3);
		Assert.InRange(wobble, 5, 45);
	}

	[Fact]
	public void FakeShadowTurnsTowardTheLight()
	{
		Transform light = new GameObject("Sun").transform;
		light.position = new Vector3(10, 20, 0);
		GameObject shadow = new GameObject("Shadow");
		shadow.transform.parent = new GameObject("Car").transform;
		shadow.AddComponent<FakeRealShadow>().MainLight = light;
		Engine.Step(0.02f);
		// The parent car is at the origin, so the shadow's forward is expected to point along the
		// light's position vector.
		Assert.True(Vector3.Angle(light.position, shadow.transform.forward) < 0.01f);
	}

	[Fact]
	public void TrafficLightCyclesItsTexturesOrKeepsItsOwn()
	{
		Texture own = new Texture(), red = new Texture(), amber = new Texture(), green = new Texture();
		GameObject light = new GameObject("Semaforo");
		light.AddComponent<Renderer>();
		Semaforo semaforo = light.AddComponent<Semaforo>();
		semaforo.texture = own;
		// With no textures, the light keeps its own texture. With three, it shows amber after the
		// next short frame and red after a further half second.
		semaforo.textures = new Texture[0];
		Engine.Step(0.5f);
		Assert.Same(own, light.renderer.material.mainTexture);
		semaforo.textures = new[] { red, amber, green };
		Engine.Step(0.02f);
		Assert.Same(amber, light.renderer.material.mainTexture);
		Engine.Step(0.5f);
		Assert.Same(red, light.renderer.material.mainTexture);
	}

	[Fact]
	public void SkidmarksKeepARingOfSectionsWithIntensityUpToOne()
	{
		Skidmarks marks = new GameObject("Skidmarks").AddComponent<Skidmarks>();
		// With three sections, the fourth mark wraps to index 0 and overwrites it with position
		// (3, 0, 0), linking back to index 2. The intensity passed there is i - 1 = 2, which is
		// stored as 1.
		marks.maxMarks = 3;
		Engine.Step(0.02f);
		int[] indices = new int[4];
		for (int i = 0; i < 4; i++)
			indices[i] = marks.AddSkidMark(new Vector3(i, 0, 0), Vector3.up, 5, i - 1);
		Assert.Equal(new[] { 0, 1, 2, 0 }, indices);
		Assert.Equal(new Vector3(3, 0, 0), marks.sections[0].pos);
		Assert.Equal(2, marks.sections[0].lastIndex);
		Assert.Equal(1, marks.sections[0].intensity);
	}
}
