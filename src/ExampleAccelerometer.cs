/*
 * Each frame shows the X and Y values of three accelerometer axis pairs on the object's GUIText,
 * when one is attached. The values are read through GInput and rounded to two decimals. The
 * application quits when escape is pressed.
 */
using UnityEngine;
using com.cytanor.InputManager;

public class ExampleAccelerometer : MonoBehaviour
{
	protected string TwoDecimals(float val) {
	
		// Rounds to the nearest hundredth by scaling up, rounding and scaling back: 1.2345 gives
		// 123.45, which rounds to 123, then 1.23.
		return (Mathf.Round(val * 100) / 100).ToString();
		
	}

	// Update is called once per frame
	void Update ()
	{
		// Without a GUIText the text update is skipped, but the escape check below still runs
		// every frame.
		if (gameObject.GetComponent<GUIText>()!=null)
			gameObject.GetComponent<GUIText>().text ="ACCELEROMETER INPUT TEST\n"+
			"\n"+
			"Accelerometer interface 1, with mode = 0,\n"+
			"when axis exits from clamp, clamp follows:\n"+
				"("+TwoDecimals(GInput.GetAxis("AccelX1"))+", "+TwoDecimals(GInput.GetAxis("AccelY1"))+")\n"+
			"\n"+
			"Accelerometer interface 2, with mode = 1,\n"+
			"center follows clamp with lowpass filter:\n"+
				"("+TwoDecimals(GInput.GetAxis("AccelX2"))+", "+TwoDecimals(GInput.GetAxis("AccelY2"))+")\n"+
			"\n"+
			"Accelerometer interface 3, with mode = 2,\n"+
			"center is fixed and does not follow clamp:\n"+
				"("+TwoDecimals(GInput.GetAxis("AccelX3"))+", "+TwoDecimals(GInput.GetAxis("AccelY3"))+")\n"+
			"\n"+
			"This test shows 3 different types of\n"+
			"accelerometer handling. You MUST run\n"+
			"THIS EXAMPLE on a device WITH\n"+
			"ACCELEROMETER support. Each\n"+
			"one of the axes is linked to a interface\n"+
			"\n"+
			"Interface 1 is the first diagram,\n"+
			"on the left, interface 2 is the 2nd,\n"+
			"and interface 3 is the one on the right.\n"+
			"Each one with a different kind of filter.\n\n"+
			"Watch each one separately to check\n"+
			"what kind of filtering suits to more to you!";
		
		// quit when esc is pressed
		if (GInput.GetKeyDown("escape"))
		{
			Application.Quit();
		}
	}
}
