/*
 * Keeps the tyre marks that skidding wheels leave, as a ring of maxMarks sections. AddSkidMark
 * stores one section (where, the ground's normal, how dark, and the section that it continues, or
 * -1 for a new mark) and returns its index, which the wheel hands back for its next section. Once
 * the ring is full, the oldest section is written over.
 */
using UnityEngine;

[System.Serializable]
public class Skidmarks : MonoBehaviour {
	public int maxMarks = 1024;
	public MarkSection[] sections;
	private int markIndex = 0;

	[System.Serializable]
	public class MarkSection {
		public Vector3 pos;
		public Vector3 normal;
		public float intensity;
		public int lastIndex;
	}

	void Awake (){
		sections = new MarkSection[maxMarks];
	}

	public int AddSkidMark (Vector3 pos, Vector3 normal, float intensity, int lastIndex){
		MarkSection section = new MarkSection();
		section.pos = pos;
		section.normal = normal;
		section.intensity = Mathf.Clamp01(intensity);
		section.lastIndex = lastIndex;
		int index = markIndex;
		sections[index] = section;
		markIndex = (markIndex + 1) % maxMarks;
		return index;
	}
}
