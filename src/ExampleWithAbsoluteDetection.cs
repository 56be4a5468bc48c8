/*
 * Drives a first-person rigidbody each frame. The mouse axes turn the body about its vertical axis
 * and pitch the camera, the movement axes push the body, Jump pushes it up, and Fire1 fires
 * through ShootManager. Each mouse axis's "absolute" config flag decides whether its value is used
 * directly as the angle or added to the running angle. While the input menu is open, only the
 * stored body rotation is reapplied.
 */
using UnityEngine;
using com.cytanor.InputManager;

public class ExampleWithAbsoluteDetection : MonoBehaviour
{
	public float 			walkForce = 10.0f;
	public float 			jumpForce = 20.0f;
	
	public Rigidbody 		bodyRigidbody;
	public GameObject 		cameraGameObject;
	public Rigidbody 		shootRigidbody;
	
	// camera
	private float 			multLookX = 5.0f, multLookY = 5.0f;

	// internal  vars
	private float			valueLookX, valueLookY;
	/// <summary>
	/// Keeps the body yaw between frames so the menu branch can restore it.
	/// </summary>
	private Quaternion 		bodyRigidbodyRotation = Quaternion.identity;
	private Quaternion 		cameraGameObjectRotation = Quaternion.identity;
	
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
		// Y is negated so a positive Mouse Y value gives a negative pitch angle.
		if (GInputHelper.configGetValueBool(GInputManager.configInterface("Mouse Y"),"absolute",false))
			valueLookY = -GInput.GetAxis("Mouse Y") * multLookY;
		else
			valueLookY = valueLookY - GInput.GetAxis("Mouse Y") * multLookY;
		
		bodyRigidbodyRotation.eulerAngles = new Vector3(0, valueLookX,0);
		bodyRigidbody.transform.rotation = bodyRigidbodyRotation;
		cameraGameObjectRotation.eulerAngles = new Vector3(valueLookY, 0, 0);
		cameraGameObject.transform.localRotation = cameraGameObjectRotation;



		//
		// WALKING
		//
		bodyRigidbody.AddForce(
			bodyRigidbody.transform.forward * GInput.GetAxis ("Vertical")*walkForce
			+ bodyRigidbody.transform.right * GInput.GetAxis ("Horizontal")*walkForce
			);

		
		//
		// JUMP
		//
		if (GInput.GetButton("Jump"))
		{
			// GetButton stays true for every frame the button is held, so this force is added
			// repeatedly and not once per press.
			bodyRigidbody.AddForce(jumpForce*Vector3.up);
		}
		
		if (GInput.GetButton("Fire1"))
		{
			ShootManager.Shoot(shootRigidbody,cameraGameObject.transform);
		}
	}
}
