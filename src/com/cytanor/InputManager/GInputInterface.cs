using UnityEngine;

namespace com.cytanor.InputManager
{
	/// <summary>
	/// The interface every input interface implements. Each getter has an implementsX beside it
	/// that tells whether the interface answers that kind of call.
	/// </summary>
	public interface GInputInterface
	{
		bool implementsInputConfig(string inputName);

		/// <summary>
		/// Applies a non-null config string and returns the current config.
		/// </summary>
		string InputConfig(string inputName, string newConfigString);

		bool implementsGetAxis(string inputName);
		float GetAxis(string inputName);

		bool implementsGetButton(string inputName);
		bool GetButton(string inputName);

		bool implementsGetb(string inputName, int attributeId);
		bool Getb(string inputName, int attributeId);

		bool implementsGeti(string inputName, int attributeId);
		int Geti(string inputName, int attributeId);

		bool implementsGets(string inputName, int attributeId);
		string Gets(string inputName, int attributeId);

		bool implementsGet1f(string inputName, int attributeId);
		float Get1f(string inputName, int attributeId);

		bool implementsGet2f(string inputName, int attributeId);
		Vector2 Get2f(string inputName, int attributeId);

		bool implementsGet3f(string inputName, int attributeId);
		Vector3 Get3f(string inputName, int attributeId);

		bool implementsGet4f(string inputName, int attributeId);
		Vector4 Get4f(string inputName, int attributeId);
	}
}
