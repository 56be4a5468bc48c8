/*
 * Moves a first-person rigidbody with a jetpack that tilts it. While Jump is held, a low-pass
 * filtered tilt follows the movement input and thrust pushes the body along a direction leaning
 * forward with its rising speed. When Jump is released, the tilt decays toward level. The body's
 * rotation combines the mouse yaw with the jetpack pitch and roll. An axis name and getter chosen
 * in the inspector can also be logged every frame.
 */
using UnityEngine;
using com.cytanor.InputManager;

public class ExampleWithAbsoluteDetectionWithCuteJump : MonoBehaviour
{
	public float walkForce = 10.0f;
	public float jumpForce = 20.0f;
	
	public Rigidbody bodyRigidbody;
	public GameObject cameraGameObject;
	public Rigidbody shootRigidbody;

	// polling
	public string pollAxis;
	public PollSelect pollFunction;
	public int pollAttribute;

	public enum PollSelect {GetAxis=0,GetButton,Getb,Geti,Gets,Get1f,Get2f,Get3f,Get4f}; 
	
	// camera
	private float multLookX = 5.0f, multLookY = 5.0f;
	
	// flying 
	private float filterMove = 0.05f;
	/// <summary>
	/// Set so low that the velocity check below nearly always passes, so while Jump is held the
	/// tilt follows the input.
	/// </summary>
	private float value2Threshold = -9999.0f;
	/// <summary>
	/// Upward speed above which the thrust leans from the body's up axis toward its forward axis.
	/// </summary>
	private float value2Threshold2 = 1.0f;
	private float valueLookX2Angle = 10.0f;
	private float valueLookZ2Angle = 40.0f;
	private float jetPackAngleMultiplier = 0.4f;

	// internal  vars
	private float valueLookX, valueLookY, valueLookX2, valueLookZ2, valueMoveZ, valueMoveX;
	private Quaternion bodyRigidbodyRotation = Quaternion.identity;
	private Quaternion cameraGameObjectRotation = Quaternion.identity;

