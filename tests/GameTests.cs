using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f);

	[Fact]
	public void FlatShadingGivesEachTriangleItsOwnVerticesAndNormal() {
		Scene.Clear();
		Vector3[] corners = { new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 1, 0) };
		int[] triangles = { 0, 1, 2, 0, 2, 3 };
		Mesh mesh = new Mesh { vertices = corners, triangles = triangles.ToArray() };
		GameObject quad = new GameObject("Quad");
		quad.AddComponent<MeshFilter>().mesh = mesh;
		quad.AddComponent<RecalculateTriangles>();
		Scene.Frame(1 / 60.0f);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, mesh.triangles);
		Assert.Equal(triangles.Select(i => corners[i]), mesh.vertices);
		for(int i = 0; i < 6; i++) {
			Near(i < 3 ? Vector3.up : new Vector3(-0.57735f, 0.57735f, 0.57735f), mesh.normals[i]);
		}
	}
}
