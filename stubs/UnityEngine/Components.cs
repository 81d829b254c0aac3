// Stand-in for the Unity engine (UnityEngine), which can't be had here: the built-in components
// that the game's scripts use (rendering, physics, sound, animation), written from their callers.
// Nothing is drawn or heard; colliders, triggers, raycasts and rigidbodies do their work.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { }
		public Material(Material source)
		{
			color = source.color;
			colors = new Dictionary<string, Color>(source.colors);
		}

		/// <summary>
		/// SetColor only records the value and leaves color as it was, whereas in Unity setting the
		/// main colour property by name changes material.color.
		/// </summary>
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
	}

	/// <summary>Each renderer has a material of its own; a copied renderer gets a copy of it.</summary>
	public class Renderer : Component
	{
		Material _material;
		public Material material
		{
			get { return _material ?? (_material = new Material()); }
			set { _material = value; }
		}

		internal override Component Clone()
		{
			var c = (Renderer)base.Clone();
			c._material = new Material(material);
			return c;
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class ParticleEmitter : Component { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class AudioClip : Object
	{
		public readonly string name;
		public readonly float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		/// <summary>The last clip played with PlayOneShot (the stand-in's record of what was heard).</summary>
		public AudioClip lastOneShot;

		// Nothing is heard: the source keeps the clip it plays.
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	/// <summary>Clips are blank placeholders of one fixed length, played in scaled time.</summary>
	public class Animation : Component
	{
		const float ClipLength = 0.3f;
		float end;

		public void Play(string name) { end = Time.time + ClipLength; }
		public void CrossFade(string name) { Play(name); }
		public bool isPlaying { get { return Time.time < end; } }
	}

	public class AnimationCurve { }

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
	}

	public class Collider : Component
	{
		public bool enabled = true;

		/// <summary>The distance along a unit ray to this collider, with the surface normal there.</summary>
		internal virtual bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			distance = 0;
			normal = Vector3.zero;
			return false;
		}

		internal static bool CastSphere(Vector3 origin, Vector3 dir, Vector3 center, float radius, out float distance)
		{
			Vector3 m = origin - center;
			float b = Vector3.Dot(m, dir), c = Vector3.Dot(m, m) - radius * radius;
			distance = 0;
			if (c > 0 && b > 0 || b * b - c < 0)
				return false;
			// A ray that starts inside the sphere hits it at distance 0 here, whereas Unity's
			// raycasts do not detect a collider that contains their origin.
			distance = Math.Max(-b - (float)Math.Sqrt(b * b - c), 0);
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			bool hit = CastSphere(origin, dir, transform.position, radius, out distance);
			normal = (origin + dir * distance - transform.position).normalized;
			return hit;
		}
	}

	/// <summary>Triangles are tested in groups of 32 behind a bounding sphere each.</summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		Vector3[] centers;
		float[] radii;
		const int Group = 32;

		internal override bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			Vector3[] v = sharedMesh.vertices;
			int[] t = sharedMesh.triangles;
			int triangles = t.Length / 3;
			if (centers == null)
			{
				centers = new Vector3[(triangles + Group - 1) / Group];
				radii = new float[centers.Length];
				for (int g = 0; g < centers.Length; g++)
				{
					int[] ids = t.Skip(g * Group * 3).Take(Group * 3).ToArray();
					centers[g] = ids.Aggregate(Vector3.zero, (s, i) => s + v[i]) / ids.Length;
					radii[g] = ids.Max(i => Vector3.Distance(v[i], centers[g]));
				}
			}
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 o = inverse * (origin - transform.position), d = inverse * dir;
			distance = float.PositiveInfinity;
			normal = Vector3.zero;
			float skip;
			for (int g = 0; g < centers.Length; g++)
			{
				if (!CastSphere(o, d, centers[g], radii[g], out skip) || skip > distance)
					continue;
				for (int k = g * Group; k < Math.Min(triangles, (g + 1) * Group); k++)
				{
					Vector3 a = v[t[k * 3]], e1 = v[t[k * 3 + 1]] - a, e2 = v[t[k * 3 + 2]] - a;
					// As in Unity, a face is hit only from the side its winding faces.
					Vector3 n = Vector3.Cross(e1, e2);
					if (Vector3.Dot(n, d) >= 0)
						continue;
					Vector3 p = Vector3.Cross(d, e2);
					float det = Vector3.Dot(e1, p);
					if (Math.Abs(det) < 1e-8f)
						continue;
					Vector3 s = o - a, q = Vector3.Cross(s, e1);
					float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(d, q) / det, along = Vector3.Dot(e2, q) / det;
					if (u < 0 || w < 0 || u + w > 1 || along < 0 || along >= distance)
						continue;
					distance = along;
					normal = n.normalized;
				}
			}
			normal = transform.rotation * normal;
			return distance < float.PositiveInfinity;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public float mass = 1;
		public Vector3 velocity;
		internal Vector3 force;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force) { this.force += force; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
	}

	public static class Physics
	{
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		static IEnumerable<T> Live<T>() where T : Collider
		{
			return Engine.Active().OfType<T>().Where(c => c.enabled);
		}

		/// <summary>Moves the rigidbodies, then sends OnTriggerEnter to both sides of each pair of
		/// sphere colliders that began to overlap.</summary>
		internal static void Step()
		{
			// Bodies move by Time.deltaTime once per call rather than on Unity's fixed timestep,
			// and nothing stops them at colliders as Unity's physics would.
			float dt = Time.deltaTime;
			foreach (Rigidbody body in Engine.Active().OfType<Rigidbody>())
			{
				body.velocity += (body.force / body.mass + (body.useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero)) * dt;
				body.position += body.velocity * dt;
				body.force = Vector3.zero;
			}
			List<SphereCollider> spheres = Live<SphereCollider>().ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			// Any two overlapping enabled sphere colliders trigger here, with no isTrigger flag or
			// rigidbody needed as in Unity, and there is no OnTriggerStay or OnTriggerExit.
			for (int i = 0; i < spheres.Count; i++)
				for (int j = i + 1; j < spheres.Count; j++)
				{
					SphereCollider a = spheres[i], b = spheres[j];
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
						continue;
					var pair = Tuple.Create<Collider, Collider>(a, b);
					now.Add(pair);
					if (!touching.Contains(pair))
					{
						Enter(a, b);
						Enter(b, a);
					}
				}
			touching = now;
		}

		static void Enter(Collider self, Collider other)
		{
			if (self && self.enabled && other.enabled && self.gameObject.activeInHierarchy)
				foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
					b.Message("OnTriggerEnter", other);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = ~(1 << 2))
		{
			var hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Live<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0).ToList())
			{
				float distance;
				Vector3 normal;
				if (c.Cast(origin, dir, out distance, out normal) && distance <= maxDistance)
					hits.Add(new RaycastHit { collider = c, point = origin + dir * distance, normal = normal, distance = distance });
			}
			return hits.ToArray();
		}

		/// <summary>The nearest hit on the layers of the mask.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
			hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Length > 0;
		}
	}
}
