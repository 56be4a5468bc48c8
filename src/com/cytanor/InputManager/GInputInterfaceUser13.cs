/*
 * Declares an input interface class with no members beyond GInputInterfaceBase's.
 */
using UnityEngine;
using UnityEngine.UI;
namespace com.cytanor.InputManager
{
	public class GInputInterfaceUser13 : GInputInterfaceBase, GInputInterface
	{
	}
}