	// Update is called once per frame
	void Update ()
	{

		GInputManager.lockCursorManager(true);

		//
		// TEST IF MOUSE IS AVAILABLE
		//
		if (GInputMenu.menuOpened)
		{

			bodyRigidbody.transform.rotation = bodyRigidbodyRotation;
			return;
		}
		
		
		//
		// MOUSE LOOKAROUND
		//
		if (GInputHelper.configGetValueBool(GInputManager.configInterface("Mouse X"),"absolute",false))
			valueLookX = GInput.GetAxis("Mouse X") * multLookX;
		else
			valueLookX = valueLookX + GInput.GetAxis("Mouse X")  * multLookX;

		if (GInputHelper.configGetValueBool(GInputManager.configInterface("Mouse Y"),"absolute",false))
			valueLookY = -GInput.GetAxis("Mouse Y") * multLookY;
		else
			valueLookY = valueLookY - GInput.GetAxis("Mouse Y") * multLookY;


		//
		// MOVEMENT INPUT
		//
		valueMoveZ = GInput.GetAxis ("Vertical");
		valueMoveX = GInput.GetAxis ("Horizontal");

		bodyRigidbody.AddForce(
			bodyRigidbody.transform.forward * valueMoveZ *walkForce
			+ bodyRigidbody.transform.right * valueMoveX * walkForce
			);


		
		//
		// FLYING CONTROL
		//
		if (GInput.GetButton("Jump"))
		{
			if (bodyRigidbody.velocity.y > value2Threshold)
			{
				// Exponential low-pass: each frame keeps 95% of the old tilt and adds 5% of the
				// input. Holding Horizontal at 1 from 0 gives 0.05, then 0.0975, and so on toward
				// 1.
				valueLookZ2 = valueLookZ2 * (1-filterMove) + valueMoveX * filterMove;
				valueLookX2 = valueLookX2 * (1-filterMove) + valueMoveZ * filterMove;
			}
			else
			{
				// Here the input is ignored and the tilt shrinks by 5% per frame, for example 1,
				// then 0.95, then 0.9025.
				valueLookZ2 = valueLookZ2 * (1-filterMove);
				valueLookX2 = valueLookX2 * (1-filterMove);
			}
			
			// The thrust turns from up toward forward by (vy − 1) × 0.4 radians, so at vy = 2 the
			// turn is 0.4 radians. RotateTowards never turns past forward.
			if (bodyRigidbody.velocity.y > value2Threshold2)
				bodyRigidbody.AddForce(jumpForce*
				                       Vector3.RotateTowards(
					bodyRigidbody.transform.up,
					bodyRigidbody.transform.forward,
					(bodyRigidbody.velocity.y - value2Threshold2)*jetPackAngleMultiplier,0
					)
				);
			else
			{
				bodyRigidbody.AddForce(jumpForce*Vector3.up);
			}
		}
		else
		{
			valueLookZ2 = valueLookZ2 * (1-filterMove);
			valueLookX2 = valueLookX2 * (1-filterMove);
		}
		
		if (GInput.GetButton("Fire1"))
		{
			ShootManager.Shoot(shootRigidbody,cameraGameObject.transform);
		}

		// A filtered value of 1 gives 10 degrees of pitch on Vertical and 40 degrees of roll on
		// Horizontal.
		bodyRigidbodyRotation.eulerAngles = new Vector3(valueLookX2 * valueLookX2Angle, valueLookX, -valueLookZ2 * valueLookZ2Angle);
		bodyRigidbody.transform.rotation = bodyRigidbodyRotation;
		cameraGameObjectRotation.eulerAngles = new Vector3(valueLookY, 0, 0);
		cameraGameObject.transform.localRotation = cameraGameObjectRotation;
		
		//
		// TEXT POLLING SAMPLES - USE ONLY FOR TESTING / DEBUGGING
		//
		if (pollAxis!=null && pollAxis.Length>0)
		{
			
			// Getters other than GetAxis and GetButton go through the interface bound to the axis,
			// with pollAttribute as their second argument.
			switch (pollFunction)
			{
			case PollSelect.GetAxis:
				Debug.Log("polling axis <"+pollAxis+">, value = "+GInput.GetAxis(pollAxis)+";"); 
				break;
			case PollSelect.GetButton:
				Debug.Log("polling button <"+pollAxis+">, value = "+GInput.GetButton(pollAxis)+";"); 
				break;
			case PollSelect.Getb:
				Debug.Log("polling axis <"+pollAxis+">, value = "+GInput.getInterface(pollAxis).Getb(pollAxis,pollAttribute)+";"); 
				break;
			case PollSelect.Geti:
				Debug.Log("polling axis <"+pollAxis+">, value = "+GInput.getInterface(pollAxis).Geti(pollAxis,pollAttribute)+";"); 
				break;
			case PollSelect.Gets:
				Debug.Log("polling axis <"+pollAxis+">, value = "+GInput.getInterface(pollAxis).Gets(pollAxis,pollAttribute)+";"); 
				break;
			case PollSelect.Get1f:
				Debug.Log("polling axis <"+pollAxis+">, value = "+GInput.getInterface(pollAxis).Get1f(pollAxis,pollAttribute)+";"); 
				break;
			case PollSelect.Get2f:
				Debug.Log("polling axis <"+pollAxis+">, value = "+GInput.getInterface(pollAxis).Get2f(pollAxis,pollAttribute)+";"); 
				break;
			case PollSelect.Get3f:
				Debug.Log("polling axis <"+pollAxis+">, value = "+GInput.getInterface(pollAxis).Get3f(pollAxis,pollAttribute)+";"); 
				break;
			case PollSelect.Get4f:
				Debug.Log("polling axis <"+pollAxis+">, value = "+GInput.getInterface(pollAxis).Get4f(pollAxis,pollAttribute)+";"); 
				break;
			}
			
		}
	}
}
