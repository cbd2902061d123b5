using UnityEngine;

public class BaseUnit
{
	/// <summary>
	/// A 1x1 quad centred on its origin. Vertices 0 and 1 are the top edge, 2 and 3 the bottom one.
	/// </summary>
	public static GameObject CreatePlaneCenter()
	{
		GameObject go = new GameObject("Plane");
		MeshFilter meshFilter = go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();

		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[]{
			new Vector3(-0.5f, 0.5f, 0f),
			new Vector3(0.5f, 0.5f, 0f),
			new Vector3(-0.5f, -0.5f, 0f),
			new Vector3(0.5f, -0.5f, 0f)
		};
		mesh.triangles = new int[]{0, 1, 2, 2, 1, 3};
		meshFilter.mesh = mesh;

		return go;
	}
}
