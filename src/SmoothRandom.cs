/*
 * Smooth noise for things that wobble. GetVector3 gives three values in 0..1 that drift with
 * Time.time times speed, each from its own offset along the noise, and change a little from one
 * frame to the next, never at a jump: random values at whole steps, eased between.
 */
using UnityEngine;

public class SmoothRandom {

	public static Vector3 GetVector3 (float speed){
		float time = Time.time * speed;
		return new Vector3(Noise(time), Noise(time + 100), Noise(time + 200));
	}

	private static float Noise (float x){
		int step = (int)System.Math.Floor(x);
		float f = x - step;
		f = f * f * (3 - 2 * f);
		return Mathf.Lerp(Lattice(step), Lattice(step + 1), f);
	}

	// A value in 0..1 that is the same for the same step.
	private static float Lattice (int step){
		unchecked {
			uint h = (uint)step * 2654435761u;
			h ^= h >> 15;
			h *= 2246822519u;
			h ^= h >> 13;
			return (h & 0xFFFF) / 65535f;
		}
	}
}
