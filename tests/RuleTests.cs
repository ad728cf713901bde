/*
 * Checks, frame by frame through SceneTest.Run, the limits and branches behind the job tests: map
 * file errors, element ids, the registry search, a scene with no map, movement and pitch limits,
 * selection modifiers and the sun's speed.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on, where no job test takes that path.
/// </summary>
public class RuleTests : SceneTest {
	[Fact]
	public void MapFileErrors() {
		Assert.Empty(MapSaveLoad.LoadMapFile(root + "/missing/map.txt").vertices);
		string path = Install(0, "3\n0 0 0\n1 0 0\n0 1 0\n1\n14 0 0 0 1 2\n") + "/Modules/M0/map.txt";
		// The triangle line names submesh 14, past the submeshes 0 to 13 of a loaded map, and
		// loading throws.
		Assert.Throws<IndexOutOfRangeException>(() => MapSaveLoad.LoadMapFile(path));
	}
	[Fact]
	public void ElementIdIgnoresTheOrderOfIndices() {
		CameraControl control = new CameraControl();
		int[][] orders = { new[] { 2, 5, 7 }, new[] { 2, 7, 5 }, new[] { 5, 2, 7 }, new[] { 5, 7, 2 }, new[] { 7, 2, 5 }, new[] { 7, 5, 2 } };
		Assert.All(orders, order => Assert.Equal("t2_5_7", control.GetElementId(order[0], order[1], order[2])));
		control.workingMode = 2;
		// In edge mode only the first two indices count, sorted, and vertex mode keeps only the
		// first.
		Assert.Equal("e4_9", control.GetElementId(9, 4, 1));
		Assert.Equal("e4_9", control.GetElementId(4, 9, 1));
		control.workingMode = 1;
		Assert.Equal("v9", control.GetElementId(9, 4, 1));
	}
	[Fact]
	public void StartSearchesBothRegistryKeysAndSkipsFoldersWithoutModules() {
		// This folder has no Modules under key 0, so the map must come from key 1.
		Install(0);
		string game = Install(1, water);
		Assert.Contains("Map loaded successfully from " + game + "/Modules/M0/map.txt", Run(""));
		Install(0, square);
		// Dropping the scripts makes Run build a new scene, whose Start finds the maps under both
		// keys.
		scripts = null;
		Run("");
		Assert.Equal(2, Map.mapFiles.Length);
	}
	[Fact]
	public void NoMapLeavesNothingLoadedAndF3Harmless() {
		string screen = Run("LeftShift Tab", "", "F3");
		Assert.Empty(Map.mapFiles);
		Assert.Empty(Control.meshFilter.mesh.vertices);
		Assert.DoesNotContain("Map loaded", screen);
		Assert.DoesNotContain("box", screen);
	}
	[Fact]
	public void MovesLeavingTheBoundsFromInsideAreCancelledAndPitchStopsAt0And85() {
		Install(0, square);
		Run("Vertical=-1 LeftShift", "Vertical=-1 LeftShift", "Vertical=-1 LeftShift", "Vertical=-1 LeftShift");
		// Three shifted steps of 125 take z from -54 to -429; the fourth, to -554, would leave the
		// bounds and is cancelled.
		Assert.Equal("(4.0, 60.0, -429.0)", Control.transform.position.ToString());
		// Mouse_Y 2 would add 120 to pitch 45, so it stops at 85; -2 from there stops at 0.
		Assert.Contains("pitch 85.0", Run("Mouse1 Mouse_Y=2"));
		Assert.Contains("pitch 0.0", Run("Mouse1 Mouse_Y=-2"));
	}
	[Fact]
	public void ClickReplacesCtrlClickTogglesShiftAltOrOffTheMapDoNothingTabClears() {
		Install(0, square);
		Run("Mouse0", "mouse=600,300", "Mouse0");
		Assert.Equal(new[] { "t0_1_2" }, Control.currentSelection.Keys);
		Run("mouse=400,300", "LeftShift Mouse0");
		Assert.Equal(new[] { "t0_1_2" }, Control.currentSelection.Keys);
		// An Alt-click, then a click at the top edge that hits nothing, both leave the selection
		// as it was.
		Run("", "LeftAlt Mouse0", "", "mouse=400,600", "Mouse0");
		Assert.Equal(new[] { "t0_1_2" }, Control.currentSelection.Keys);
		Run("mouse=400,300", "LeftControl Mouse0");
		Assert.Equal(new[] { "t0_1_2", "t0_2_3" }, Control.currentSelection.Keys);
		Run("", "Tab");
		Assert.Empty(Control.currentSelection);
	}
	[Fact]
	public void SunTurnsTwiceAsFastBetween105And255AndResetsWhenOff() {
		Install(0, square);
		string[] screens = new[] { "LeftShift LeftControl Tab" }.Concat(Enumerable.Repeat(string.Empty, 22)).Select(line => Run(line)).ToArray();
		// The sun turns 5 per frame from the toggle frame, so screens[i] shows 5 (i + 1) and
		// reaches 105 at i 20; that frame still adds 5, and the next adds 10.
		Assert.Contains("sun 105.0", screens[20]);
		Assert.Contains("sun 110.0", screens[21]);
		Assert.Contains("sun 120.0", screens[22]);
		Assert.Contains("sun 0.0", Run("LeftShift LeftControl Tab"));
	}
}
