/*
 * Builds a vertical trail plane above a grid cell in prepare, then fades and narrows it over eight
 * Tick calls using the paired scale and alpha tables; the ninth Tick returns true.
 */
using UnityEngine;

public class FallTrail{

	public GameObject mGameObject;
	public Material mTrailMat;
	
	private int mCurrentStep = -1;

	private static float[] scale = new float[]{1.0f,1.07f,1.1f,0.95f,0.92f,0.9f,0.85f,0.8f};
	private static Color[] color = new Color[]{
		
		new Color(1, 1, 1, 0.08f),
		new Color(1, 1, 1, 0.18f),
		new Color(1, 1, 1, 0.29f),
		new Color(1, 1, 1, 0.18f),
		new Color(1, 1, 1, 0.14f),
		new Color(1, 1, 1, 0.1f),
		new Color(1, 1, 1, 0.08f),
		new Color(1, 1, 1, 0.06f)
	};
	
	public void prepare(int i,int j, int jSize, int unitRot, float cellSize, float cellHalfSize){
		
		float _width = cellSize;
		// The trail runs from the top of the screen down to row j. Example: height 1000, jSize 10, j
		// 4, cell 50 gives 700, centred at y = -350.
		float _height = Screen.height - (jSize - j) * cellSize;
		
		
		
		// Rotations 0 and 2 span three cells across and the others one, giving a width of 3 *
		// cellSize or cellSize.
		if(unitRot == 0 || unitRot == 2){
			
			_width = _width + cellSize+cellSize;
			
		}
		
		Vector3 _worldPos = new Vector3(i*cellSize + cellHalfSize,_height* 0.5f,0.9f);
		
		mGameObject = BaseUnit.CreatePlaneCenter();
		
		mGameObject.renderer.material = mTrailMat;
		Game.setColorToGO(color[0], mGameObject);
		mGameObject.transform.localScale = new Vector3(_width,_height,1);
		// Negating y centres the plane at -height/2, so it spans from y = 0 down to -height.
		mGameObject.transform.position = new Vector3(_worldPos.x,-_worldPos.y,_worldPos.z);
	
	}
	
	public bool Tick(){
		
		mCurrentStep++;
		
		if(mCurrentStep == 8){
			
			return true;
		}
		
		Game.updateColorToGO(color[mCurrentStep], mGameObject);
		// Each factor multiplies the current width, so they compound: a 150-wide trail is 150 *
		// 1.0 * 1.07 * 1.1 ≈ 176.6 after three Ticks.
		mGameObject.transform.localScale = new Vector3(mGameObject.transform.localScale.x * scale[mCurrentStep],
														mGameObject.transform.localScale.y,
														mGameObject.transform.localScale.z);
		
		
		return false;
	}
	
}
