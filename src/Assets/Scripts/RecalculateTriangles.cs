/*
 * Unshares the mesh's vertices at start, giving each triangle corner its own copy, so recalculated
 * normals are per face and shading looks flat.
 */
using UnityEngine;

public class RecalculateTriangles : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Mesh mesh = GetComponent<MeshFilter>().mesh;

		Vector3[] oldVerts = mesh.vertices;
		int[] tris = mesh.triangles;

		Vector3[] verts = new Vector3[tris.Length];
		
		for( int i = 0; i < tris.Length; i++ ) {
			verts[i] = oldVerts[tris[i]];
			tris[i] = i;
		}

		mesh.vertices = verts;
		mesh.triangles = tris;

		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
