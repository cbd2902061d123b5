using UnityEngine;

public class ShadowUnit
{
	/// <summary>
	/// Leans the shadow with the device tilt: the top edge stands inclination * halfSize * scale
	/// sideways of the bottom edge.
	/// </summary>
	public static void UpdateShadow(GameObject shadow, float inclination, float halfSize, float scale)
	{
		MeshFilter meshFilter = shadow.GetComponent("MeshFilter") as MeshFilter;
		Vector3[] vertices = meshFilter.mesh.vertices;
		float lean = inclination * halfSize * scale;

		vertices[0].x = vertices[2].x + lean;
		vertices[1].x = vertices[3].x + lean;
		meshFilter.mesh.vertices = vertices;
	}
}
