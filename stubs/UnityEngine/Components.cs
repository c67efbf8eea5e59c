// Stand-in for the Unity engine (UnityEngine), so that the game's scripts build and run without it:
// components and assets that only keep their values. No physics, sound or drawing is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public enum LightRenderMode { Auto, ForcePixel, ForceVertex }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass, force;
		public float mass = 1, drag, angularDrag;
		public RigidbodyInterpolation interpolation;
		public bool freezeRotation;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>
		/// Forces just sum into force, and velocity stays as it is; Unity applies them to the body
		/// in its physics step.
		/// </summary>
		public void AddForce(Vector3 added)
		{
			force += added;
		}

		public void Sleep()
		{
			velocity = angularVelocity = Vector3.zero;
		}
	}

	public class Collision
	{
		public Rigidbody rigidbody;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, rolloffFactor = 1;
		public bool loop;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// No sound plays, and isPlaying stays true until Stop; in Unity it turns false when a clip
		/// that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component
	{
		public Vector3 localVelocity, worldVelocity;
		public float minEmission, maxEmission, minSize, maxSize;

		/// <summary>How many times Emit was called.</summary>
		public int emitted;

		public void Emit() { emitted++; }
	}

	public class AnimationState
	{
		public float normalizedTime;
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				// A name the animation does not hold gets a new state here, where Unity gives
				// null.
				if (!states.TryGetValue(name, out state))
					states[name] = state = new AnimationState();
				return state;
			}
		}
	}

	public class Light : Behaviour
	{
		public LightRenderMode renderMode;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType(typeof(Camera)))
					if (camera.enabled && camera.tag == "MainCamera")
						return camera;
				return null;
			}
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Font : Object
	{
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		// One shader a name, so that the same name gives the same object.
		public static Shader Find(string name)
		{
			Shader shader;
			// Any name gives a shader here; Unity's Find gives null for a shader it cannot find.
			if (!shaders.TryGetValue(name, out shader))
				shaders[name] = shader = new Shader { name = name };
			return shader;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Color color = new Color(1, 1, 1);
		public Shader shader;
		public Texture mainTexture;

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 offset;
			offsets.TryGetValue(propertyName, out offset);
			return offset;
		}
	}

	public class Renderer : Component
	{
		private Material ownMaterial;
		public bool receiveShadows = true, castShadows = true;

		// The renderer's own material, made on first use as the engine does.
		public Material material
		{
			get { return ownMaterial ?? (ownMaterial = new Material()); }
			set { ownMaterial = value; }
		}
	}

	public class Projector : Behaviour
	{
		public Material material;
	}

	public static class QualitySettings
	{
		public static bool softVegetation = true;
	}

	public static class RenderSettings
	{
		public static float fogDensity;
	}

	public class TerrainData : Object
	{
		/// <summary>The heightmap, float[height, width], each sample 0 to 1 of size.y.</summary>
		public float[,] heights = new float[0, 0];
		public Vector3 size;

		public int heightmapWidth { get { return heights.GetLength(1); } }
		public int heightmapHeight { get { return heights.GetLength(0); } }

		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			float[,] part = new float[height, width];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					part[y, x] = heights[yBase + y, xBase + x];
			return part;
		}

		public void SetHeights(int xBase, int yBase, float[,] part)
		{
			for (int y = 0; y < part.GetLength(0); y++)
				for (int x = 0; x < part.GetLength(1); x++)
					heights[yBase + y, xBase + x] = part[y, x];
		}
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;

		public static Terrain activeTerrain
		{
			get { return (Terrain)FindObjectOfType(typeof(Terrain)); }
		}
	}
}
