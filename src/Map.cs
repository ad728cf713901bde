/*
 * Holds the state the other scripts share through static fields: terrain vertices, the picked
 * cursor element, the found map files and a queue of fading on-screen messages. On start it reads
 * install folders from two registry keys and collects every module folder holding a map.txt. It
 * then loads the map at currentMapIndex, and LoadMap can be called again later to switch maps.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using Microsoft.Win32;

public class Map : MonoBehaviour {
	/// <summary>
	/// A queued on-screen message; created stamps Time.time so OnGUI can age it.
	/// </summary>
	public struct InfoMessage {
		public float created;
		public string message;
		public Color color;
		public InfoMessage(string message, Color color) {
			this.created = Time.time;
			this.message = message;
			this.color = color;
		}
	}
	public static string[] mapFiles;
	public static string[] terrainNames = new string[] { "Water", "Mountain",
		"Steppe", "Plains", "Snow", "Desert", "{UNDEFINED}", "Bridge", "River",
		"Mountain Forest", "Steppe Forest", "Forest", "Snow Forest",
		"Desert Forest"
	};
	public static string[] workingModes = new string[] { string.Empty, "Vertices", "Edges", "Triangles" };
	public static int currentMapIndex = 0;
	public static string currentMapPath = string.Empty;
	public static GameObject goMapStatic = null;
	public GameObject goMap;
	public static int terrainUnderCursor = 0;
	public static Vector3[] verticesUnderCursor = new Vector3[3];
	public static int[] verticeIdsUnderCursor = new int[3];
	public static int[] triangleUnderCursor = null;
	public static int triangleUnderCursorId;
	public static Vector3[] vertices;
	public static ArrayList messages = new ArrayList();
	private string[] registryKeys = new string[] { "Mount&Blade Warband", "Mount&Blade" };
	/// <summary>
	/// Puts a parsed mesh on both the filter and the collider, so rendering and cursor raycasts
	/// share geometry. Its vertices are copied into Map.vertices, which the other scripts index
	/// with triangle ids. A null mesh leaves everything unchanged.
	/// </summary>
	public static void LoadMap(string path) {
		Mesh mesh = MapSaveLoad.LoadMapFile(path);
		if (mesh != null) {
			MeshFilter goMapMeshFilter = goMapStatic.GetComponent<MeshFilter>();
			MeshCollider goMapMeshCollider = goMapStatic.GetComponent<MeshCollider>();
			goMapMeshFilter.mesh = mesh;
			goMapMeshFilter.mesh.RecalculateBounds();
			goMapMeshCollider.sharedMesh = mesh;
			goMapMeshCollider.sharedMesh.RecalculateBounds();
			currentMapPath = path;
			vertices = goMapMeshFilter.mesh.vertices;
			DisplayMessage("Map loaded successfully from "+currentMapPath, Color.green);
		}
	}
	public static void LoadMap(int mapIndex) {
		// An out-of-range index is ignored, so nothing loads when no map files were found.
		if (mapIndex < mapFiles.Length) {
			LoadMap(mapFiles[mapIndex]);
		}
	}
	void Start () {
		goMapStatic = goMap;
		string registryBaseKey;
		string registryBaseValue;
		int mapstxtsFound = 0;
		// The first pass only counts folders with a map.txt, so that mapFiles can be allocated.
		// The second pass repeats the same walk to fill it, so both passes must visit folders in
		// the same order.
		for (int i = 0; i < registryKeys.Length; i++) {
			registryBaseKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\" + registryKeys[i];
			object registryValue = Registry.GetValue(registryBaseKey, string.Empty, string.Empty);
			// Registry.GetValue returns null when the key is absent, so that location is skipped.
			if (registryValue == null) {
				continue;
			}
			registryBaseValue = registryValue.ToString() + "/Modules";
			if (!Directory.Exists(registryBaseValue)) {
				continue;
			}
			foreach (string folder in Directory.GetDirectories(registryBaseValue)) {
				if (File.Exists(folder + "/map.txt")) {
					mapstxtsFound++;
				}
			}
		}
		mapFiles = new string[mapstxtsFound];
		mapstxtsFound = 0;
		for (int i = 0; i < registryKeys.Length; i++) {
			registryBaseKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\" + registryKeys[i];
			object registryValue = Registry.GetValue(registryBaseKey, string.Empty, string.Empty);
			if (registryValue == null) {
				continue;
			}
			registryBaseValue = registryValue.ToString() + "/Modules";
			if (!Directory.Exists(registryBaseValue)) {
				continue;
			}
			string[] folders = Directory.GetDirectories(registryBaseValue);
			for (int j = 0; j < folders.Length; j++) {
				if (File.Exists(folders[j] + "/map.txt"))
				{
					mapFiles[mapstxtsFound++] = folders[j].Replace("\\", "/") + "/map.txt";
				}
			}
		}
		LoadMap(currentMapIndex);
	}
	public static void DisplayMessage(string message, Color color) {
		messages.Add(new InfoMessage(message, color));
	}
	public static void DisplayMessage(string message) {
		DisplayMessage(message, Color.white);
	}
	public float messageFullAlphaTime = 2.0f;
	public float messageFullLifeTime = 5.0f;
	void OnGUI() {
		GUIStyle guiStyle = new GUIStyle();
		guiStyle.fontStyle = FontStyle.Bold;
		// remove expired messages
		for (int i = messages.Count - 1; i >= 0; i--) {
			InfoMessage msg = (InfoMessage)messages[i];
			if (Time.time >= msg.created + messageFullLifeTime) {
				messages.RemoveAt(i);
			}
		}
		// draw messages
		for (int i = 0; i < messages.Count; i++) {
			InfoMessage msg = (InfoMessage)messages[i];
			if (Time.time > msg.created + messageFullAlphaTime) {
				// msg is an unboxed copy, so the fade is recomputed each frame from created. With
				// the 2 and 5 second defaults, a message 3.5 seconds old has alpha 1 - 1.5 / 3 =
				// 0.5.
				msg.color.a = 1.0f - (Time.time - msg.created - messageFullAlphaTime) / (messageFullLifeTime - messageFullAlphaTime);
			}
			// An inverted-colour copy one pixel right and down makes a shadow behind the real
			// label; the newest message sits lowest.
			guiStyle.normal.textColor = new Color(1.0f - msg.color.r, 1.0f - msg.color.g, 1.0f - msg.color.b, msg.color.a);
			GUI.Label(new Rect(6, Screen.height - 24 - 20 * (messages.Count - i), 1600, 20), msg.message, guiStyle);
			guiStyle.normal.textColor = msg.color;
			GUI.Label(new Rect(5, Screen.height - 25 - 20 * (messages.Count - i), 1600, 20), msg.message, guiStyle);
		}
	}
}
