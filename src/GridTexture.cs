/*
 * Builds grids from thin line meshes made by Game.genMesh. getGridTexture bakes them once into a
 * screen-sized RenderTexture through mGridCamera, then schedules clear, which waits for the
 * frame's end before disabling the camera and destroying the lines kept in mMeshes.
 * genGridAtBottom instead builds lasting faint lines under a given parent, using per-vertex alpha
 * for transparency.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridTexture : MonoBehaviour {

	public Camera	mGridCamera;
	public Material	mGridMaterial  ;

	List<GameObject> mMeshes ;
	public RenderTexture getGridTexture(float cellSize, int iSize, int jSize ) {

		// Camera and lines share an x offset of two screen widths to the left; with width 800 the
		// camera sits at x = -1200.
		mGridCamera.transform.position  = new Vector3((Screen.width/2.0f) - (Screen.width + Screen.width) , -Screen.height/2.0f, -1.0f);

		// Depth 0 means no depth buffer; the texture only holds flat lines.
		RenderTexture gridTexture = new RenderTexture(Screen.width, Screen.height, 0);
		gridTexture.anisoLevel		= 0;		
		gridTexture.filterMode 		= FilterMode.Bilinear;
		gridTexture.generateMips 	= false;
		gridTexture.wrapMode 		= TextureWrapMode.Clamp;
		gridTexture.Create();

		mGridCamera.targetTexture = gridTexture;
		// The previous active target is saved so it can be restored after the one-off render.
		RenderTexture temp = RenderTexture.active;
		RenderTexture.active = gridTexture;

		mMeshes = new List<GameObject>() ;

		Game game = GetComponent("Game") as Game;
		// Horizontal lines sit at j*cellSize above y = -Screen.height, j from 1 to jSize
		// inclusive; cellSize 40, jSize 3 gives 40, 80 and 120 above the bottom.
		for (int j = 1; j <= jSize; j++) {
			GameObject gridLineH = game.genMesh(Screen.width, 1.0f, Vector3.zero, -1);

			gridLineH.renderer.material = mGridMaterial;
			gridLineH.transform.position = new Vector3((Screen.width/2.0f) - (Screen.width + Screen.width) , -Screen.height + ( j * cellSize), - 0.5f);
			mMeshes.Add(gridLineH);
		}
		
		// Only interior vertical lines are drawn: iSize 10 gives 9 lines, at cellSize to
		// 9*cellSize.
		for (int i = 1; i < iSize; i++) {
			GameObject gridLineV = game.genMesh(1.0f, Screen.height, Vector3.zero, -1);
			gridLineV.renderer.material = mGridMaterial;
			gridLineV.transform.position = new Vector3( i*cellSize - (Screen.width + Screen.width) , -Screen.height/2.0f, - 0.5f);
			mMeshes.Add(gridLineV);
		}

		// Render draws the lines into gridTexture once; the camera is not needed afterwards.
		mGridCamera.Render();
		RenderTexture.active = temp;

		StartCoroutine( clear()) ;
		
		return gridTexture;
	}
	public IEnumerator clear(){

		// Waiting for the end of the frame keeps the meshes alive until this frame's rendering is
		// finished.
		yield return new WaitForEndOfFrame();
		mGridCamera.gameObject.SetActive(false) ;
		foreach( GameObject go in mMeshes){
			Destroy(go );
		}
		mMeshes.RemoveRange(0, mMeshes.Count );
	}

	/// <summary>
	/// Two horizontal lines at cellSize and 2*cellSize above the bottom, with alpha 0.1 and 0.06,
	/// and two rows of vertical lines, each 1.5*cellSize tall.
	/// </summary>
	public void genGridAtBottom(Material colorMat, GameObject parent, float cellSize, int iSize, int jSize ) {

		Game game = GetComponent("Game") as Game;

		for (int j = 1; j <= 2; j++) {
			GameObject gridLineH = game.genMesh(Screen.width, 1.0f, Vector3.zero, -1);
			gridLineH.renderer.material = colorMat;
			gridLineH.transform.position = new Vector3(Screen.width/2.0f , -Screen.height + ( j * cellSize), 1.5f );
			gridLineH.transform.parent = parent.transform;
			MeshFilter meshFilter = gridLineH.GetComponent("MeshFilter") as MeshFilter;
			float a = 0.1f;
			if( j == 2 ){
				a = 0.06f ;
			}
			Color color = new Color(1.0f, 1.0f, 1.0f, a);
			// Four colors, one per vertex of the generated line mesh; the array length must match
			// its vertex count.
			meshFilter.mesh.colors = new Color[]{ color, color, color, color};
		}

		for (int i = 1; i < iSize; i++) {
			// Centred at 0.75*cellSize above the bottom, so it spans from the bottom to
			// 1.5*cellSize.
			GameObject gridLineV = game.genMesh(1.0f, cellSize + cellSize * 0.5f, Vector3.zero, -1);
			gridLineV.renderer.material = colorMat;
			gridLineV.transform.position = new Vector3( i*cellSize , -Screen.height + ((cellSize + cellSize * 0.5f) ) * 0.5f , 1.5f );
			gridLineV.transform.parent = parent.transform;
			MeshFilter meshFilter = gridLineV.GetComponent("MeshFilter") as MeshFilter;
			Color color = new Color(1.0f, 1.0f, 1.0f, 0.1f );
			meshFilter.mesh.colors = new Color[]{ color, color, color, color};
		}
		
		for (int i = 1; i < iSize; i++) {
			GameObject gridLineV = game.genMesh(1.0f, cellSize + cellSize * 0.5f, Vector3.zero, -1);
			gridLineV.renderer.material = colorMat;
			// Centred at 2.25*cellSize above the bottom, spanning 1.5*cellSize to 3*cellSize; with
			// cellSize 40 that is 60 to 120.
			gridLineV.transform.position = new Vector3( i*cellSize 
			                                           , (-Screen.height + ( cellSize)+ (cellSize) + cellSize * 0.5f * 0.5f)
			                                           , 1.5f );
			gridLineV.transform.parent = parent.transform;
			MeshFilter meshFilter = gridLineV.GetComponent("MeshFilter") as MeshFilter;
			Color color = new Color(1.0f, 1.0f, 1.0f, 0.1f );
			Color color2 = new Color(1.0f, 1.0f, 1.0f, 0.0f );
			// Two vertices at alpha 0 and two at 0.1, so the line fades along its length in
			// genMesh's vertex order.
			meshFilter.mesh.colors = new Color[]{ color2, color2,color, color};
		}
	}
}
