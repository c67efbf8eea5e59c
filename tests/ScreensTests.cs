/*
 * Tests drive the game's menu, selection and paint screens through a simulated engine and check
 * what each screen shows, which level it loads, what it saves in PlayerPrefs and what it leaves on
 * the PasaSeleccionCar carrier. Each test builds only the objects a screen looks up by name or
 * tag, then advances time with Engine.Step or Play.Run and clicks buttons by their labels. Most
 * screen tests call Pasarela first, so the carrier and its PlayerPrefs defaults exist before the
 * screen's own first frame reads them.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using Xunit;

public class ScreensTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this resets the engine before each one; a
	/// level count of 8 makes levels 0 to 7 loadable unless a test lowers it before building a
	/// screen.
	/// </summary>
	public ScreensTests()
	{
		Engine.Reset();
		Application.levelCount = 8;
	}

	/// <summary>
	/// The object is named "Test", which the carrier test expects to be gone after a level load.
	/// </summary>
	private static GraphicTest PerformanceTest()
	{
		return new GameObject("Test").AddComponent<GraphicTest>();
	}

	private static GameObject Sound()
	{
		GameObject sound = new GameObject("LoadedSound");
		sound.AddComponent<AudioSource>();
		return sound;
	}

	// PasaVariables as the first screens leave it: its first frame has run.
	private static PasaSeleccionCar Pasarela()
	{
		// The performance test is created first so that, about three seconds later, the carrier
		// can store its result (see FirstRunWritesTheDefaultsAndStoresThePassedPerformance).
		PerformanceTest();
		GameObject pasa = new GameObject("PasaVariables");
		PasaSeleccionCar selection = pasa.AddComponent<PasaSeleccionCar>();
		pasa.AddComponent<InitPrefs>();
		pasa.AddComponent<DontDestroy>();
		// One frame lets InitPrefs write the defaults, or read the saved values, before any screen
		// is built.
		Engine.Step(0.02f);
		return selection;
	}

	private static MenuInicio StartScreen()
	{
		MenuInicio menu = new GameObject("Menu").AddComponent<MenuInicio>();
		// Level 1 is the level the start button is expected to load.
		menu.nextLevel = 1;
		menu.TestObject = PerformanceTest().gameObject;
		menu.loadedSound = Sound();
		Engine.Step(0.02f);
		return menu;
	}

	[Fact]
	public void StartScreenTestsPerformanceThenStartsTheNextLevel()
	{
		// With two levels, level 1 can load, so the menu shows the performance test and plays its
		// sound instead of the loading text.
		Application.levelCount = 2;
		MenuInicio menu = StartScreen();
		Assert.NotNull(Play.Shown("Testing Performance"));
		Assert.True(menu.loadedSound.audio.isPlaying);
		// The sound is stopped by hand, and running past three seconds checks that the menu does
		// not start it again.
		menu.loadedSound.audio.Stop();
		Play.Run(3.1f);
		Assert.False(menu.loadedSound.audio.isPlaying);
		Play.Click("start");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void StartScreenShowsLoadingWhileTheLevelCannotLoad()
	{
		// With one level, level 1 cannot load yet, so the menu shows "loading" with a 0 and plays
		// no sound.
		Application.levelCount = 1;
		MenuInicio menu = StartScreen();
		Assert.NotNull(Play.Shown("loading"));
		Assert.NotNull(Play.Shown("0"));
		Assert.Null(Play.Shown("Testing Performance"));
		Assert.False(menu.loadedSound.audio.isPlaying);
	}

	/// <summary>
	/// 0.02-second frames (50 fps) give performance 1 and 0.1-second frames (10 fps) give 0; the
	/// result is not ready at 2.9 seconds but is ready by 3.2.
	/// </summary>
	[Theory]
	[InlineData(0.02f, 1)]
	[InlineData(0.1f, 0)]
	public void PerformanceTestMeasuresTheFrameRate(float frame, int performance)
	{
		GraphicTest test = PerformanceTest();
		Play.Run(2.9f, frame);
		Assert.False(test.passTest);
		Play.Run(0.3f, frame);
		Assert.True(test.passTest);
		Assert.Equal(performance, test.performance);
	}

	[Fact]
	public void FirstRunWritesTheDefaultsAndStoresThePassedPerformance()
	{
		PasaSeleccionCar selection = Pasarela();
		Assert.True(PlayerPrefs.HasKey("PlayerTrack"));
		// First-run defaults checked here: an empty name, lap record 1000, body colour components
		// 0.5 and detail colour components 1.
		Assert.Equal("", PlayerPrefs.GetString("playerName"));
		Assert.Equal(1000f, PlayerPrefs.GetFloat("lapRecord2"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("bodyColorB1"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("detailColorR2"));
		// Performance is written only once the test passes; the default 0.02-second frames give 1,
		// which is also copied to the carrier.
		Assert.False(PlayerPrefs.HasKey("Performance"));
		Play.Run(3.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("Performance"));
		Assert.Equal(1, selection.performance);
	}

	[Fact]
	public void LaterRunReadsBackWhatWasSaved()
	{
		// Saved before the carrier exists, so InitPrefs reads these values back instead of writing
		// defaults, and the saved 0.2 body colour is not replaced by 0.5.
		PlayerPrefs.SetInt("PlayerPoints", 700);
		PlayerPrefs.SetString("playerName", "Ann");
		PlayerPrefs.SetFloat("bodyColorR0", 0.2f);
		PlayerPrefs.SetInt("Performance", 0);
		InitPrefs prefs = Pasarela().GetComponent<InitPrefs>();
		Assert.Equal(700, prefs.Points);
		Assert.Equal("Ann", prefs.playerName);
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("bodyColorR0"));
		Assert.Equal(0, prefs.performance);
	}

	[Fact]
	public void CarrierKeepsTheChoicesAcrossALevelLoadAndAddsUpPoints()
	{
		PasaSeleccionCar selection = Pasarela();
		GameObject pasa = selection.gameObject;
		// BroadcastMessage reaches every component on the carrier; the two SetPoints calls add up,
		// 10 + 5.5 = 15.5, and track 2 gives five laps.
		pasa.BroadcastMessage("SetSelectCar", 1);
		pasa.BroadcastMessage("SetSelectTrack", 2);
		pasa.BroadcastMessage("SetSelectDirection", 1);
		pasa.BroadcastMessage("SetSelectMode", 1);
		pasa.BroadcastMessage("SetPoints", 10);
		pasa.BroadcastMessage("SetPoints", 5.5f);
		// Performance is changed before the load so the carrier reads the new value on the next
		// level.
		PlayerPrefs.SetInt("Performance", 1);
		Application.LoadLevel(3);
		Engine.Step(0.02f);
		// The carrier survives the load through DontDestroy, while the "Test" object does not.
		Assert.Same(pasa, GameObject.Find("PasaVariables"));
		Assert.Null(GameObject.Find("Test"));
		Assert.Equal(new[] { 1, 2, 1, 1, 5 }, new[] { selection.pasaCar, selection.pasaTrack, selection.pasaDirection, selection.pasaMode, selection.totalLaps });
		// tempPoints is read dynamically through the Boo runtime.
		Assert.Equal(15.5f, RuntimeServices.GetProperty(selection, "tempPoints"));
		Assert.Equal(1, selection.performance);
	}

	[Fact]
	public void CarMinusOneKeepsTheLapsForAFrameThenBecomesCarZero()
	{
		PasaSeleccionCar selection = Pasarela();
		// Car 2 gives 7 laps. Car -1 becomes car 0 at once but keeps 7 laps for one frame; the
		// frame after that, the laps change to 3.
		selection.SendMessage("SetSelectCar", 2);
		Engine.Step(0.02f);
		Assert.Equal(7, selection.totalLaps);
		selection.SendMessage("SetSelectCar", -1);
		Engine.Step(0.02f);
		Assert.Equal(7, selection.totalLaps);
		Assert.Equal(0, selection.pasaCar);
		Engine.Step(0.02f);
		Assert.Equal(3, selection.totalLaps);
	}

	[Fact]
	public void ModeScreenNeedsAPlayerNameBeforeItSavesItAndContinues()
	{
		// Points are saved before the screen starts, so it shows 1234.
		PlayerPrefs.SetInt("PlayerPoints", 1234);
		PasaSeleccionCar selection = Pasarela();
		SelectMode mode = new GameObject("ModeScreen").AddComponent<SelectMode>();
		mode.nextLevel = 2;
		mode.loadedSound = Sound();
		Play.Run(0.04f);
		Assert.NotNull(Play.Shown("1234"));
		Assert.NotNull(Play.Shown("[ Instant Race ]"));
		// With an empty name, continue shows a warning and stays on level 0, although the mode has
		// already been set to 1.
		Play.Click("continue");
		Assert.NotNull(Play.Shown("Player name needed"));
		Assert.Equal(1, selection.pasaMode);
		Engine.Step(0.02f);
		Assert.Equal(0, Application.loadedLevel);
		// Clicking inside the text field focuses it before typing; the field keeps only the first
		// ten characters, "Alexander ".
		Rect field = Engine.Screen.Find(line => line.kind == "TextField").rect;
		Engine.Click(field.x + 5, field.y + 5);
		Engine.Type("Alexander the Great");
		Engine.Step(0.02f);
		Assert.Equal("Alexander ", Engine.Screen.Find(line => line.kind == "TextField").text);
		Play.Click("continue");
		Assert.Equal("Alexander ", PlayerPrefs.GetString("playerName"));
		Assert.Equal(2, Application.loadedLevel);
	}

	[Theory]
	[InlineData("back", 1, 0)]
	[InlineData("continue", 3, 2)]
	public void TrackScreenGoesBackOrSendsTheTrackAndContinues(string button, int level, int track)
	{
		PasaSeleccionCar selection = Pasarela();
		// The track is set before the screen's first frame and cleared afterwards, so "continue"
		// sending 2 shows the screen kept the track it read at start, while "back" sends nothing.
		selection.pasaTrack = 2;
		SelectTrack screen = new GameObject("TrackScreen").AddComponent<SelectTrack>();
		screen.nextLevel = 3;
		screen.loadedSound = Sound();
		Engine.Step(0.02f);
		selection.pasaTrack = 0;
		Play.Click(button);
		Assert.Equal(level, Application.loadedLevel);
		Assert.Equal(track, selection.pasaTrack);
		// FormatTime gives minutes:seconds:tenths without padding, for example 125 s becomes 2:5:0
		// and 19.6 s becomes 0:19:6.
		Assert.Equal("2:5:0 0:19:6 0:59:7", screen.FormatTime(125) + " " + screen.FormatTime(19.6f) + " " + screen.FormatTime(59.7f));
	}

	[Theory]
	[InlineData(0, LightRenderMode.ForceVertex, "Specular")]
	[InlineData(1, LightRenderMode.ForcePixel, "Reflective/Specular")]
	public void CarScreenFollowsPerformanceAndLoadsTheTracksLevel(int performance, LightRenderMode mode, string shader)
	{
		// Performance 0 means vertex lights and a plain Specular body; 1 keeps pixel lights and
		// the reflective shader. With track 2, continue clears the car to 0 and loads level 6.
		PlayerPrefs.SetInt("Performance", performance);
		PasaSeleccionCar selection = Pasarela();
		selection.pasaTrack = 2;
		selection.pasaCar = 1;
		Light sun = new GameObject("Luz Solar").AddComponent<Light>();
		Renderer body = new GameObject("Body").AddComponent<Renderer>();
		body.material.shader = Shader.Find("Reflective/Specular");
		new GameObject("CarScreen").AddComponent<SelectCar>().loadedSound = Sound();
		Engine.Step(0.02f);
		Assert.Equal(mode, sun.renderMode);
		Assert.Same(Shader.Find(shader), body.material.shader);
		Play.Click("continue");
		Assert.Equal(0, selection.pasaCar);
		Assert.Equal(6, Application.loadedLevel);
	}

	private static PaintScript PaintScreen()
	{
		// Four parts tagged "Color": part 0 takes the body colour, part 1 the centre colour, and
		// parts 2 and 3 the detail colour.
		for (int i = 0; i < 4; i++)
		{
			GameObject part = new GameObject("Part" + i);
			part.tag = "Color";
			part.AddComponent<Renderer>();
		}
		PaintScript paint = new GameObject("ExpoScripts").AddComponent<PaintScript>();
		Engine.Step(0.02f);
		return paint;
	}

	private static Color Part(int index)
	{
		// Relies on FindGameObjectsWithTag returning the parts in the order they were created.
		return GameObject.FindGameObjectsWithTag("Color")[index].renderer.material.color;
	}

	private static void Slide(float y, float value)
	{
		// Maps a value from 0 to 1 onto a 128-pixel slider starting at x 488, for example 0.25
		// clicks at x 520, with y offset 7 into the slider row.
		Engine.Click(488 + 128 * value, y + 7);
		Play.Run(0.04f);
	}

	[Fact]
	public void PaintScreenPaintsThePickedPartAndSavesItForThatCar()
	{
		PasaSeleccionCar selection = Pasarela();
		selection.pasaCar = 1;
		PaintScreen();
		// Parts start at the 0.5 grey default. Sliding body red writes bodyColorR1 for car 1 and
		// leaves car 0's value alone; reloading level 5 shows the saved colours are applied again,
		// with detail on both parts 2 and 3.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Part(0));
		Play.Click("BODY");
		Slide(100, 0.25f);
		Assert.Equal(0.25f, Part(0).r, 3);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("bodyColorR1"), 3);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("bodyColorR0"));
		Play.Click("DETAILS");
		Assert.Equal(Part(0), (Color)selection.bodyColor);
		Slide(120, 0.75f);
		Assert.Equal(0.75f, Part(3).g, 3);
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("detailColorG1"), 3);
		Application.LoadLevel(5);
		Engine.Step(0.02f);
		PaintScreen();
		Assert.Equal(0.25f, Part(0).r, 3);
		Assert.Equal(0.75f, Part(2).g, 3);
	}

	[Fact]
	public void ColorizePaintsAtRandomAndSavesTheColours()
	{
		Pasarela();
		PaintScreen();
		Play.Click("COLORIZE");
		Engine.Step(0.02f);
		// COLORIZE gives body and centre different colours and gives both detail parts the same
		// colour, saving each under car 0's keys.
		Assert.NotEqual(Part(0), Part(1));
		Assert.Equal(Part(2), Part(3));
		Assert.Equal(Part(1).b, PlayerPrefs.GetFloat("centerColorB0"));
		Assert.Equal(Part(2).r, PlayerPrefs.GetFloat("detailColorR0"));
	}

	[Fact]
	public void RandomPaintGivesEveryPartFromTheFourthOnOneColour()
	{
		RandomPaint paint = new GameObject("Car").AddComponent<RandomPaint>();
		// Of five parts, parts 3 and 4 must share one colour that is not white, while parts 0 and
		// 1 differ.
		paint.Parts = new Transform[5];
		for (int i = 0; i < 5; i++)
			(paint.Parts[i] = new GameObject("Part" + i).transform).gameObject.AddComponent<Renderer>();
		Engine.Step(0.02f);
		Color[] colours = System.Array.ConvertAll(paint.Parts, part => part.renderer.material.color);
		Assert.Equal(colours[3], colours[4]);
		Assert.NotEqual(colours[0], colours[1]);
		Assert.NotEqual(new Color(1, 1, 1), colours[3]);
	}
}
