/*
 * Parses a text map file into a Unity mesh with 14 submeshes, one per terrain material. The file
 * gives a vertex count and one "x y z" line per vertex, then a triangle count and one line per
 * triangle. A first pass counts triangles per material, and a second copies each material's
 * triangles into its submesh. A missing file yields an empty mesh rather than null.
 */
using System;
using System.IO;
using System.Globalization;
using UnityEngine;

public class MapSaveLoad : MonoBehaviour {
	void Start () {
		
	}
	void Update () {
		
	}
	public static Mesh LoadMapFile(string path) {
		Mesh mesh = new Mesh();
		mesh.subMeshCount = 14;
		if (File.Exists(path)) {
			String[] lines = File.ReadAllLines(path);
			int i = 0;
			int numVertices = Int32.Parse(lines[i++].Trim());
			Debug.Log("Found " + numVertices + " vertices.");
			Vector3[] vertices = new Vector3[numVertices];
			for (int j = 0; j < numVertices; j++) {
				// Fields are split on single spaces, and floats parse with the invariant culture,
				// so '.' is the decimal mark whatever the locale.
				string[] line = lines[j + 1].Split(" "[0]);
				float[] values = new float[3];
				for (int n = 0; n < line.Length; n++) {
					values[n] = float.Parse(line[n], CultureInfo.InvariantCulture);
				}
				// actual insertion - also swap Y and Z axis to comply with Unity 3D specs
				vertices[j] = new Vector3(values[0], values[2], values[1]);
				i++;
			}
			Debug.Log("Loaded " + numVertices + " vertices.");
			mesh.vertices = vertices;
			
			// i now points past the vertex lines, so the triangle lines start right after this
			// count line.
			int numTriangles = Int32.Parse(lines[i++].Trim());
			Debug.Log("Found " + numTriangles + " triangles.");
			int[,] triangles = new int[numTriangles,4];
			int[] numTrianglesPerMat = new int[mesh.subMeshCount];
			int totTrianglesParsed = 0;
			for (int j = 0; j < numTriangles; j++) {
				string[] line = lines[i + j].Split(" "[0]);
				int[] values = new int[6];
				for (int n = 0; n < line.Length; n++) {
					values[n] = Int32.Parse(line[n]);
				}
				// Field 0 is the material index and must be below 14; fields 3 to 5 are vertex
				// ids.
				numTrianglesPerMat[values[0]]++;
				triangles[j,0] = values[0];
				triangles[j,1] = values[3];
				triangles[j,2] = values[4];
				triangles[j,3] = values[5];
				totTrianglesParsed++;
			}
			if (totTrianglesParsed < numTriangles) {
				Debug.Log("ERROR: file lists " + numTriangles + " triangles, but only " + totTrianglesParsed + " have been parsed.");
				return null;
			}
			for (int n = 0; n < numTrianglesPerMat.Length; n++) {
				Debug.Log("Parsing material #" + n + " with " + numTrianglesPerMat[n] + " triangles...");
				// Materials [0, 3, 0] give material 0 six indices and material 3 three; unused
				// materials get empty submeshes.
				int[] triangs = new int[numTrianglesPerMat[n] * 3];
				Debug.Log("Insert triangles array size is " + triangs.Length);
				i = 0;
				for (int j = 0; j < numTriangles; j++) {
					if (triangles[j,0] == n) {
						if (i*3 < triangs.Length) {
							// Indices go in reverse order, undoing the winding flip caused by
							// swapping Y and Z.
							triangs[i*3] = triangles[j,3];
							triangs[i*3+1] = triangles[j,2];
							triangs[i*3+2] = triangles[j,1];
							i++;
						} else {
							Debug.Log("Checking triangle #" + j + " found material #" + triangles[j,0] + " but insertion array already full!");
							return null;
						}
					}
				}
				Debug.Log("Completed parsing material #" + n + " with " + numTrianglesPerMat[n] + " triangles.");
				mesh.SetTriangles(triangs, n);
			}
		}
		mesh.RecalculateNormals();
		return mesh;
	}
}
