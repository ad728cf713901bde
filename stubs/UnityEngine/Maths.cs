// Plain stand-in for the Unity engine: vectors, colours, rectangles, bounds and ray casts, with
// only the members that the scripts and the start call.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, where Unity throws
		/// IndexOutOfRangeException for indices outside 0 to 2.
		/// </summary>
		public float this[int axis] { get { return axis == 0 ? x : axis == 1 ? y : z; } }
		public static Vector3 zero { get { return new Vector3(0.0f, 0.0f, 0.0f); } }
		public static Vector3 forward { get { return new Vector3(0.0f, 0.0f, 1.0f); } }
		public float sqrMagnitude { get { return Dot(this, this); } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		/// <summary>
		/// A zero vector gives NaN components here, since the division is not guarded; Unity
		/// returns the zero vector for very short vectors.
		/// </summary>
		public Vector3 normalized { get { return this * (1.0f / magnitude); } }
		public static float Dot(Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}
		public static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
		public static Vector3 Project(Vector3 vector, Vector3 onNormal) {
			// A zero onNormal divides by zero here and gives NaN components, where Unity returns
			// the zero vector.
			return onNormal * (Dot(vector, onNormal) / Dot(onNormal, onNormal));
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
		public static Vector3 operator *(float d, Vector3 a) {
			return a * d;
		}
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color red { get { return new Color(1.0f, 0.0f, 0.0f, 1.0f); } }
		public static Color green { get { return new Color(0.0f, 1.0f, 0.0f, 1.0f); } }
		public static Color black { get { return new Color(0.0f, 0.0f, 0.0f, 1.0f); } }
		public static Color white { get { return new Color(1.0f, 1.0f, 1.0f, 1.0f); } }
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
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
		public Vector3 point;
		public int triangleIndex;
	}
	public struct Bounds {
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			extents = size * 0.5f;
		}
		public bool Contains(Vector3 point) {
			for (int axis = 0; axis < 3; axis++) {
				if (Math.Abs(point[axis] - center[axis]) > extents[axis]) {
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Slab test: distance is where the ray enters the box, negative when it starts inside.
		/// </summary>
		public bool IntersectRay(Ray ray, out float distance) {
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++) {
				float near = (center[axis] - extents[axis] - ray.origin[axis]) / ray.direction[axis];
				float far = (center[axis] + extents[axis] - ray.origin[axis]) / ray.direction[axis];
				enter = Math.Max(enter, Math.Min(near, far));
				exit = Math.Min(exit, Math.Max(near, far));
			}
			distance = enter;
			return enter <= exit && exit >= 0.0f;
		}
	}
	public static class Mathf {
		public static int Min(int a, int b) {
			return Math.Min(a, b);
		}
		public static int Max(int a, int b) {
			return Math.Max(a, b);
		}
		public static float Clamp(float value, float min, float max) {
			return Math.Max(min, Math.Min(max, value));
		}
	}
	public static class Physics {
		/// <summary>
		/// Nearest hit of the ray on both faces of the triangles of every MeshCollider's mesh; the
		/// meshes sit at the world origin, untransformed. triangleIndex counts over all submeshes
		/// in order.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			float nearest = float.PositiveInfinity;
			direction = direction.normalized;
			foreach (MeshCollider collider in MeshCollider.all) {
				if (collider.sharedMesh == null) {
					continue;
				}
				Vector3[] vertices = collider.sharedMesh.vertices;
				int[] triangles = collider.sharedMesh.triangles;
				for (int i = 0; i < triangles.Length; i += 3) {
					Vector3 corner = vertices[triangles[i]];
					Vector3 edge1 = vertices[triangles[i + 1]] - corner;
					Vector3 edge2 = vertices[triangles[i + 2]] - corner;
					Vector3 p = Vector3.Cross(direction, edge2);
					float determinant = Vector3.Dot(edge1, p);
					Vector3 s = origin - corner;
					Vector3 q = Vector3.Cross(s, edge1);
					float u = Vector3.Dot(s, p) / determinant;
					float v = Vector3.Dot(direction, q) / determinant;
					float distance = Vector3.Dot(edge2, q) / determinant;
					if (u >= 0.0f && v >= 0.0f && u + v <= 1.0f && distance >= 0.0f && distance < nearest) {
						nearest = distance;
						hitInfo.point = origin + direction * distance;
						hitInfo.triangleIndex = i / 3;
					}
				}
			}
			return nearest < float.PositiveInfinity;
		}
	}
}
