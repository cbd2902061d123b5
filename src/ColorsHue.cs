/*
 * Shifts an RGB colour's hue by a number of degrees while keeping saturation and lightness, by
 * converting to HSL, moving the hue and converting back; all components, hue included, are 0..1
 * floats.
 */
using UnityEngine;
public class ColorsHue : MonoBehaviour {

	// Converts HSL value to RGB
	static Vector3 HSL2RGB(Vector3 hsl){
		
 	float h = 0;
  	float s = 0;
  	float l = 0;
  	float temp1 = 0;
	float temp2 = 0;
  	float[] temp3 = new float[3];
	
	h = hsl.x;
  	s = hsl.y;
  	l = hsl.z;
 
 
  	if (s == 0)
  	{
    // achromatic color (gray scale) 
		return new Vector3(l,l,l);

  	}
  	else
  	{
  		
    	// temp2 is the largest channel and temp1 the smallest; each channel's hue is offset by
    	// +1/3, 0 or -1/3 and wrapped once, then ramps up over the first sixth, holds temp2 until
    	// one half, ramps down until two thirds, and stays at temp1 after that.
    	if (l < 0.5f)	
    	  temp2 = l * (1 + s);
    	else      
     	 temp2 = l + s - l * s;
		 
    	temp1 = 2 * l - temp2;
    	temp3[0] = h + 1.0f / 3.0f;	
		temp3[1] = h;
		temp3[2] = h - 1.0f / 3.0f;
		
		for(int i = 0; i < 3; i++){
			
			if(temp3[i]<0)	temp3[i]++;
			if(temp3[i]>1)	temp3[i]--;

      		if (6 * temp3[i] < 1)   
      		  temp3[i] = temp1 + (temp2 - temp1) * 6 * temp3[i];
     		else if (2 * temp3[i] < 1)    
     		   temp3[i] = temp2;
      		else if (3 * temp3[i] < 2)    
      		  temp3[i] = temp1 + (temp2 - temp1) * ((2.0f / 3.0f) - temp3[i]) * 6;
      		else     
      		  temp3[i] = temp1;
			  
			  
		}
   	}
	 
	return new Vector3(temp3[0],temp3[1],temp3[2]);
	}


	// Converts RGB to HSL
	static Vector3 RGB2HSL(Vector3 rgb){

  	float h = 0;
  	float s = 0;
  	float l = 0;

  	float max = 0;
  	float min = 0;
  	float delta = 0;
  	float DR = 0;
	float DG = 0;
	float DB = 0;
  
	
	max = Mathf.Max(rgb.x,rgb.y);
	max = Mathf.Max(max,rgb.z);
	
	min = Mathf.Min(rgb.x,rgb.y);
	min = Mathf.Min(min,rgb.z);
	
	
  	l = (min + max)/2;
	
  	if (l <= 0) {
		
  		return new Vector3(h,s,l);
		
  	}
  	delta = max - min;
  	s = delta;

  	// Zero delta is grey and is returned with hue 0 before any division by delta; white, the only
  	// case that makes 2 - max - min zero, also ends here.
  	if (s > 0) {
  	  s /= l <= 0.5f ? max + min: 2 - max - min;
  	} else {
		return new Vector3(h,s,l);
  	}

  	DR = (max - rgb.x) / delta;
  	DG = (max - rgb.y) / delta;
  	DB = (max - rgb.z) / delta;

  	// The max and min channels choose the sixth of the wheel; pure red gives 5 + DB = 6, so hue 1,
  	// which HSL2RGB treats the same as 0.
  	if(rgb.x == max) {
  		h = rgb.y == min ? 5.0f + DB : 1.0f - DG;
  	} else if(rgb.y == max) { 
    	h = rgb.z == min ? 1.0f + DR : 3.0f - DB;
  	} else {
    	h = rgb.x == min ? 3.0f + DG : 5.0f - DR;
  	}
  	h /= 6;
	
	return new Vector3(h,s,l);
	
	}

	// Shifts Hue. 
	static float ShiftHue(float hue, float degreesShift){
  		
		float temp = degreesShift / 360;
  		hue = hue + temp;
  		


  		// Only one wrap is applied, so 0.9 shifted by 72 degrees gives 1.1, then 0.1.
  		if (hue > 1) {
    		hue = hue - 1;
  		}
		if (hue < 0) {
    		hue = hue + 1;
		}

  	return hue;
	}

	// Shifts Hue in HSL
	static Vector3 ShiftHueInHSL(Vector3 hsl, float degreesShift){


  	hsl.x = ShiftHue(hsl.x, degreesShift);
	
  	return hsl;
	}

	// Shifts Hue in RGB
	public static Vector3 ShiftRGB(Vector3 rgb, float degreesShift){
	
	return HSL2RGB(ShiftHueInHSL(RGB2HSL(rgb),degreesShift));
	}

	
}
