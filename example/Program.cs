using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: builds the scene that a Unity scene would hold, then runs one frame for each line of
/// standard input and prints what the frame shows.
/// </summary>
public static class Program {
	public static void Main() {
		MonoBehaviour[] scripts = BuildScene();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.Write(Frame(scripts, line));
		}
	}
	/// <summary>
	/// Creates the camera rig, its camera link, the map and the sun, links the scripts' public
	/// fields and calls Start on every script once.
	/// </summary>
	public static MonoBehaviour[] BuildScene() {
		MeshCollider.all.Clear();
		Time.time = 0.0f;
		Input.keys.Clear();
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0.0f);
		GameObject rig = new GameObject("Camera rig");
		GameObject cameraLink = new GameObject("Camera link");
		GameObject goMap = new GameObject("Map");
		GameObject sun = new GameObject("Sun");
		rig.transform.position = new Vector3(4.0f, 60.0f, -54.0f);
		cameraLink.transform.parent = rig.transform;
		cameraLink.transform.localEulerAngles = new Vector3(45.0f, 0.0f, 0.0f);
		CameraControl control = rig.AddComponent<CameraControl>();
		CameraGL cameraGL = cameraLink.AddComponent<CameraGL>();
		Map map = goMap.AddComponent<Map>();
		SunRotation sunRotation = sun.AddComponent<SunRotation>();
		control.cameraLink = cameraLink;
		control.landscapeCamera = control.glCamera = cameraLink.AddComponent<Camera>();
		control.map = map.goMap = goMap;
		control.meshFilter = cameraGL.meshFilter = goMap.AddComponent<MeshFilter>();
		goMap.AddComponent<MeshCollider>();
		control.mainScript = map;
		cameraGL.mainScript = sunRotation.mainScript = control;
		MonoBehaviour[] scripts = { map, goMap.AddComponent<MapSaveLoad>(), control, cameraGL, sunRotation };
		Call(scripts, "Start");
		return scripts;
	}
	/// <summary>
	/// One frame: the line's KeyCode names are held, "Name=value" sets an axis ('_' for a space),
	/// "mouse=x,y" moves the mouse. Time advances by 0.5 s; then Update, OnPostRender and OnGUI
	/// run. Returns the rig's state, the GUI texts and the GL batches.
	/// </summary>
	public static string Frame(MonoBehaviour[] scripts, string line) {
		Input.lastKeys = Input.keys;
		Input.keys = new System.Collections.Generic.HashSet<KeyCode>();
		Input.axes.Clear();
		foreach (string word in line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
			string[] parts = word.Split('=');
			if (parts[0] == "mouse") {
				string[] xy = parts[1].Split(',');
				Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0.0f);
			} else if (parts.Length == 2) {
				Input.axes[parts[0].Replace('_', ' ')] = float.Parse(parts[1], CultureInfo.InvariantCulture);
			} else {
				Input.keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), word));
			}
		}
		Time.deltaTime = 0.5f;
		Time.time += Time.deltaTime;
		GUI.drawn.Clear();
		GL.drawn.Clear();
		Call(scripts, "Update");
		Call(scripts, "OnPostRender");
		Call(scripts, "OnGUI");
		CameraControl control = scripts.OfType<CameraControl>().First();
		StringBuilder screen = new StringBuilder();
		screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "time {0:F1}  rig {1} yaw {2:F1}  pitch {3:F1}  sun {4:F1}", Time.time, control.transform.position, control.transform.localEulerAngles.y, control.cameraLink.transform.localEulerAngles.x, scripts.OfType<SunRotation>().First().transform.localEulerAngles.z));
		foreach (string drawn in GUI.drawn.Concat(GL.drawn)) {
			screen.AppendLine("  " + drawn);
		}
		return screen.ToString();
	}
	/// <summary>
	/// Calls the named method on every script that has it, as Unity calls its private messages.
	/// </summary>
	private static void Call(MonoBehaviour[] scripts, string name) {
		foreach (MonoBehaviour script in scripts) {
			MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke(script, null);
			}
		}
	}
}
