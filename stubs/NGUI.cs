// Stand-in for NGUI, the user-interface plugin: a sprite's width and the click listener of a button.
using UnityEngine;

public class UISprite : MonoBehaviour {
	public int width;
}

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate (GameObject go);
	public VoidDelegate onClick;

	// NGUI sends OnClick to the button that was tapped.
	void OnClick () {
		onClick?.Invoke(gameObject);
	}

	public static UIEventListener Get (GameObject go) {
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}
