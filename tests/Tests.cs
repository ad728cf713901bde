using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scene through the start, with map files and registry keys of the test's own.
/// </summary>
public abstract class SceneTest {
	/// <summary>
	/// Two triangles; the middle of the view hits the second (Forest), a point right of it the first
	/// (Plains). The second vertex is raised so that the y/z swap shows.
	/// </summary>
	protected const string square = "4\n-50 -50 0\n50 -50 7\n50 50 0\n-50 50 0\n2\n3 0 0 0 1 2\n11 0 0 0 2 3\n";
	protected const string water = "3\n-100 -100 0\n100 -100 0\n0 100 0\n1\n0 0 0 0 1 2\n";
	protected const string white = "RGBA(1.000, 1.000, 1.000, 1.000)";
	protected static readonly string root = Path.Combine(Path.GetTempPath(), "map-viewer-tests-" + Guid.NewGuid());
	protected static readonly string[] registryKeys;
	protected MonoBehaviour[] scripts;
	static SceneTest() {
		// Set before the first registry call, so that Mono never opens the machine's registry.
		Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
		registryKeys = (string[])typeof(Map).GetField("registryKeys", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(new Map());
	}
	protected SceneTest() {
		foreach (string key in registryKeys) {
			Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\" + key, false);
		}
		Map.currentMapIndex = 0;
		Map.messages.Clear();
	}
	/// <summary>
	/// Makes a game folder with a module folder for each map, named by the registry key at the
	/// given place in Map's list, and returns the folder.
	/// </summary>
	protected static string Install(int key, params string[] maps) {
		string game = Path.Combine(root, Guid.NewGuid().ToString());
		Directory.CreateDirectory(game);
		for (int i = 0; i < maps.Length; i++) {
			Directory.CreateDirectory(Path.Combine(game, "Modules", "M" + i));
			File.WriteAllText(Path.Combine(game, "Modules", "M" + i, "map.txt"), maps[i]);
		}
		Registry.LocalMachine.CreateSubKey(@"SOFTWARE\" + registryKeys[key]).SetValue(string.Empty, game);
		return game;
	}
	/// <summary>
	/// Runs a frame for each line and returns the screen of the last.
	/// </summary>
	protected string Run(params string[] lines) {
		if (scripts == null) {
			scripts = Program.BuildScene();
		}
		string screen = null;
		foreach (string line in lines) {
			screen = Program.Frame(scripts, line);
		}
		return screen;
	}
	protected CameraControl Control { get { return scripts.OfType<CameraControl>().First(); } }
}
