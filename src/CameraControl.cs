/*
 * Each frame reads keyboard and mouse input to move and turn the camera rig inside a bounding box.
 * It raycasts the cursor onto the terrain mesh to find the hit triangle and its submesh, then
 * narrows that triangle to a vertex, edge or whole triangle by the working mode. The picked
 * positions and ids go into static fields on Map. CameraGL reads glDraw, glDrawGrid, workingMode
 * and currentSelection to draw the overlays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraControl : MonoBehaviour {
	public enum ModalDialogs {None, Help, Load, Save};
	public GameObject cameraLink;
	public Camera landscapeCamera;
	public Camera glCamera;
	public GameObject map;
	public MeshFilter meshFilter;
	public Map mainScript;
	public int[] triangleUnderCursor;
	public bool glDraw;
	public bool glDrawGrid;
	public bool sunRotationOn;
	public ModalDialogs modalDialog = ModalDialogs.None;
	public float forwardMoveSpeed = 50.0f;
	public float sidewiseStrafeSpeed = 50.0f;
	public float shiftMoveSpeedMultiplier = 5.0f;
	public float scrollMoveSpeed = 1000.0f;
	public float cameraRotationSpeed = 120.0f;
	public Bounds cameraBoundaries = new Bounds(new Vector3(0.0f, 155.0f, 0.0f), new Vector3(1000.0f, 290.0f, 1000.0f));
	public int terrainUnderCursor = -1;
	public int workingMode = 3;
	public Dictionary<string, int[]> currentSelection = new Dictionary<string, int[]>();
	private void Start() {
		
	}
	/// <summary>
	/// Builds an order-independent key, so the same vertex, edge or triangle reached from any
	/// neighbouring triangle yields one string; edge (9, 4) gives "e4_9".
	/// </summary>
	public string GetElementId(int id0, int id1, int id2) {
		if (workingMode == 1) {
			// vertex marker
			return "v" + id0;
		} else if (workingMode == 2) {
			// edge marker
			return "e" + Mathf.Min(id0, id1) + "_" + Mathf.Max(id0, id1);
		} else {
			// triangle marker
			int[] sortedIds = new int[3]{ id0, id1, id2 };
			// Three compare-and-swap steps sort the ids ascending: for (7, 2, 5) the second step
			// gives (2, 7, 5) and the third gives (2, 5, 7), so the key is "t2_5_7".
			int swap;
			if (sortedIds[1] > sortedIds[2]) {
				swap = sortedIds[2];
				sortedIds[2] = sortedIds[1];
				sortedIds[1] = swap;
			}
			if (sortedIds[0] > sortedIds[1]) {
				swap = sortedIds[1];
				sortedIds[1] = sortedIds[0];
				sortedIds[0] = swap;
			}
			if (sortedIds[1] > sortedIds[2]) {
				swap = sortedIds[2];
				sortedIds[2] = sortedIds[1];
				sortedIds[1] = swap;
			}
			return "t" + sortedIds[0] + "_" + sortedIds[1] + "_" + sortedIds[2];
		}
	}
	public string CurrentElementId() {
		return GetElementId(Map.verticeIdsUnderCursor[0], Map.verticeIdsUnderCursor[1], Map.verticeIdsUnderCursor[2]);
	}
	/// <summary>
	/// Update puts the nearest vertex, or the nearest edge's endpoints, in the leading slots, so
	/// taking the first one or two ids is enough.
	/// </summary>
	public int[] CurrentElementValue() {
		if (workingMode == 1) {
			// vertex marker
			return new int[1]{ Map.verticeIdsUnderCursor[0] };
		} else if (workingMode == 2) {
			// edge marker
			return new int[2]{ Map.verticeIdsUnderCursor[0], Map.verticeIdsUnderCursor[1] };
		} else {
			// triangle marker
			return new int[3] { Map.verticeIdsUnderCursor[0], Map.verticeIdsUnderCursor[1], Map.verticeIdsUnderCursor[2] };
		}
	}
	private void Update() {
		if (modalDialog != ModalDialogs.None) {
			return;
		}
		float inputMoveZ = Input.GetAxis("Vertical");
		float inputMoveX = Input.GetAxis("Horizontal");
		float inputLookX = Input.GetAxis("Mouse X");
		float inputLookY = Input.GetAxis("Mouse Y");
		float inputScroll = Input.GetAxis("Mouse ScrollWheel");
		bool shiftKey = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		bool ctrlKey = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
		bool altKey = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
		bool specialKey = shiftKey || ctrlKey || altKey;
		Vector3 inputMove = Vector3.zero;
		Ray landscapeCameraInput;
		RaycastHit landscapeCameraInputCollision;
		bool hasCollidedWithTerrain = false;
		
		if (Input.GetKeyDown(KeyCode.Tab)) {
			// A bare Tab cycles modes 1, 2, 3, 1 and clears the selection first, because stored
			// values hold one, two or three ids and CameraGL reads as many as the current mode
			// needs.
			if (!specialKey) {
				currentSelection.Clear();
				workingMode++;
				if (workingMode > 3) {
					workingMode = 1;
				}
				Map.DisplayMessage("Current working mode: " + Map.workingModes[workingMode], Color.red);
			}
			// Shift+Tab toggles the grid and Ctrl+Shift+Tab the day/night cycle; Tab with only
			// Ctrl or Alt does nothing.
			if (shiftKey) {
				if (ctrlKey) {
					// toggle sun rotation
					sunRotationOn = !sunRotationOn;
					Map.DisplayMessage("Day/night cycle " + (!sunRotationOn ? "off." : "on."), Color.black);
				} else {
					// toggle grid display
					glDrawGrid = !glDrawGrid;
					Map.DisplayMessage("Grid display " + (!glDrawGrid ? "off." : "on."), Color.black);
				}
			}
		}
		
		// Axis input is scaled per second, multiplied by shiftMoveSpeedMultiplier while Shift is
		// held, and turned from the rig's local frame into world space.
		inputMove += transform.TransformDirection(new Vector3(inputMoveX * sidewiseStrafeSpeed * Time.deltaTime * (!shiftKey ? 1.0f : shiftMoveSpeedMultiplier), 0.0f, inputMoveZ * forwardMoveSpeed * Time.deltaTime * (!shiftKey ? 1 : shiftMoveSpeedMultiplier)));
		
		landscapeCameraInput = landscapeCamera.ScreenPointToRay(Input.mousePosition);
		if (hasCollidedWithTerrain = Physics.Raycast(landscapeCameraInput.origin, landscapeCameraInput.direction, out landscapeCameraInputCollision)) {
			int mat = 0;
			// RaycastHit.triangleIndex counts triangles across the whole mesh, so the loop
			// subtracts each submesh's index count until the hit falls inside one. With 30 indices
			// in submesh 0 and hit triangle 12, index 36 becomes 6 in submesh 1, and
			// terrainUnderCursor becomes 1.
			int triangleIndex = landscapeCameraInputCollision.triangleIndex * 3;
			int[] triangles;
			while (triangleIndex >= (triangles = meshFilter.mesh.GetTriangles(mat)).Length) {
				triangleIndex -= triangles.Length;
				mat++;
			}
			terrainUnderCursor = mat;
			glDraw = true;
			Vector3 A = Map.vertices[triangles[triangleIndex]];
			Vector3 B = Map.vertices[triangles[triangleIndex + 1]];
			Vector3 C = Map.vertices[triangles[triangleIndex + 2]];
			int iA = triangles[triangleIndex];
			int iB = triangles[triangleIndex + 1];
			int iC = triangles[triangleIndex + 2];
			
			switch (workingMode) {
				case 1:
					// vertex marker
					if ((landscapeCameraInputCollision.point - B).sqrMagnitude < (landscapeCameraInputCollision.point - A).sqrMagnitude) { A = B; iA = iB; }
					if ((landscapeCameraInputCollision.point - C).sqrMagnitude < (landscapeCameraInputCollision.point - A).sqrMagnitude) { A = C; iA = iC; }
					break;
				case 2:
					// edge marker
					float pAB = (landscapeCameraInputCollision.point - A - Vector3.Project((landscapeCameraInputCollision.point - A), B - A)).sqrMagnitude;
					float pAC = (landscapeCameraInputCollision.point - A - Vector3.Project((landscapeCameraInputCollision.point - A), C - A)).sqrMagnitude;
					float pBC = (landscapeCameraInputCollision.point - B - Vector3.Project((landscapeCameraInputCollision.point - B), C - B)).sqrMagnitude;
					// The nearest edge is moved into slots A and B; on ties, edge AB is kept.
					if (pAC < pAB && pAC < pBC) { B = C; iB = iC; } else if (pBC < pAB && pBC < pAC) { A = B; B = C; iA = iB; iB = iC; }
					break;
				case 3:
					// triangle marker
					break;
			}
			Map.verticesUnderCursor = new Vector3[]{A, B, C};
			Map.verticeIdsUnderCursor = new int[]{iA, iB, iC};
		} else {
			glDraw = false;
			terrainUnderCursor = -1;
		}
		
		if (Input.GetMouseButtonDown(0)) {
			if (hasCollidedWithTerrain) {
				// A plain click replaces the selection with the hovered element, and Ctrl+click
				// toggles it in or out. Shift or Alt clicks without Ctrl change nothing. Checking
				// the key first keeps Dictionary.Add from meeting a duplicate.
				if (!specialKey) {
					currentSelection.Clear();
					currentSelection.Add(CurrentElementId(), CurrentElementValue());
				} else {
					if (ctrlKey) {
						if (currentSelection.ContainsKey(CurrentElementId())) {
							currentSelection.Remove(CurrentElementId());
						} else {
							currentSelection.Add(CurrentElementId(), CurrentElementValue());
						}
					}
				}
			}
		}
		
		if (Input.GetMouseButtonDown(1)) {
			Screen.lockCursor = true;
		}
		if (Input.GetMouseButtonUp(1)) {
			Screen.lockCursor = false;
		}
		
		if (Input.GetMouseButton(1)) {
			// rotation mode
			glDraw = false;
			// Yaw turns this transform and pitch turns cameraLink, which is clamped to 0 to 85
			// degrees.
			transform.localEulerAngles = new Vector3(0.0f, transform.localEulerAngles.y + inputLookX * cameraRotationSpeed * Time.deltaTime, 0.0f);
			cameraLink.transform.localEulerAngles = new Vector3(Mathf.Clamp(cameraLink.transform.localEulerAngles.x + inputLookY * cameraRotationSpeed * Time.deltaTime, 0.0f, 85.0f), 0.0f, 0.0f);
		}
		
		if (!altKey && !ctrlKey) {
			// Scrolling moves along cameraLink's pitched forward direction, not the flat one, and
			// is skipped while Ctrl or Alt is held.
			inputMove += inputScroll * cameraLink.transform.forward * scrollMoveSpeed * Time.deltaTime * (!shiftKey ? 1 : shiftMoveSpeedMultiplier);
		}
		
		// A move that would leave cameraBoundaries is cut to the distance IntersectRay reports; a
		// 10-unit move with enter 4 is scaled by 0.4. If there is no positive hit, the move is
		// dropped.
		if (inputMove.sqrMagnitude > 0.0f && !cameraBoundaries.Contains(transform.position + inputMove)) {
			float enter;
			if (cameraBoundaries.IntersectRay(new Ray(transform.position, inputMove), out enter)) {
				if (enter > 0.0f) {
					inputMove *= enter / inputMove.magnitude;
				} else {
					inputMove = Vector3.zero;
				}
			} else {
				inputMove = Vector3.zero;
			}
		}
		transform.position += inputMove;
		
		if (Input.GetKeyDown(KeyCode.F1)) {
			Map.DisplayMessage("Help is not available in this version.", Color.red);
		}
		if (Input.GetKeyDown(KeyCode.F2)) {
			Map.DisplayMessage((!shiftKey ? "Save" : "Export") + " map functionality is not implemented in this version.", Color.red);
		}
		if (Input.GetKeyDown(KeyCode.F3)) {
			Map.DisplayMessage("Load dialog is not implemented in this version. Loading next map among those found...");
			// F3 wraps the map index back to 0 after the last found file.
			Map.currentMapIndex++;
			if (Map.currentMapIndex >= Map.mapFiles.Length) {
				Map.currentMapIndex = 0;
			}
			Map.LoadMap(Map.currentMapIndex);
		}
	}
	private void OnGUI() {
		if (terrainUnderCursor != -1) {
			GUI.Box(new Rect(1, Screen.height - 25, 300, 24), Map.terrainNames[terrainUnderCursor]);
		}
	}
}
