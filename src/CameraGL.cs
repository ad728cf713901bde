/*
 * After the camera renders, draws overlays in immediate-mode GL on top of the terrain. These are
 * an optional black wireframe of every triangle, the current selection in red and the element
 * under the cursor in white. Element positions come from Map.vertices and Map.verticesUnderCursor,
 * and the flags and selection come from CameraControl.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraGL : MonoBehaviour {
	public CameraControl mainScript;
	public MeshFilter meshFilter;
	private Material lineMat;
	/// <summary>
	/// Builds the overlay material from inline shader source with alpha blending, no depth writes
	/// and no culling. The hide flags keep it out of the hierarchy and out of saved scenes.
	/// </summary>
	private static Material CreateLineMaterial() {
		Material lineMat = new Material("Shader \"Lines/Colored Blended\" {SubShader { Pass {     Blend SrcAlpha OneMinusSrcAlpha     ZWrite Off Cull Off Fog { Mode Off }     BindChannels {      Bind \"vertex\", vertex Bind \"color\", color }} } }");
		lineMat.hideFlags = HideFlags.HideAndDontSave;
		lineMat.shader.hideFlags = HideFlags.HideAndDontSave;
		return lineMat;
	}
	private void DrawGLVertexMarker(Vector3 pos, Color color) {
		// pyramid marker for a vertex position
		GL.Begin(GL.TRIANGLES);
		GL.Color(color);
		// Four faces of a pyramid 0.3 high over a diamond base 0.4 wide; the base is left open.
		GL.Vertex(pos + new Vector3(-0.2f, 0.0f, 0.0f));
		GL.Vertex(pos + new Vector3(0.0f, 0.0f, -0.2f));
		GL.Vertex(pos + new Vector3(0.0f, 0.3f, 0.0f));
		GL.Vertex(pos + new Vector3(-0.2f, 0.0f, 0.0f));
		GL.Vertex(pos + new Vector3(0.0f, 0.0f, 0.2f));
		GL.Vertex(pos + new Vector3(0.0f, 0.3f, 0.0f));
		GL.Vertex(pos + new Vector3(0.2f, 0.0f, 0.0f));
		GL.Vertex(pos + new Vector3(0.0f, 0.0f, -0.2f));
		GL.Vertex(pos + new Vector3(0.0f, 0.3f, 0.0f));
		GL.Vertex(pos + new Vector3(0.2f, 0.0f, 0.0f));
		GL.Vertex(pos + new Vector3(0.0f, 0.0f, 0.2f));
		GL.Vertex(pos + new Vector3(0.0f, 0.3f, 0.0f));
		GL.End();
	}
	private void OnPostRender() {
		// The material is created once, on the first rendered frame.
		if (lineMat == null) {
			lineMat = CreateLineMaterial();
		}
		// SetPass must come before the GL calls so they draw with this material.
		lineMat.SetPass(0);
		
		// Display default grid (an extra pass)
		if (mainScript.glDrawGrid) {
			int[] triangles = meshFilter.mesh.triangles;
			// Draw all triangles
			GL.Begin(GL.LINES);
			GL.Color(Color.black);
			// Each index triple becomes three segments. mesh.triangles joins all submeshes, so
			// every terrain type is outlined.
			for (int i = 0; i * 3 < triangles.Length; i++) {
				GL.Vertex(Map.vertices[triangles[i * 3]]);
				GL.Vertex(Map.vertices[triangles[i * 3 + 1]]);
				GL.Vertex(Map.vertices[triangles[i * 3 + 1]]);
				GL.Vertex(Map.vertices[triangles[i * 3 + 2]]);
				GL.Vertex(Map.vertices[triangles[i * 3 + 2]]);
				GL.Vertex(Map.vertices[triangles[i * 3]]);
			}
			GL.End();
		}
		
		// Parse selected elements
		if (mainScript.workingMode == 1) {
			// Vertex selected
			foreach(KeyValuePair<string, int[]> kvp in mainScript.currentSelection) {
				// Vertex entries hold one id, so only Value[0] is read; the edge and triangle
				// branches read two and three.
				DrawGLVertexMarker(Map.vertices[kvp.Value[0]], Color.red);
			}
		} else if (mainScript.workingMode == 2) {
			// Edges HIGHLIGHT with lines
			GL.Begin(GL.LINES);
			GL.Color(Color.red);
			foreach(KeyValuePair<string, int[]> kvp in mainScript.currentSelection) {
				GL.Vertex(Map.vertices[kvp.Value[0]]);
				GL.Vertex(Map.vertices[kvp.Value[1]]);
			}
			GL.End();
		} else {
			// Triangles HIGHLIGHT with area
			GL.Begin(GL.TRIANGLES);
			// An alpha of 0.1 makes the fill translucent through the material's blending.
			GL.Color(new Color(1.0f, 0.0f, 0.0f, 0.1f));
			foreach(KeyValuePair<string, int[]> kvp in mainScript.currentSelection) {
				GL.Vertex(Map.vertices[kvp.Value[0]]);
				GL.Vertex(Map.vertices[kvp.Value[1]]);
				GL.Vertex(Map.vertices[kvp.Value[2]]);
			}
			GL.End();
		}
		// Parse current cursor position
		if (mainScript.glDraw) {
			if (mainScript.workingMode == 1) {
				// Vertex cursor
				DrawGLVertexMarker(Map.verticesUnderCursor[0], Color.white);
			} else if (mainScript.workingMode == 2) {
				// Edge cursor
				GL.Begin(GL.LINES);
				GL.Color(Color.white);
				GL.Vertex(Map.verticesUnderCursor[0]);
				GL.Vertex(Map.verticesUnderCursor[1]);
				GL.End();
			} else if (mainScript.workingMode == 3) {
				// Triangle cursor
				GL.Begin(GL.LINES);
				GL.Color(Color.white);
				GL.Vertex(Map.verticesUnderCursor[0]);
				GL.Vertex(Map.verticesUnderCursor[1]);
				GL.Vertex(Map.verticesUnderCursor[1]);
				GL.Vertex(Map.verticesUnderCursor[2]);
				GL.Vertex(Map.verticesUnderCursor[2]);
				GL.Vertex(Map.verticesUnderCursor[0]);
				GL.End();
			}
		}
	}
}
