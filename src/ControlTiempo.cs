/*
 * Runs a race scene: it holds the racers still through a countdown, ranks them every frame, and
 * fills GUIText labels with lap time, points, position and lap count. It also plays a timed queue
 * of short messages, handles pause and slow motion, and saves points, lap records and unlocks to
 * PlayerPrefs once the player's lap count reaches the chosen total. Start reads track, car,
 * direction, mode and lap total from a component on the PasaVariables object. Each Update first
 * calls ControlRacePositions, which also copies the player's timing values from contador, then
 * refreshes the labels, then lets lanzaMensaje advance the queue.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ControlTiempo : MonoBehaviour
{
	public float startTime;

	/// <summary>
	/// Whole-second Time.time after which lanzaMensaje may advance the queue; the int cast drops
	/// the fraction, so a message lasts a little under three seconds.
	/// </summary>
	private int tiempoMensaje;

	/// <summary>
	/// Text table shared by the message queue and OnGUI: index 0 is empty, 1 to 12 are race
	/// messages, 13 to 15 track names, 16 to 18 car names, 19 and 20 direction names.
	/// </summary>
	private object mensajes;

	private int mensaje;

	/// <summary>
	/// Queue of indices into mensajes; its head is what mensajeRotulo shows, and 0 shows the empty
	/// string.
	/// </summary>
	private object listaMensajes;

	/// <summary>
	/// 0 during the countdown, set to 1 once the start time passes so the countdown block stops
	/// running.
	/// </summary>
	private object raceStarted;

	public GameObject[] racers;

	private object RacersPositions;

	private object RacersPositionsSorted;

	private object LapList;

	public GameObject greyScreen;

	public Transform initPos;

	private object RacersLap;

	private object RacersLapSorted;

	private object StartPanel;

	public GUIText timeRotulo;

	public GUIText lapTime;

	public GUIText mensajeRotulo;

	public GUIText lapCounter;

	public GUIText Raceposition;

	public GUIText BestLapTime;

	/// <summary>
	/// Player's lap as copied each frame from the contador timing component; finishing is detected
	/// when it equals totalLaps.
	/// </summary>
	private int playerLap;

	private float bestLap;

	private object tiempo;

	private float tiempoRecord;

	private object startRace;

	private object finishRace;

	public GameObject contador;

	private float tiempoVuelta;

	private int win;

	private object racerScript;

	private object racerScript1;

	private object startRaceTime;

	private object lap;

	private object SumPoints;

	private float interval;

	private float timeLeft;

	public object pasarela;

	public int activeTrack;

	public int activeCar;

	public int activeDirection;

	public int totalLaps;

	private bool StartFinish;

	private object positionPrint;

	private object availableCar;

	private object availableTrack;

	private object gameMode;

	/// <summary>
	/// Set to 1 after the first recordResults call so PlayerPrefs are updated once per race.
	/// </summary>
	private int resultsRecorded;

	public Font sfSport;

	public Font BugFont2;

	private bool paused;

	public GUISkin Skin;

	private object carPlayer;

	private object MaxLap;

	/// <summary>
	/// Number of racers currently on the highest lap, used to shift positions in
	/// ControlRacePositions.
	/// </summary>
	private object factorPosition;

	private object refreshPositionTime;

	/// <summary>
	/// Seconds accumulated before the start; it delays the countdown and limits the info box to the
	/// first second.
	/// </summary>
	private object interpolatorTime;

	private object actualPosition;

	public object targetCar;

	public ControlTiempo()
	{
		startTime = 5f;
		tiempoMensaje = 0;
		playerLap = 0;
		bestLap = 0f;
		tiempoRecord = 0f;
		tiempoVuelta = 0f;
		win = 0;
		interval = 1f;
		StartFinish = true;
		resultsRecorded = 0;
		paused = false;
	}

	/// <summary>
	/// Awake sends StartRaceAll with false to every racer so none moves before the countdown ends.
	/// The queue starts as [0], so the label is blank and the first real message waits at least
	/// three seconds.
	/// </summary>
	public virtual void Awake()
	{
		startRace = false;
		for (int i = 0; i < racers.Length; i++)
		{
			racerScript = racers[i].GetComponent("CarAI_V3_K");
			racers[i].BroadcastMessage("StartRaceAll", startRace);
		}
		carPlayer = 0;
		raceStarted = 0;
		RacersPositions = new UnityScript.Lang.Array();
		RacersPositionsSorted = new UnityScript.Lang.Array();
		LapList = new UnityScript.Lang.Array();
		interpolatorTime = 0f;
		factorPosition = 0;
		greyScreen.active = false;
		mensajes = new UnityScript.Lang.Array(string.Empty, "GO", "YOU LOOSE", "YOU WIN", "GET YOUR LAP", "OUT OF THE TRACK", "POSITION ONE\nX2 POINTS", "LAST LAP", "Finish", "New Track Available", "New Car Available", "POSITION ONE\nX4 POINTS", "POSITION ONE\nX6 POINTS", "B Ring", "Twister one", "Twister Two", "BR 320", "BR 370 ST", "BR 467 ST", "Normal", "Reverse");
		listaMensajes = new UnityScript.Lang.Array();
		UnityRuntimeServices.Invoke(listaMensajes, "Add", new object[1] { 0 }, typeof(MonoBehaviour));
		tiempoMensaje = (int)(Time.time + 3f);
		startRaceTime = Time.time + startTime;
		finishRace = false;
		lapCounter.text = "0/0";
		SumPoints = 0;
		refreshPositionTime = 0;
		targetCar = 0;
	}

	public virtual void Start()
	{
		resultsRecorded = 0;
		pasarela = GameObject.Find("PasaVariables");
		// The chosen track, car, direction, mode and lap count are read by name from the
		// PasaSeleccionCar component, so those member names must stay in step with it.
		object selection = UnityRuntimeServices.Invoke(pasarela, "GetComponent", new object[1] { "PasaSeleccionCar" }, typeof(MonoBehaviour));
		activeTrack = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(selection, "pasaTrack"));
		activeCar = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(selection, "pasaCar"));
		activeDirection = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(selection, "pasaDirection"));
		gameMode = RuntimeServices.GetProperty(selection, "pasaMode");
		totalLaps = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(selection, "totalLaps"));
		// Overwritten on the first ControlRacePositions call, which uses this field as scratch
		// space for each racer's lap.
		lap = -1;
		if (activeDirection == 1)
		{
			// Direction 1 turns the start transform 180 degrees about its vertical axis.
			initPos.Rotate(0f, 180f, 0f);
		}
		// When a key is missing, the field stays null instead of taking a default.
		if (PlayerPrefs.HasKey("PlayerCar"))
		{
			availableCar = PlayerPrefs.GetInt("PlayerCar");
		}
		if (PlayerPrefs.HasKey("PlayerTrack"))
		{
			availableTrack = PlayerPrefs.GetInt("PlayerTrack");
		}
	}

	public virtual void Update()
	{
		if (RuntimeServices.EqualityOperator(raceStarted, 0))
		{
			interpolatorTime = RuntimeServices.InvokeBinaryOperator("op_Addition", interpolatorTime, Time.deltaTime);
			// While under 11 seconds have accumulated, the start time keeps moving forward, so
			// with startTime 5 the race starts about 16 seconds of scaled time after the scene
			// begins.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", interpolatorTime, 11)))
			{
				startRaceTime = Time.time + startTime;
			}
			// The label shows 4 until ControlRacePositions assigns a real value.
			positionPrint = 4;
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Time.time, startRaceTime)))
			{
				win = 0;
				startRace = true;
				mensajeRotulo.font = sfSport;
				// Queues "GO" (index 1) behind whatever is showing.
				UnityRuntimeServices.Invoke(listaMensajes, "Add", new object[1] { 1 }, typeof(MonoBehaviour));
				raceStarted = 1;
			}
			// Sent every countdown frame, so racers get false until the frame the start time
			// passes and true from then on.
			for (int i = 0; i < racers.Length; i++)
			{
				racers[i].BroadcastMessage("StartRaceAll", startRace);
			}
		}
		ControlRacePositions();
		// Messages 9 and 10 (unlock notices) use BugFont2; every other message uses sfSport.
		if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(this, "mensajes", new object[1] { RuntimeServices.GetSlice(this, "listaMensajes", new object[1] { 0 }) }), RuntimeServices.GetSlice(this, "mensajes", new object[1] { 9 })) || RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(this, "mensajes", new object[1] { RuntimeServices.GetSlice(this, "listaMensajes", new object[1] { 0 }) }), RuntimeServices.GetSlice(this, "mensajes", new object[1] { 10 })))
		{
			mensajeRotulo.font = BugFont2;
			mensajeRotulo.text = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(this, "mensajes", new object[1] { RuntimeServices.GetSlice(this, "listaMensajes", new object[1] { 0 }) }), typeof(string));
		}
		else
		{
			mensajeRotulo.font = sfSport;
			mensajeRotulo.text = (string)RuntimeServices.Coerce(RuntimeServices.GetSlice(this, "mensajes", new object[1] { RuntimeServices.GetSlice(this, "listaMensajes", new object[1] { 0 }) }), typeof(string));
		}
		if (StartFinish)
		{
			// StartFinish is cleared right after, so the final labels, the "Finish" message and
			// recordResults happen in one frame only.
			if (playerLap == totalLaps)
			{
				finishRace = true;
				BestLapTime.text = FormatTime(bestLap);
				lapTime.text = FormatTime(tiempoRecord);
				Raceposition.text = positionPrint.ToString();
				timeRotulo.text = SumPoints.ToString();
				UnityRuntimeServices.Invoke(listaMensajes, "Add", new object[1] { 8 }, typeof(MonoBehaviour));
				recordResults();
				StartFinish = false;
			}
			else
			{
				tiempo = FormatTime(tiempoVuelta);
				lapTime.text = (string)RuntimeServices.Coerce(tiempo, typeof(string));
				// Lap time updates every frame, but the other labels refresh at most once a
				// second.
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Time.time, refreshPositionTime)))
				{
					BestLapTime.text = FormatTime(bestLap);
					timeRotulo.text = SumPoints.ToString();
					refreshPositionTime = Time.time + 1f;
					Raceposition.text = positionPrint.ToString();
					if (playerLap < 0)
					{
						lapCounter.text = "0/" + totalLaps.ToString();
					}
					else
					{
						// Shown one higher than the stored lap: playerLap 0 with totalLaps 3 reads
						// "1/3".
						int displayLap = playerLap + 1;
						lapCounter.text = displayLap.ToString() + "/" + totalLaps.ToString();
					}
				}
			}
		}
		lanzaMensaje();
		// Mode 1 allows pause and slow motion; any other mode only listens for the Escape axis,
		// which loads scene 1.
		if (RuntimeServices.EqualityOperator(gameMode, 1))
		{
			if (Input.GetKeyDown("p"))
			{
				if (!paused)
				{
					paused = true;
					// A timeScale of 0 stops scaled time, so the countdown and race stop until the
					// key is pressed again.
					Time.timeScale = 0f;
					greyScreen.active = true;
				}
				else
				{
					paused = false;
					Time.timeScale = 1f;
					greyScreen.active = false;
				}
			}
			if (Input.GetKeyDown("t"))
			{
				if (Time.timeScale == 1f)
				{
					Time.timeScale = 0.5f;
				}
				else
				{
					Time.timeScale = 1f;
				}
			}
		}
		else if (Input.GetAxis("Escape") != 0f)
		{
			Application.LoadLevel(1);
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = Skin;
		// Names come from offsets into mensajes: activeTrack 1 picks index 14, activeCar 0 picks
		// index 16, activeDirection 1 picks index 20.
		object pTrack = RuntimeServices.GetSlice(this, "mensajes", new object[1] { activeTrack + 13 });
		object pCar = RuntimeServices.GetSlice(this, "mensajes", new object[1] { activeCar + 16 });
		object pD = RuntimeServices.GetSlice(this, "mensajes", new object[1] { activeDirection + 19 });
		string pLaps = totalLaps.ToString();
		// The course summary shows only during the first second of the scene and is hidden while
		// paused.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", interpolatorTime, 1)) && !paused)
		{
			GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 45, 200f, 90f), string.Empty);
			UnityRuntimeServices.Invoke(typeof(GUI), "Box", new object[3]
			{
				new Rect(Screen.width / 2 - 100, Screen.height / 2 - 25, 200f, 50f),
				RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", "Course: ", pTrack), "\nCar: "), pCar), "\nDirection: "), pD), "\nLaps: "), pLaps),
				"SimpleText3"
			}, typeof(MonoBehaviour));
		}
		if (RuntimeServices.EqualityOperator(gameMode, 1))
		{
			// After the finish, the grey screen and menu buttons stay up until one is pressed.
			if (RuntimeServices.EqualityOperator(finishRace, true))
			{
				greyScreen.active = true;
				if (GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 60, 300f, 50f), "Go to Menu"))
				{
					// Time.timeScale stays set across scene loads, so it is reset to 1 to undo a
					// pause.
					Time.timeScale = 1f;
					Application.LoadLevel(1);
				}
				if (GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height / 2 + 20, 300f, 50f), "Restart Race"))
				{
					Application.LoadLevel(Application.loadedLevel);
					paused = false;
					Time.timeScale = 1f;
				}
			}
			else if (paused)
			{
				GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 75, 300f, 150f), "paused", "label3");
				if (GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 60, 300f, 50f), "Go to Menu"))
				{
					Time.timeScale = 1f;
					Application.LoadLevel(1);
				}
				if (GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height / 2 + 20, 300f, 50f), "Restart Race"))
				{
					Application.LoadLevel(Application.loadedLevel);
					paused = false;
					Time.timeScale = 1f;
				}
			}
		}
	}

	/// <summary>
	/// Called from Update on the finishing frame. It unlocks a track on a first-place finish, adds
	/// this race's points to the saved total, keeps the lower best lap for tracks 0 to 2, and
	/// unlocks one car when the new total passes a threshold.
	/// </summary>
	public virtual void recordResults()
	{
		if (resultsRecorded == 0)
		{
			// A win while fewer than two tracks are unlocked sets the unlock level to the current
			// track plus one and queues message 9.
			if (RuntimeServices.EqualityOperator(positionPrint, 1) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", availableTrack, 2)))
			{
				availableTrack = activeTrack + 1;
				PlayerPrefs.DeleteKey("PlayerTrack");
				PlayerPrefs.SetInt("PlayerTrack", RuntimeServices.UnboxInt32(availableTrack));
				UnityRuntimeServices.Invoke(listaMensajes, "Add", new object[1] { 9 }, typeof(MonoBehaviour));
			}
			// GetInt returns 0 when the key is absent, so the first race starts from zero points.
			int storedPoints = PlayerPrefs.GetInt("PlayerPoints");
			object totalPoints = RuntimeServices.InvokeBinaryOperator("op_Addition", SumPoints, storedPoints);
			PlayerPrefs.DeleteKey("PlayerPoints");
			PlayerPrefs.SetInt("PlayerPoints", RuntimeServices.UnboxInt32(totalPoints));
			if (activeTrack == 0)
			{
				float record0 = PlayerPrefs.GetFloat("lapRecord0");
				if (bestLap < record0)
				{
					PlayerPrefs.DeleteKey("lapRecord0");
					PlayerPrefs.SetFloat("lapRecord0", bestLap);
				}
			}
			if (activeTrack == 1)
			{
				float record1 = PlayerPrefs.GetFloat("lapRecord1");
				if (bestLap < record1)
				{
					PlayerPrefs.DeleteKey("lapRecord1");
					PlayerPrefs.SetFloat("lapRecord1", bestLap);
				}
			}
			if (activeTrack == 2)
			{
				float record2 = PlayerPrefs.GetFloat("lapRecord2");
				if (bestLap < record2)
				{
					PlayerPrefs.DeleteKey("lapRecord2");
					PlayerPrefs.SetFloat("lapRecord2", bestLap);
				}
			}
			// The else-if unlocks at most one car per race: with car level 0, a stored 45000 plus
			// 6000 gives 51000, which raises the level to 1 and queues message 10.
			if (RuntimeServices.EqualityOperator(availableCar, 0) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", totalPoints, 49999)))
			{
				availableCar = RuntimeServices.InvokeBinaryOperator("op_Addition", availableCar, 1);
				PlayerPrefs.DeleteKey("PlayerCar");
				PlayerPrefs.SetInt("PlayerCar", RuntimeServices.UnboxInt32(availableCar));
				UnityRuntimeServices.Invoke(listaMensajes, "Add", new object[1] { 10 }, typeof(MonoBehaviour));
			}
			else if (RuntimeServices.EqualityOperator(availableCar, 1) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", totalPoints, 99999)))
			{
				availableCar = RuntimeServices.InvokeBinaryOperator("op_Addition", availableCar, 1);
				PlayerPrefs.DeleteKey("PlayerCar");
				PlayerPrefs.SetInt("PlayerCar", RuntimeServices.UnboxInt32(availableCar));
				UnityRuntimeServices.Invoke(listaMensajes, "Add", new object[1] { 10 }, typeof(MonoBehaviour));
			}
			resultsRecorded = 1;
		}
	}

	/// <summary>
	/// Each advance keeps one 0 near the tail of the queue and drops the head. For [0,1] after "GO"
	/// is queued, no non-head 0 exists, so a 0 is appended, giving [0,1,0], and the shift leaves
	/// [1,0], so "GO" shows for about three seconds.
	/// </summary>
	public virtual void lanzaMensaje()
	{
		// With a single entry there is nothing waiting, so the queue is left unchanged.
		if (Time.time > (float)tiempoMensaje && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.GetProperty(listaMensajes, "length"), 1)))
		{
			int emptyIndex = 0;
			int i = 0;
			while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, RuntimeServices.GetProperty(listaMensajes, "length"))))
			{
				if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(this, "listaMensajes", new object[1] { i }), 0))
				{
					emptyIndex = i;
				}
				i++;
			}
			// The last 0 after the head is moved to the tail: [1,0] becomes [1,0] again, and the
			// shift then leaves [0].
			if (emptyIndex > 0)
			{
				UnityRuntimeServices.Invoke(listaMensajes, "RemoveAt", new object[1] { emptyIndex }, typeof(MonoBehaviour));
				UnityRuntimeServices.Invoke(listaMensajes, "Add", new object[1] { 0 }, typeof(MonoBehaviour));
				emptyIndex = 0;
			}
			else
			{
				UnityRuntimeServices.Invoke(listaMensajes, "Add", new object[1] { 0 }, typeof(MonoBehaviour));
			}
			UnityRuntimeServices.Invoke(listaMensajes, "Shift", new object[0], typeof(MonoBehaviour));
			// A blank head lets the next queued message appear on the next eligible frame; any
			// other head keeps the text for about three seconds.
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(this, "listaMensajes", new object[1] { 0 }), 0))
			{
				tiempoMensaje = (int)Time.time;
			}
			else
			{
				tiempoMensaje = (int)(Time.time + 3f);
			}
		}
	}

	/// <summary>
	/// Reads each racer's Raceposition value and lap, sorts both lists in descending order, and
	/// sends every racer a SetRacePosition rank. The three scratch lists are emptied before and
	/// after, so they hold data only during this call.
	/// </summary>
	public virtual void ControlRacePositions()
	{
		UnityRuntimeServices.Invoke(RacersPositions, "Clear", new object[0], typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(RacersPositionsSorted, "Clear", new object[0], typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(LapList, "Clear", new object[0], typeof(MonoBehaviour));
		// The contador timing component supplies the player's lap time, record, best lap, points,
		// start state and lap; Update relies on these copies.
		tiempoVuelta = RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(contador.GetComponent("tiempoVuelta"), "lapTime"));
		tiempoRecord = RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(contador.GetComponent("tiempoVuelta"), "tiempoRecord"));
		bestLap = RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(contador.GetComponent("tiempoVuelta"), "bestLap"));
		SumPoints = RuntimeServices.GetProperty(contador.GetComponent("tiempoVuelta"), "tempPoints");
		StartPanel = RuntimeServices.GetProperty(contador.GetComponent("tiempoVuelta"), "start");
		playerLap = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(contador.GetComponent("tiempoVuelta"), "lap"));
		for (int k = 0; k < racers.Length; k++)
		{
			object value = RuntimeServices.GetProperty(racers[k].GetComponent("CarAI_V3_K"), "Raceposition");
			UnityRuntimeServices.Invoke(RacersPositions, "Add", new object[1] { value }, typeof(MonoBehaviour));
			UnityRuntimeServices.Invoke(RacersPositionsSorted, "Add", new object[1] { value }, typeof(MonoBehaviour));
			lap = RuntimeServices.GetProperty(racers[k].GetComponent("tiempoVuelta"), "lap");
			UnityRuntimeServices.Invoke(LapList, "Add", new object[1] { lap }, typeof(MonoBehaviour));
		}
		UnityRuntimeServices.Invoke(RacersPositionsSorted, "Sort", new object[0], typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(RacersPositionsSorted, "Reverse", new object[0], typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(LapList, "Sort", new object[0], typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(LapList, "Reverse", new object[0], typeof(MonoBehaviour));
		// After the descending sort, index 0 is the highest lap among all racers.
		MaxLap = RuntimeServices.GetSlice(this, "LapList", new object[1] { 0 });
		factorPosition = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(LapList);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (RuntimeServices.EqualityOperator(current, MaxLap))
			{
				factorPosition = RuntimeServices.InvokeBinaryOperator("op_Addition", factorPosition, 1);
			}
		}
		for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, RuntimeServices.GetProperty(RacersPositionsSorted, "length"))); i++)
		{
			int j = 0;
			while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", j, RuntimeServices.GetProperty(RacersPositions, "length"))))
			{
				// Racers are matched to ranks by equal Raceposition values, so racers with equal
				// values are all given the same rank.
				if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(this, "RacersPositionsSorted", new object[1] { i }), RuntimeServices.GetSlice(this, "RacersPositions", new object[1] { j })))
				{
					// With 4 racers, 2 of them on MaxLap at sorted indices 2 and 3, they get
					// 3-4+2=1 and 4-4+2=2. Racers at indices 0 and 1 get 1+2=3 and 2+2=4. When
					// every racer is on MaxLap, the rank is just i+1.
					if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(racers[j].GetComponent("tiempoVuelta"), "lap"), MaxLap))
					{
						actualPosition = RuntimeServices.InvokeBinaryOperator("op_Addition", i + 1 - racers.Length, factorPosition);
					}
					else
					{
						actualPosition = RuntimeServices.InvokeBinaryOperator("op_Addition", i + 1, factorPosition);
					}
					// Racer 0 supplies the position shown on the Raceposition label and used for
					// the track unlock.
					if (j == 0)
					{
						positionPrint = actualPosition;
					}
					racers[j].BroadcastMessage("SetRacePosition", actualPosition);
					// Records the index of the racer currently ranked first.
					if (RuntimeServices.EqualityOperator(actualPosition, 1))
					{
						targetCar = j;
					}
				}
				j++;
			}
		}
		UnityRuntimeServices.Invoke(RacersPositions, "Clear", new object[0], typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(RacersPositionsSorted, "Clear", new object[0], typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(LapList, "Clear", new object[0], typeof(MonoBehaviour));
	}

	/// <summary>
	/// Returns minutes, seconds and tenths joined by colons: 75.36 gives 75 whole seconds, so 1
	/// minute and 15 seconds, and 753 tenths, of which the last digit is 3, giving "1:15:3".
	/// </summary>
	public virtual string FormatTime(object time)
	{
		int totalSeconds = (int)RuntimeServices.UnboxSingle(time);
		int minutes = totalSeconds / 60;
		int seconds = totalSeconds % 60;
		int tenths = (int)RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", time, 10));
		tenths %= 10;
		string text = minutes.ToString() + ":";
		text = text + seconds.ToString();
		return text + ":" + tenths.ToString();
	}

	public virtual void Main()
	{
	}
}
