/*
 * Gives every GInputInterface query a default answer: each implements check returns false and each
 * getter returns false, zero, null or a zero vector. A caller that reads without checking first
 * still gets an empty reading.
 */
using UnityEngine;

namespace com.cytanor.InputManager
{
	/// <summary>
	/// The class every interface derives from. Each member answers "not implemented"; a subclass
	/// lists GInputInterface again, so its own members answer through the interface.
	/// </summary>
	public class GInputInterfaceBase : GInputInterface
	{
		/// <summary>
		/// None of these members is virtual, so a call through a GInputInterfaceBase reference
		/// reaches these defaults even on a subclass.
		/// </summary>
		public bool implementsInputConfig(string inputName)
		{
			return false;
		}

		public string InputConfig(string inputName, string newConfigString)
		{
			return null;
		}

		public bool implementsGetAxis(string inputName)
		{
			return false;
		}

		public float GetAxis(string inputName)
		{
			return 0f;
		}

		public bool implementsGetButton(string inputName)
		{
			return false;
		}

		public bool GetButton(string inputName)
		{
			return false;
		}

		public bool implementsGetb(string inputName, int attributeId)
		{
			return false;
		}

		public bool Getb(string inputName, int attributeId)
		{
			return false;
		}

		public bool implementsGeti(string inputName, int attributeId)
		{
			return false;
		}

		public int Geti(string inputName, int attributeId)
		{
			return 0;
		}

		public bool implementsGets(string inputName, int attributeId)
		{
			return false;
		}

		public string Gets(string inputName, int attributeId)
		{
			return null;
		}

		public bool implementsGet1f(string inputName, int attributeId)
		{
			return false;
		}

		public float Get1f(string inputName, int attributeId)
		{
			return 0f;
		}

		public bool implementsGet2f(string inputName, int attributeId)
		{
			return false;
		}

		public Vector2 Get2f(string inputName, int attributeId)
		{
			return Vector2.zero;
		}

		public bool implementsGet3f(string inputName, int attributeId)
		{
			return false;
		}

		public Vector3 Get3f(string inputName, int attributeId)
		{
			return Vector3.zero;
		}

		public bool implementsGet4f(string inputName, int attributeId)
		{
			return false;
		}

		public Vector4 Get4f(string inputName, int attributeId)
		{
			// new Vector4() has all four parts zero, like the other getters' zero results.
			return new Vector4();
		}
	}
}
