/*
 * Derives scale factors that fit a 640x960 portrait design onto the current screen. getXY and
 * getOnly compare the two aspect ratios by cross-multiplying and shrink one axis. getDotXY and
 * getDotScale compare height/width ratios instead, and getDotScale also subtracts fixed margins.
 * getTreasurePos combines these to map a point from a 6x9 design space onto the screen.
 */
using UnityEngine;

public class UIadaptation {
	public static float adW = 90;
	public static float waveW = 134;

	public static Vector2 getXY() {
		float designWidth = 640;//设计尺寸 宽
		float designHeight = 960;//设计尺寸 高
		
		float designRe = designHeight * Screen.width;
		float originalRe = designWidth * Screen.height;
		
		float ratio_X = 0;
		float ratio_Y = 0;		
		
		// 960*W >= 640*H means the screen is at least as wide as 2:3, so only Y shrinks. For a
		// 768x1024 screen, ratio_Y = 655360/737280 ≈ 0.889, and getOnly returns that smaller
		// factor.
		if(designRe >= originalRe){
			ratio_X = 1;
			ratio_Y = originalRe/designRe;
		}else{
			ratio_Y = 1;
			ratio_X = designRe/originalRe;
		}
		
		return new Vector2(ratio_X,ratio_Y);
	}

	public static float getOnly() {
		float designWidth = 640;//设计尺寸 宽
		float designHeight = 960;//设计尺寸 高
		
		float designRe = designHeight * Screen.width;
		float originalRe = designWidth * Screen.height;
		
		float ratio_X = 0;
		float ratio_Y = 0;		
		
		if(designRe >= originalRe){
			ratio_X = 1;
			ratio_Y = originalRe/designRe;
			return ratio_Y;
		}else{
			ratio_Y = 1;
			ratio_X = designRe/originalRe;
			return ratio_X;
		}		
	}

	public static Vector2 getDotXY() {
		float defaultW = 640;
		float defaultH = 960;
		float oneRate = 0f;
		float twoRate = 0f;		
		
		// A screen taller than 2:3 keeps Y at 1 and scales X by the screen width over the design
		// width fitted to the screen height. For 720x1280, ratio_X = 720/(640*1.333) ≈ 0.844.
		oneRate = (float)Screen.height/(float)Screen.width;
		twoRate = defaultH/defaultW;
		
		float ratio_X = 0;
		float ratio_Y = 0;			
		if(oneRate >= twoRate){
			ratio_Y = 1;
			ratio_X = Screen.width/(defaultW * (Screen.height/defaultH));
		}else{
			ratio_X = 1;
			ratio_Y = Screen.height/(defaultH * (Screen.width/defaultW));
		}
		
		return new Vector2(ratio_X,ratio_Y);	
	}

	public static Vector2 getTreasurePos(Vector3 v3) {
		float defaultW = 6;
		float defaultH = 9;	
		
		Vector3 v3pos = new Vector3(0,0,0);
		// x starts at the left edge -3 scaled by getDotXY and adds the point's distance from the
		// design's left edge, scaled by getDotScale. y starts at the top edge 4.5 scaled by getXY
		// and subtracts the distance from the design's top. The returned Vector2 drops z.
		v3pos.x =  -defaultW/2*getDotXY().x+ (v3.x + defaultW/2) * getDotScale().x;
		v3pos.y =  defaultH/2*getXY().y- (defaultH/2-v3.y) * getDotScale().y;
		return v3pos;	
	}

	
	/// <summary>
	/// Uses the same comparison as getDotXY, but removes a margin from both the screen size and the
	/// fitted design size before dividing: waveW scaled by getXY().x horizontally, adW vertically.
	/// </summary>
	public static Vector2 getDotScale() {
		float defaultW = 640;
		float defaultH = 960;
		float oneRate = 0f;
		float twoRate = 0f;		
		
		oneRate = (float)Screen.height/(float)Screen.width;
		twoRate = defaultH/defaultW;
		
		float ratio_X = 0;
		float ratio_Y = 0;			
		if(oneRate >= twoRate){
			ratio_Y = 1;
			ratio_X = (Screen.width - waveW*getXY().x)/(defaultW * (Screen.height/defaultH) - waveW*getXY().x);		
		}else{
			ratio_X = 1;
			ratio_Y = (Screen.height - adW)/(defaultH * (Screen.width/defaultW) - adW);
		}
		
		return new Vector2(ratio_X,ratio_Y);		
	}

}
