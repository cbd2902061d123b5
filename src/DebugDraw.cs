/*
 * Draws coloured debug lines with immediate-mode GL through one lazily created, alpha-blended line
 * material, reached via a static instance set in Awake.
 */
using UnityEngine;

public class DebugDraw : MonoBehaviour
{
	static DebugDraw gInstance = null;
	/// <summary>
	/// Null until some DebugDraw's Awake runs; if there are several, the last one to wake wins.
	/// </summary>
	public static DebugDraw Instance { get { return gInstance; } }
	
	void Awake()
	{
		gInstance = this;
	}
	
	static Material gLineMaterial = null;
	
	static void CreateLineMaterial()
	{
	if( !gLineMaterial ) 
	{
		gLineMaterial = new Material( "Shader \"Lines/Colored Blended\" {" +
			
	        "SubShader { Pass { " +
	        "    Blend SrcAlpha OneMinusSrcAlpha " +
	        "    ZWrite Off Cull Off Fog { Mode Off } " +
			"    BindChannels {" +
			"      Bind \"vertex\", vertex Bind \"color\", color }" +
	        "} } }" );
		gLineMaterial.hideFlags = HideFlags.HideAndDontSave;
		gLineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
	}
	}
	
public void Line(Vector3 from, Vector3 to, Color color)
{
	CreateLineMaterial();
	gLineMaterial.SetPass(0);
	// Push and pop leave the caller's GL matrices unchanged; the vertices use whatever matrices
	// are current.
	GL.PushMatrix();

	GL.Begin(GL.LINES);
	GL.Color(color);
	GL.Vertex3( from.x,from.y,from.z );
	GL.Vertex3( to.x, to.y, to.z );
	GL.End();
	
	GL.PopMatrix();
}

}
