using UnityEngine;

/// <summary>
/// Tips and dialogs, built in code under the UI root. A tip is a label that removes itself after 2
/// real seconds; a dialog sends its function with the name of the pressed button, "Positive" or
/// "Negative", to its target and closes.
/// </summary>
public class Message : MonoBehaviour {
	GameObject target;
	string function;
	float closeTime;
	
	public static void TipMessage(string text) {
		GameObject tip = AddChild(UIManager.UIManagerScript.uiParent, "TipMessage");
		tip.AddComponent<UILabel>().text = text;
		// Real time, so a tip also goes while the game is paused.
		tip.AddComponent<Message>().closeTime = Time.realtimeSinceStartup + 2;
	}
	
	public static void TipDialog(string title, string text, GameObject target, string function) {
		GameObject dialog = AddChild(UIManager.UIManagerScript.uiParent, "TipDialog");
		Message message = dialog.AddComponent<Message>();
		message.target = target;
		message.function = function;
		AddChild(dialog.transform, "Title").AddComponent<UILabel>().text = title;
		AddChild(dialog.transform, "Text").AddComponent<UILabel>().text = text;
		AddButton(dialog.transform, "Positive");
		AddButton(dialog.transform, "Negative");
	}
	
	static GameObject AddChild(Transform parent, string name) {
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(0, 0, -20);
		obj.transform.localScale = Vector3.one;
		return obj;
	}
	
	static void AddButton(Transform dialog, string name) {
		GameObject obj = AddChild(dialog, name);
		MyUIButton button = obj.AddComponent<MyUIButton>();
		button.sendTarget = dialog;
		button.functionName = "ButtonMessage";
		button.tweenTarget = obj.transform;
	}
	
	void Update() {
		if(closeTime > 0 && Time.realtimeSinceStartup >= closeTime) {
			Destroy(gameObject);
		}
	}
	
	void ButtonMessage(string name) {
		target.SendMessage(function, name);
		Destroy(gameObject);
	}
}
