// Stand-in for the engine (not the engine itself): a perspective camera that faces +z, box
// colliders, rays and rigid bodies.
using System;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60;

		/// <summary>
		/// The active camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) {
					if (c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public float pixelWidth {
			get { return Screen.width; }
		}

		public float pixelHeight {
			get { return Screen.height; }
		}

		float halfHeight(float distance) {
			return distance * (float)Math.Tan(fieldOfView * Math.PI / 360);
		}

		/// <summary>
		/// z is the distance from the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float h = halfHeight(p.z), w = h * pixelWidth / pixelHeight;
			// Ignores the camera's rotation, unlike Unity, which maps through the camera's full
			// transform.
			return transform.position + new Vector3((p.x / pixelWidth * 2 - 1) * w, (p.y / pixelHeight * 2 - 1) * h, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 d = p - transform.position;
			float h = halfHeight(d.z), w = h * pixelWidth / pixelHeight;
			return new Vector3((d.x / w + 1) / 2 * pixelWidth, (d.y / h + 1) / 2 * pixelHeight, d.z);
		}

		public Ray ScreenPointToRay(Vector3 p) {
			// The ray starts at the camera's position, whereas Unity starts it on the near clip
			// plane.
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Collider collider;

		public Transform transform {
			get { return collider.transform; }
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	/// <summary>
	/// An axis-aligned box, scaled by the object.
	/// </summary>
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>
		/// Ignores the object's rotation, unlike Unity's BoxCollider, whose box turns with its
		/// transform.
		/// </summary>
		void bounds(out Vector3 min, out Vector3 max) {
			Vector3 s = transform.localScale;
			Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
			min = c - half;
			max = c + half;
		}

		internal bool overlaps(BoxCollider other) {
			Vector3 a0, a1, b0, b1;
			bounds(out a0, out a1);
			other.bounds(out b0, out b1);
			return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
		}

		internal bool enters(Ray ray, out float distance) {
			Vector3 lo, hi;
			bounds(out lo, out hi);
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-9f) {
					if (o < lo[i] || o > hi[i]) far = -1;
					continue;
				}
				float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>
		/// The nearest active collider that the ray enters.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			float best = maxDistance, d;
			foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>()) {
				// A ray whose origin is inside a box hits it at distance 0 in this stub, while
				// Unity does not report colliders that contain the ray's origin.
				if (c.enters(ray, out d) && d <= best) {
					best = d;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}

	public static class Physics2D {
		/// <summary>
		/// The nearest 2D box, in its object's z plane, that the ray crosses.
		/// </summary>
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance) {
			RaycastHit2D hit = new RaycastHit2D();
			foreach (BoxCollider2D c in Object.FindObjectsOfType<BoxCollider2D>()) {
				Vector3 p = c.transform.position;
				float t = (p.z - ray.origin.z) / ray.direction.z;
				Vector3 at = ray.origin + ray.direction * t;
				if (t >= 0 && t <= distance && Math.Abs(at.x - p.x) <= c.size.x / 2 && Math.Abs(at.y - p.y) <= c.size.y / 2) {
					distance = t;
					hit.collider = c;
				}
			}
			return hit;
		}
	}

	/// <summary>
	/// Each frame a moving body gets v += (forces / mass + gravity) * dt, then position += v * dt.
	/// </summary>
	public class Rigidbody : Component {
		public float mass = 1;
		public Vector3 velocity;
		public bool isKinematic;
		Vector3 m_force;

		public void AddForce(Vector3 force) {
			m_force = m_force + force;
		}

		internal void step() {
			if (!isKinematic) {
				velocity = velocity + (m_force / mass + Physics.gravity) * Engine.frameTime;
				transform.position = transform.position + velocity * Engine.frameTime;
			}
			m_force = Vector3.zero;
		}
	}
}
