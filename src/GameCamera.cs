/*
 * On Awake, sets orthographic half-height so one world unit spans one screen pixel.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {

	public Camera mMainCamera;
	
	void Awake() {
		mMainCamera.orthographicSize = Screen.height * 0.5f;
	}
}
