// Plain stand-in for the Unity engine: game objects, components, transforms, cameras and meshes,
// with only the members that the scripts and the start call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum HideFlags {None, HideAndDontSave};
	public enum Space {World, Self};
	public class GameObject {
		public string name;
		public Transform transform = new Transform();
		private List<Component> components = new List<Component>();
		public GameObject(string name) {
			this.name = name;
		}
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}
	}
	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}
	public class MonoBehaviour : Component {
	}
	/// <summary>
	/// Left-handed, y up, z forward. Euler angles are kept in [0, 360) and applied z, then x, then
	/// y; there is no scale.
	/// </summary>
	public class Transform {
		public Transform parent;
		public Vector3 localPosition;
		private Vector3 angles;
		public Vector3 localEulerAngles {
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}
		/// <summary>
		/// World position through the parents; set only on roots.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.TransformDirection(localPosition); }
			set { localPosition = value; }
		}
		public Vector3 forward { get { return TransformDirection(Vector3.forward); } }
		private static float Wrap(float degrees) {
			degrees %= 360.0f;
			return degrees < 0.0f ? degrees + 360.0f : degrees;
		}
		/// <summary>
		/// Turns a towards b by the angle: z turns x towards y, x turns y towards -z (pitching
		/// down) and y turns z towards x (turning right).
		/// </summary>
		private static void Turn(ref float a, ref float b, float degrees) {
			double radians = degrees * Math.PI / 180.0;
			float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
			float turned = a * cos - b * sin;
			b = a * sin + b * cos;
			a = turned;
		}
		public Vector3 TransformDirection(Vector3 direction) {
			Turn(ref direction.x, ref direction.y, angles.z);
			Turn(ref direction.y, ref direction.z, angles.x);
			Turn(ref direction.z, ref direction.x, angles.y);
			return parent == null ? direction : parent.TransformDirection(direction);
		}
		/// <summary>
		/// Adds to the local angles, which is enough for turns about a single axis from zero.
		/// </summary>
		public void Rotate(float x, float y, float z, Space relativeTo) {
			localEulerAngles += new Vector3(x, y, z);
		}
	}
	/// <summary>
	/// Perspective camera with a 60 degree vertical field of view on the fixed Screen.
	/// </summary>
	public class Camera : Component {
		public Ray ScreenPointToRay(Vector3 position) {
			float scale = (float)Math.Tan(Math.PI / 6.0) / (Screen.height / 2.0f);
			return new Ray(transform.position, transform.TransformDirection(new Vector3((position.x - Screen.width / 2.0f) * scale, (position.y - Screen.height / 2.0f) * scale, 1.0f)));
		}
	}
	public class MeshFilter : Component {
		private Mesh assigned;
		/// <summary>
		/// As in Unity, reading it with no mesh assigned gives a new empty mesh.
		/// </summary>
		public Mesh mesh {
			get { return assigned ?? (assigned = new Mesh()); }
			set { assigned = value; }
		}
	}
	public class MeshCollider : Component {
		/// <summary>
		/// Every collider of the scene, for Physics.Raycast; the start clears it when it builds a
		/// new scene.
		/// </summary>
		public static List<MeshCollider> all = new List<MeshCollider>();
		public Mesh sharedMesh;
		public MeshCollider() {
			all.Add(this);
		}
	}
	public class Mesh {
		public Vector3[] vertices = new Vector3[0];
		private int[][] submeshes = { new int[0] };
		public int subMeshCount {
			get { return submeshes.Length; }
			set { submeshes = Enumerable.Repeat(new int[0], value).ToArray(); }
		}
		/// <summary>
		/// The indices of all submeshes in order.
		/// </summary>
		public int[] triangles { get { return submeshes.SelectMany(submesh => submesh).ToArray(); } }
		public void SetTriangles(int[] triangles, int submesh) {
			submeshes[submesh] = triangles;
		}
		public int[] GetTriangles(int submesh) {
			return submeshes[submesh];
		}
		// Only a renderer reads what these make.
		public void RecalculateBounds() {
		}
		public void RecalculateNormals() {
		}
	}
	public class Shader {
		public HideFlags hideFlags;
	}
	public class Material {
		public HideFlags hideFlags;
		public Shader shader = new Shader();
		public Material(string contents) {
		}
		public bool SetPass(int pass) {
			return true;
		}
	}
}
