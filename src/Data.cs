/*
 * Loads four persistent flags from PlayerPrefs in Awake, caches them, and each setter writes its
 * change straight back; the detail level is fixed at Full during Awake. Callers read the cached
 * fields, so they see stored values only after Awake.
 */
using UnityEngine;

public class Data : MonoBehaviour {
	
	
	public enum E_Details{
		
		None=0,
		Small,
		Full
	}
	
	private bool mIsPremium;
	private bool mIsMusicOn;
	private bool mIsClassicTutorial;
	private bool mIsShapesTutorial;
	
	private E_Details mDetails;
	
	private void Awake() {
	
		mIsPremium = false;
		int premium = PlayerPrefs.GetInt("qubiesIsPremium");
		// A missing key reads as 0, so a new install is not premium, and setPremium can only turn
		// it on.
		if(premium == 1){
			mIsPremium = true;
		}
		
		
		mIsMusicOn = true;
		// The music key and both tutorial keys are stored inverted: 1 means off, so a missing key
		// leaves them on.
		int musicOn = PlayerPrefs.GetInt("qubiesIsMusicOn");
		if(musicOn == 1){
			mIsMusicOn = false;
		}
		
		mIsClassicTutorial = true;
		int classicTutorial = PlayerPrefs.GetInt("qubiesIsClassicTutorial");
		if(classicTutorial == 1){
			mIsClassicTutorial = false;
		}
		
		mIsShapesTutorial = true;
		int shapesTutorial = PlayerPrefs.GetInt("qubiesIsShapesTutorial");
		if(shapesTutorial == 1){
			mIsShapesTutorial = false;
		}
		
		setDetails();
		
	}
	
	void Start () {
	
	
	}
	
	
	
	public bool isPremium(){
		
		return mIsPremium;
		
	}
	
	public void setPremium(){
		
		mIsPremium = true;
		
		PlayerPrefs.SetInt("qubiesIsPremium", 1);
		
	}
	
	public bool isMusicOn(){
		
		return mIsMusicOn;
		
	}
	
	public void setMusic(bool music){
		
		mIsMusicOn = music;
		
		// Keeps the inverted storage that Awake reads: on is written as 0.
		if(mIsMusicOn){
			PlayerPrefs.SetInt("qubiesIsMusicOn", 0);
		}else{
			PlayerPrefs.SetInt("qubiesIsMusicOn", 1);
		}
	}
	
	public bool isClassicTutorial(){
		
		return mIsClassicTutorial;
		
	}
	
	public void setClassicTutorial(bool classicTutorial){
		
		mIsClassicTutorial = classicTutorial;
		
		if(mIsClassicTutorial){
			PlayerPrefs.SetInt("qubiesIsClassicTutorial", 0);
		}else{
			PlayerPrefs.SetInt("qubiesIsClassicTutorial", 1);
		}
	}
	
	public bool isShapesTutorial(){
		
		return mIsShapesTutorial;
		
	}
	
	public void setShapesTutorial(bool shapesTutorial){
		
		mIsShapesTutorial = shapesTutorial;
		
		if(mIsShapesTutorial){
			PlayerPrefs.SetInt("qubiesIsShapesTutorial", 0);
		}else{
			PlayerPrefs.SetInt("qubiesIsShapesTutorial", 1);
		}
	}
	
	public E_Details details(){
		
		return mDetails;
	}
	
	private void setDetails(){
		
		mDetails = E_Details.Full;
		
		iOSDetails();
		
	}
	
	private void iOSDetails(){
		
	}
}
