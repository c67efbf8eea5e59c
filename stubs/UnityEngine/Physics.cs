// Stand-in for the Unity engine (UnityEngine), so that the game's scripts build and run without it:
// rays cast onto the meshes of MeshColliders, and the wheels' look at the ground under them.
// Nothing moves by itself: the host moves the bodies.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		/// <summary>
		/// Plain fields; Unity's Mesh.vertices and triangles return copies, so changing one element
		/// changes the mesh here, unlike in Unity.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Collider : Component
	{
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		private Vector3[] worldVertices;
		private Mesh placedMesh;
		internal Vector3[] centres;
		internal float[] radii;
		private Vector3 placedAt;
		private Quaternion turnedBy;

		// The mesh's vertices in world space, worked out again when the collider or its mesh has changed.
		internal Vector3[] WorldVertices()
		{
			Vector3 position = transform.position;
			Quaternion rotation = transform.rotation;
			if (placedMesh != sharedMesh || position != placedAt || !rotation.Equals(turnedBy))
			{
				worldVertices = new Vector3[sharedMesh.vertices.Length];
				for (int i = 0; i < worldVertices.Length; i++)
					worldVertices[i] = position + rotation * sharedMesh.vertices[i];
				int[] triangles = sharedMesh.triangles;
				centres = new Vector3[triangles.Length / 3];
				radii = new float[centres.Length];
				for (int i = 0; i < centres.Length; i++)
				{
					Vector3 a = worldVertices[triangles[3 * i]], b = worldVertices[triangles[3 * i + 1]], c = worldVertices[triangles[3 * i + 2]];
					centres[i] = (a + b + c) / 3;
					radii[i] = Mathf.Sqrt(System.Math.Max(System.Math.Max((a - centres[i]).sqrMagnitude, (b - centres[i]).sqrMagnitude), (c - centres[i]).sqrMagnitude));
				}
				placedMesh = sharedMesh;
				placedAt = position;
				turnedBy = rotation;
			}
			return worldVertices;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public int triangleIndex;

		public Transform transform { get { return collider.transform; } }
	}

	public struct JointSpring
	{
		public float spring, damper;
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public struct WheelHit
	{
		public Vector3 point, normal;
		public Collider collider;
		public float forwardSlip, sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		/// <summary>
		/// rpm is a field that the host sets; Unity's WheelCollider.rpm is read-only and comes from
		/// the simulation.
		/// </summary>
		public float rpm, motorTorque, brakeTorque, steerAngle, suspensionDistance, radius = 0.5f;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;

		/// <summary>The slips that the host's motion gives the next ground hits.</summary>
		public float forwardSlip, sidewaysSlip;

		// Casts down from the wheel's centre over its suspension and radius.
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			RaycastHit nearest = new RaycastHit();
			foreach (RaycastHit found in Physics.RaycastAll(transform.position, -transform.up, suspensionDistance + radius))
				if (nearest.collider == null || found.distance < nearest.distance)
					nearest = found;
			if (nearest.collider == null)
				return false;
			hit.point = nearest.point;
			hit.normal = nearest.normal;
			hit.collider = nearest.collider;
			hit.forwardSlip = forwardSlip;
			hit.sidewaysSlip = sidewaysSlip;
			return true;
		}

		public bool isGrounded
		{
			get
			{
				WheelHit hit;
				return GetGroundHit(out hit);
			}
		}
	}

	public static class Physics
	{
		// One hit a MeshCollider, its nearest, against both faces of each triangle in world space.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 ray = direction.normalized;
			// Only MeshColliders with a mesh can be hit here; Unity's RaycastAll also hits other
			// collider shapes.
			foreach (MeshCollider collider in Object.FindObjectsOfType(typeof(MeshCollider)))
			{
				if (collider.sharedMesh == null)
					continue;
				Vector3[] vertices = collider.WorldVertices();
				int[] triangles = collider.sharedMesh.triangles;
				RaycastHit nearest = new RaycastHit();
				for (int i = 0; i + 2 < triangles.Length; i += 3)
				{
					Vector3 toCentre = collider.centres[i / 3] - origin;
					float along = Vector3.Dot(toCentre, ray);
					if (toCentre.sqrMagnitude - along * along > collider.radii[i / 3] * collider.radii[i / 3])
						continue;
					Vector3 a = vertices[triangles[i]];
					Vector3 edge1 = vertices[triangles[i + 1]] - a;
					Vector3 edge2 = vertices[triangles[i + 2]] - a;
					Vector3 p = Vector3.Cross(ray, edge2);
					float determinant = Vector3.Dot(edge1, p);
					if (Mathf.Abs(determinant) < 1e-8f)
						continue;
					Vector3 s = origin - a;
					float u = Vector3.Dot(s, p) / determinant;
					Vector3 q = Vector3.Cross(s, edge1);
					float v = Vector3.Dot(ray, q) / determinant;
					float t = Vector3.Dot(edge2, q) / determinant;
					if (u < 0 || v < 0 || u + v > 1 || t < 0 || t > distance || (nearest.collider != null && t >= nearest.distance))
						continue;
					Vector3 normal = Vector3.Cross(edge1, edge2).normalized;
					nearest = new RaycastHit { point = origin + ray * t, normal = Vector3.Dot(normal, ray) > 0 ? -normal : normal, distance = t, collider = collider, triangleIndex = i / 3 };
				}
				if (nearest.collider != null)
					hits.Add(nearest);
			}
			return hits.ToArray();
		}
	}
}
