/*
 * Shares text through an Android Java plugin class whose handle Start stores; tapping the object
 * sends title and content.
 */
using UnityEngine;

public class Share : MonoBehaviour {

	public string title;
	public string content;
	static AndroidJavaClass sharePluginClass;

	void Start () {
		sharePluginClass = new AndroidJavaClass ("com.ari.tool.UnityAndroidTool");
	}

	void OnMouseDown() {
		CallShare (title, string.Empty, content);
	}

	/// <summary>
	/// Start must have run first, because the static handle stays null until then.
	/// </summary>
	public static void CallShare (string headline, string subject, string text) {
		sharePluginClass.CallStatic ("share", headline, subject, text);
	}
}
