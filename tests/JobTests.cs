/*
 * Drives the whole scene through SceneTest.Run, one Program.Frame of 0.5 s per input line, and
 * checks the text that each frame prints: the rig's position and angles, the GUI labels and boxes,
 * and the GL batches. Maps come from Install, and Control and the static fields of Map are read
 * after the frames have run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job that a user can do.
/// </summary>
public class JobTests : SceneTest {
	[Fact]
	public void LoadsTheFirstMapAtStart() {
		string game = Install(0, square);
		Assert.Contains("label \"Map loaded successfully from " + game + "/Modules/M0/map.txt\" " + Color.green, Run(""));
		Assert.Equal(4, Map.vertices.Length);
	}
	[Fact]
	public void ReadsAMapFile() {
		string path = Install(0, square) + "/Modules/M0/map.txt";
		Mesh mesh = MapSaveLoad.LoadMapFile(path);
		Assert.Equal(14, mesh.subMeshCount);
		// The file's second vertex, 50 -50 7, comes back as (50, 7, -50), so the loader swaps the
		// file's y and z.
		Assert.Equal("(50.0, 7.0, -50.0)", mesh.vertices[1].ToString());
		// Each triangle line starts with its submesh, and indices 0 1 2 in submesh 3 are stored as
		// 2 1 0.
		Assert.Equal(new[] { 2, 1, 0 }, mesh.GetTriangles(3));
		Assert.Equal(new[] { 3, 2, 0 }, mesh.GetTriangles(11));
		Assert.Empty(mesh.GetTriangles(0));
	}
	[Fact]
	public void F3LoadsTheNextMapAndWraps() {
		Install(0, square, water);
		Run("");
		string first = Map.currentMapPath;
		string screen = Run("F3");
		Assert.Contains("label \"Load dialog is not implemented in this version. Loading next map among those found...\" " + Color.white, screen);
		Assert.NotEqual(first, Map.currentMapPath);
		Assert.Contains("Map loaded successfully from " + Map.currentMapPath, screen);
		// The blank frame releases F3, because a press counts only when the key was not held the
		// frame before; the second F3 then wraps back to the first map.
		Run("", "F3");
		Assert.Equal(first, Map.currentMapPath);
	}
	[Fact]
	public void AxesAndScrollWheelMoveTheRig() {
		Install(0, square);
		Run("Horizontal=1");
		// One frame of Horizontal=1 moves x from 4 to 29, which is 25 units in the 0.5 s frame.
		Assert.Equal("(29.0, 60.0, -54.0)", Control.transform.position.ToString());
		Run("Mouse1 Mouse_X=1.5", "Vertical=1 LeftShift");
		// The move lands wholly on x, so the drag has turned forward onto +x, and the shifted step
		// is 125, five times the plain one.
		Assert.Equal("(154.0, 60.0, -54.0)", Control.transform.position.ToString());
		Run("Mouse_ScrollWheel=0.02", "LeftControl Mouse_ScrollWheel=0.02", "LeftAlt Mouse_ScrollWheel=0.02");
		// Over the three scroll frames the rig moves (7.1, -7.1, 0), about 10 units along the view
		// that pitch 45 and this yaw give.
		Assert.Equal("(161.1, 52.9, -54.0)", Control.transform.position.ToString());
	}
	[Fact]
	public void RightDragTurnsTheRigAndLocksTheCursor() {
		Install(0, square);
		// Both axes turn by 60 degrees per unit in this frame: yaw goes 0 + 60 and pitch goes 45 -
		// 30.
		Assert.Contains("yaw 60.0  pitch 15.0", Run("Mouse1 Mouse_X=1 Mouse_Y=-0.5"));
		Assert.True(Screen.lockCursor);
		Run("");
		Assert.False(Screen.lockCursor);
	}
	[Fact]
	public void HoverShowsTheTerrainAndTheCursorOfTheMode() {
		Install(0, square);
		// The centre ray falls at 45 degrees from (4, 60, -54) and meets the ground near (4, 0,
		// 6), where z > x puts it in the second triangle.
		string screen = Run("");
		Assert.Contains("box \"Forest\"", screen);
		Assert.Contains("lines " + white + " x6", screen);
		Assert.Contains("triangles " + white + " x12: (49.8, 0.0, 50.0)", Run("Tab"));
		Assert.Contains("lines " + white + " x2: (50.0, 0.0, 50.0) (-50.0, 0.0, -50.0)", Run("", "Tab"));
		Assert.Contains("box \"Plains\"", Run("mouse=600,300"));
		// At the top edge the ray is 30 degrees above the view, which leaves it 15 below
		// horizontal, so it meets the ground about 224 units ahead, past z 50 and off the map.
		screen = Run("mouse=400,600");
		Assert.DoesNotContain("box", screen);
		Assert.DoesNotContain(white + " x2", screen);
	}
	[Fact]
	public void ClickSelectsAndCtrlClickUnselects() {
		Install(0, square);
		Assert.Contains("triangles RGBA(1.000, 0.000, 0.000, 0.100) x3: (-50.0, 0.0, 50.0) (50.0, 0.0, 50.0) (-50.0, 0.0, -50.0)", Run("Mouse0"));
		// Keys hold the indices sorted, so triangle 3 2 0 gives t0_2_3.
		Assert.Equal(new[] { "t0_2_3" }, Control.currentSelection.Keys);
		Assert.Contains("triangles RGBA(1.000, 0.000, 0.000, 0.100) x0", Run("", "LeftControl Mouse0"));
	}
	[Fact]
	public void TabCyclesTheWorkingMode() {
		Install(0, square);
		Assert.Contains("label \"Current working mode: Vertices\" " + Color.red, Run("Tab"));
		Assert.Contains("Current working mode: Edges", Run("", "Tab"));
		Assert.Contains("Current working mode: Triangles", Run("", "Tab"));
		Run("", "Tab");
		// The fourth Tab wraps back to Vertices, mode 1.
		Assert.Equal(1, Control.workingMode);
	}
	[Fact]
	public void ShiftTabTogglesTheGrid() {
		Install(0, square);
		string screen = Run("LeftShift Tab");
		Assert.Contains("label \"Grid display on.\" " + Color.black, screen);
		Assert.Contains("lines " + Color.black + " x12", screen);
		screen = Run("", "LeftShift Tab");
		Assert.Contains("Grid display off.", screen);
		Assert.DoesNotContain(Color.black + " x12", screen);
	}
	[Fact]
	public void CtrlShiftTabTogglesDayAndNight() {
		Install(0, square);
		string screen = Run("LeftShift LeftControl Tab");
		Assert.Contains("label \"Day/night cycle on.\" " + Color.black, screen);
		Assert.Contains("sun 5.0", screen);
		Assert.Contains("Day/night cycle off.", Run("", "LeftShift LeftControl Tab"));
		Assert.False(Control.sunRotationOn);
	}
	[Fact]
	public void MessagesFadeAfterTwoSecondsAndGoAtFive() {
		Install(0, square);
		Assert.Contains("Map loaded successfully", Run(""));
		string[] screens = Enumerable.Range(0, 9).Select(frame => Run("")).ToArray();
		// screens[i] is taken at 1.0 + 0.5 i seconds: full colour at 2.0, half alpha at 3.5, still
		// shown at 4.5 and gone at 5.0.
		Assert.Contains("RGBA(0.000, 1.000, 0.000, 1.000)", screens[2]);
		Assert.Contains("RGBA(1.000, 0.000, 1.000, 0.500)", screens[5]);
		Assert.Contains("RGBA(0.000, 1.000, 0.000, 0.500)", screens[5]);
		Assert.Contains("Map loaded successfully", screens[7]);
		Assert.DoesNotContain("Map loaded successfully", screens[8]);
	}
	[Fact]
	public void FunctionKeysShowTheirMessages() {
		Install(0, square);
		string screen = Run("F1", "F2", "", "LeftShift F2");
		Assert.Contains("label \"Help is not available in this version.\" " + Color.red, screen);
		Assert.Contains("Save map functionality is not implemented in this version.", screen);
		Assert.Contains("Export map functionality is not implemented in this version.", screen);
	}
}
