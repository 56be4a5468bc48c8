using UnityEngine;
using com.cytanor.InputManager;

public class VirtualInterfaceExampleLogger : MonoBehaviour
{

	public bool placeAtLeftTopCorner = true;
	
	void Start()
	{
		// Update writes to GUIText without a null check, so one is added here if absent.
		if (!gameObject.GetComponent("GUIText"))
			gameObject.AddComponent<GUIText>();
	}
	
	void Update() {
		string str = string.Empty;

		#region createConfig
		/* this will demonstrate how to change
		 * configuration of virtual interface
		 * within the game.
		 * 
		 * keys are:
		 * 
		 * "<virtual interface axis>":[<configkey>]<configvalue>[;]
		 * 
		 * SYNTAX for axis names is:
		 * 
		 * "axisname": - allows to make changes to an axis, 
		 * 				 called axisname, inside this
		 * 				 virtual interface
		 * 
		 * "*": - allows to make changes to every axis
		 * 		  name that will be created within this
		 * 		  virtual interface
		 * 
		 * EXAMPLES:
		 * 
          * "VIRTUAL_DEVICE_AXIS_NAME": 
          *	"jump=1;fire=2;deadzone=0.25;"
		 *
		 * "*": 
		 *	"jump=1;fire=2;deadzone=0.25;"
 		 */		
		#endregion
		
		str += "VirtualInterfaceExample device axis value (changes periodically): "+GInput.GetAxis("Example 1")+"\n";
		str += "Button example axis value (press space): "+GInput.GetAxis("Example 2")+"\n";
		str += "\n";
		str += "You can browse the virtual device source in Examples/Scripts/VirtualInterfaceExample.cs\n";
		str += "\n";
		gameObject.GetComponent<GUIText>().text = str;

		// to place the text in left top corner
		if (placeAtLeftTopCorner)
		{
			// GUIText position is in viewport units, so (0,1) is the top left. It is reapplied
			// every frame while the flag is set, so moving the object has no lasting effect.
			gameObject.transform.position = new Vector3(0,1,0); // left top corner
		}
	}
}
