/*
 * Seeds and loads saved player progress through PlayerPrefs. Start reads each key when it exists
 * and otherwise writes a default, so the first run fills PlayerPrefs and every later run reads
 * back what was saved. The keys cover track, car, points, driver, name, three lap records, and the
 * red, green and blue channels of body, centre and detail colours for three sets. Update watches
 * the GraphicTest component on the object named Test and, once it reports passTest, copies its
 * performance value into the field and into the Performance key. Start must run before Update,
 * because Update casts the component that Start stored.
 */
using UnityEngine;

[System.Serializable]
public class InitPrefs : MonoBehaviour{
	public int availableTrack;
	public int availableCar;
	public int performance;
	public int Points;
	public int driver;
	public string playerName;
	public GameObject pasarela;
	/// <summary>
	/// Holds the GraphicTest component fetched in Start, typed as object, so Update casts it back
	/// to GraphicTest on every read.
	/// </summary>
	private object testScript;
	
	/// <summary>
	/// Each colour field has the same name as its PlayerPrefs key: the letter is the channel and
	/// the digit picks one of three sets. Because the fields are typed object, each float is boxed
	/// when assigned and must be unboxed with a float cast, which is why the SetFloat calls cast
	/// them back.
	/// </summary>
	private object bodyColorR0;
	private object bodyColorR1;
	private object bodyColorR2;
	private object bodyColorG0;
	private object bodyColorG1;
	private object bodyColorG2;
	private object bodyColorB0;
	private object bodyColorB1;
	private object bodyColorB2;
	
	/// <summary>
	/// Centre and detail channels default to 1.0 each, white, whereas body channels default to 0.5,
	/// mid grey.
	/// </summary>
	private object centerColorR0;
	private object centerColorR1;
	private object centerColorR2;
	private object centerColorG0;
	private object centerColorG1;
	private object centerColorG2;
	private object centerColorB0;
	private object centerColorB1;
	private object centerColorB2;
	
	private object detailColorR0;
	private object detailColorR1;
	private object detailColorR2;
	private object detailColorG0;
	private object detailColorG1;
	private object detailColorG2;
	private object detailColorB0;
	private object detailColorB1;
	private object detailColorB2;

	public void Start(){
		// GameObject.Find only sees active objects, so an active object named Test must be in the
		// scene when Start runs.
		GameObject findTest = GameObject.Find("Test");
		testScript = findTest.GetComponent("GraphicTest");
		
		// Every block below follows the same rule: read the saved value if the key exists, else
		// assign the default and write it, so the key exists from then on and the default is
		// written only once.
		if((PlayerPrefs.HasKey("PlayerTrack"))){
			availableTrack = PlayerPrefs.GetInt("PlayerTrack");
		}
		else {
			availableTrack = 0;
			PlayerPrefs.SetInt("PlayerTrack", availableTrack);
		}
		
		if((PlayerPrefs.HasKey("PlayerCar"))){
			availableCar = PlayerPrefs.GetInt("PlayerCar");
		}
		else {
			availableCar = 0;
			PlayerPrefs.SetInt("PlayerCar", availableCar);
		}

		if((PlayerPrefs.HasKey("PlayerPoints"))){
			Points = PlayerPrefs.GetInt("PlayerPoints");
		}
		else {
			Points = 0;
			PlayerPrefs.SetInt("PlayerPoints",Points);
		}
				
		if((PlayerPrefs.HasKey("PlayerDriver"))){
			driver = PlayerPrefs.GetInt("PlayerDriver");
		}
		else {
			driver = 0;
			PlayerPrefs.SetInt("PlayerDriver", driver);
		}
		
		if((PlayerPrefs.HasKey("playerName"))){
			playerName = PlayerPrefs.GetString("playerName");
		}
		else {
			playerName = "";
			PlayerPrefs.SetString("playerName", playerName);
		}
		
		// The three lap records are only seeded here, each defaulting to 1000.0; they live in
		// locals and are not kept after Start.
		float lapRecord0;
		if((PlayerPrefs.HasKey("lapRecord0"))){
			lapRecord0 = PlayerPrefs.GetFloat("lapRecord0");			
		}
		else {
			lapRecord0 = 1000.0f;
			PlayerPrefs.SetFloat("lapRecord0", lapRecord0);
		}
		
		float lapRecord1;
		if((PlayerPrefs.HasKey("lapRecord1"))){
			lapRecord1 = PlayerPrefs.GetFloat("lapRecord1");
		}
		else {
			lapRecord1 = 1000.0f;
			PlayerPrefs.SetFloat("lapRecord1", lapRecord1);
		}
		
		float lapRecord2;
		if((PlayerPrefs.HasKey("lapRecord2"))){
			lapRecord2 = PlayerPrefs.GetFloat("lapRecord2");
		}
		else {
			lapRecord2 = 1000.0f;
			PlayerPrefs.SetFloat("lapRecord2", lapRecord2);
		}
		// Unlike the other keys, Performance gets no default written: when it is absent, the field
		// keeps its inspector value until Update stores the tested one.
		if((PlayerPrefs.HasKey("Performance"))){
			performance = PlayerPrefs.GetInt("Performance");
		}
		
		//COLORES CARROS		
		if((PlayerPrefs.HasKey("bodyColorR0"))){
			bodyColorR0 = PlayerPrefs.GetFloat("bodyColorR0");
		}
		else {
			// 0.5f is boxed as a float, so the (float) cast on the next line unboxes it; a boxed
			// double or int would make that cast throw.
			bodyColorR0 = 0.5f;
			PlayerPrefs.SetFloat("bodyColorR0", ((float)(bodyColorR0)));
		}
		
		if((PlayerPrefs.HasKey("bodyColorG0"))){
			bodyColorG0 = PlayerPrefs.GetFloat("bodyColorG0");
		}
		else {
			bodyColorG0 = 0.5f;
			PlayerPrefs.SetFloat("bodyColorG0", ((float)(bodyColorG0)));
		}
		
		if((PlayerPrefs.HasKey("bodyColorB0"))){
			bodyColorB0 = PlayerPrefs.GetFloat("bodyColorB0");
		}
		else {
			bodyColorB0 = 0.5f;
			PlayerPrefs.SetFloat("bodyColorB0", ((float)(bodyColorB0)));
		}
		
		if((PlayerPrefs.HasKey("centerColorR0"))){
			centerColorR0 = PlayerPrefs.GetFloat("centerColorR0");
		}
		else {
			centerColorR0 = 1.0f;
			PlayerPrefs.SetFloat("centerColorR0", ((float)(centerColorR0)));
		}
		
		if((PlayerPrefs.HasKey("centerColorG0"))){
			centerColorG0 = PlayerPrefs.GetFloat("centerColorG0");
		}
		else {
			centerColorG0 = 1.0f;
			PlayerPrefs.SetFloat("centerColorG0", ((float)(centerColorG0)));
		}

		if((PlayerPrefs.HasKey("centerColorB0"))){
			centerColorB0 = PlayerPrefs.GetFloat("centerColorB0");
		}
		else {
			centerColorB0 = 1.0f;
			PlayerPrefs.SetFloat("centerColorB0", ((float)(centerColorB0)));
		}
		
		if((PlayerPrefs.HasKey("detailColorR0"))){
			detailColorR0 = PlayerPrefs.GetFloat("detailColorR0");
		}
		else {
			detailColorR0 = 1.0f;
			PlayerPrefs.SetFloat("detailColorR0", ((float)(detailColorR0)));
		}
		
		if((PlayerPrefs.HasKey("detailColorG0"))){
			detailColorG0 = PlayerPrefs.GetFloat("detailColorG0");
		}
		else {
			detailColorG0 = 1.0f;
			PlayerPrefs.SetFloat("detailColorG0", ((float)(detailColorG0)));
		}
		
		if((PlayerPrefs.HasKey("detailColorB0"))){
			detailColorB0 = PlayerPrefs.GetFloat("detailColorB0");
		}
		else {
			detailColorB0 = 1.0f;
			PlayerPrefs.SetFloat("detailColorB0", ((float)(detailColorB0)));
		}
		
		
		// Same pattern for the second colour set, whose keys end in 1, with the same defaults.
		if((PlayerPrefs.HasKey("bodyColorR1"))){
			bodyColorR1 = PlayerPrefs.GetFloat("bodyColorR1");
		}
		else {
			bodyColorR1 = 0.5f;
			PlayerPrefs.SetFloat("bodyColorR1", ((float)(bodyColorR1)));
		}
		
		if((PlayerPrefs.HasKey("bodyColorG1"))){
			bodyColorG1 = PlayerPrefs.GetFloat("bodyColorG1");
		}
		else {
			bodyColorG1 = 0.5f;
			PlayerPrefs.SetFloat("bodyColorG1", ((float)(bodyColorG1)));
		}
		
		if((PlayerPrefs.HasKey("bodyColorB1"))){
			bodyColorB1 = PlayerPrefs.GetFloat("bodyColorB1");
		}
		else {
			bodyColorB1 = 0.5f;
			PlayerPrefs.SetFloat("bodyColorB1", ((float)(bodyColorB1)));
		}
		
		if((PlayerPrefs.HasKey("centerColorR1"))){
			centerColorR1 = PlayerPrefs.GetFloat("centerColorR1");
		}
		else {
			centerColorR1 = 1.0f;
			PlayerPrefs.SetFloat("centerColorR1", ((float)(centerColorR1)));
		}
		
		if((PlayerPrefs.HasKey("centerColorG1"))){
			centerColorG1 = PlayerPrefs.GetFloat("centerColorG1");
		}
		else {
			centerColorG1 = 1.0f;
			PlayerPrefs.SetFloat("centerColorG1", ((float)(centerColorG1)));
		}

		if((PlayerPrefs.HasKey("centerColorB1"))){
			centerColorB1 = PlayerPrefs.GetFloat("centerColorB1");
		}
		else {
			centerColorB1 = 1.0f;
			PlayerPrefs.SetFloat("centerColorB1", ((float)(centerColorB1)));
		}
		
		if((PlayerPrefs.HasKey("detailColorR1"))){
			detailColorR1 = PlayerPrefs.GetFloat("detailColorR1");
		}
		else {
			detailColorR1 = 1.0f;
			PlayerPrefs.SetFloat("detailColorR1", ((float)(detailColorR1)));
		}
		
		if((PlayerPrefs.HasKey("detailColorG1"))){
			detailColorG1 = PlayerPrefs.GetFloat("detailColorG1");
		}
		else {
			detailColorG1 = 1.0f;
			PlayerPrefs.SetFloat("detailColorG1", ((float)(detailColorG1)));
		}
		
		if((PlayerPrefs.HasKey("detailColorB1"))){
			detailColorB1 = PlayerPrefs.GetFloat("detailColorB1");
		}
		else {
			detailColorB1 = 1.0f;
			PlayerPrefs.SetFloat("detailColorB1", ((float)(detailColorB1)));
		}
		
		// Third colour set, keys ending in 2.
		if((PlayerPrefs.HasKey("bodyColorR2"))){
			bodyColorR2 = PlayerPrefs.GetFloat("bodyColorR2");
		}
		else {
			bodyColorR2 = 0.5f;
			PlayerPrefs.SetFloat("bodyColorR2", ((float)(bodyColorR2)));
		}
		
		if((PlayerPrefs.HasKey("bodyColorG2"))){
			bodyColorG2 = PlayerPrefs.GetFloat("bodyColorG2");
		}
		else {
			bodyColorG2 = 0.5f;
			PlayerPrefs.SetFloat("bodyColorG2", ((float)(bodyColorG2)));
		}
		
		if((PlayerPrefs.HasKey("bodyColorB2"))){
			bodyColorB2 = PlayerPrefs.GetFloat("bodyColorB2");
		}
		else {
			bodyColorB2 = 0.5f;
			PlayerPrefs.SetFloat("bodyColorB2", ((float)(bodyColorB2)));
		}
		
		if((PlayerPrefs.HasKey("centerColorR2"))){
			centerColorR2 = PlayerPrefs.GetFloat("centerColorR2");
		}
		else {
			centerColorR2 = 1.0f;
			PlayerPrefs.SetFloat("centerColorR2", ((float)(centerColorR2)));
		}
		
		if((PlayerPrefs.HasKey("centerColorG2"))){
			centerColorG2 = PlayerPrefs.GetFloat("centerColorG2");
		}
		else {
			centerColorG2 = 1.0f;
			PlayerPrefs.SetFloat("centerColorG2", ((float)(centerColorG2)));
		}

		if((PlayerPrefs.HasKey("centerColorB2"))){
			centerColorB2 = PlayerPrefs.GetFloat("centerColorB2");
		}
		else {
			centerColorB2 = 1.0f;
			PlayerPrefs.SetFloat("centerColorB2", ((float)(centerColorB2)));
		}
		
		if((PlayerPrefs.HasKey("detailColorR2"))){
			detailColorR2 = PlayerPrefs.GetFloat("detailColorR2");
		}
		else {
			detailColorR2 = 1.0f;
			PlayerPrefs.SetFloat("detailColorR2", ((float)(detailColorR2)));
		}
		
		if((PlayerPrefs.HasKey("detailColorG2"))){
			detailColorG2 = PlayerPrefs.GetFloat("detailColorG2");
		}
		else {
			detailColorG2 = 1.0f;
			PlayerPrefs.SetFloat("detailColorG2", ((float)(detailColorG2)));
		}
		
		if((PlayerPrefs.HasKey("detailColorB2"))){
			detailColorB2 = PlayerPrefs.GetFloat("detailColorB2");
		}
		else {
			detailColorB2 = 1.0f;
			PlayerPrefs.SetFloat("detailColorB2", ((float)(detailColorB2)));
		}
		

	}
	
	/// <summary>
	/// Writes only when a passed test disagrees with the field: with a stored 1 and a test result
	/// of 2, the first passing frame sets and saves 2, and later frames see equal values and skip
	/// the write.
	/// </summary>
	public void Update(){
		if((((GraphicTest)testScript).passTest && (performance != ((GraphicTest)testScript).performance))){
			performance = ((GraphicTest)testScript).performance;
			PlayerPrefs.SetInt("Performance", performance);
		}
	}
	
	public void OnGUI(){
	}
	
	public void Main(){
	}

}
