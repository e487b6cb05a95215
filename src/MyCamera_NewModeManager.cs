/*
 * Follows the player vertically with a damped camera and, at start, places the two side limit
 * sprites just outside the screen edges, the same way MyCameraManager does, but moves no
 * platforms. OnlyUp chooses whether the camera may also follow the player downward.
 */
using UnityEngine;

public class MyCamera_NewModeManager : MonoBehaviour {
		
	public Transform Player;

	public float dampTime = 0.15f;

	private Vector3 velocity = Vector3.zero;

	private float deltaVariation = 10f;
	private float deltaYForNewBlock = 10f;
		
	private int horizontalBlockNumber = 2;

	public GameObject LeftLimit;
	public GameObject RightLimit;

	public bool OnlyUp;

	bool firstTime = true;

	void Start () {		
		float leftWidth = LeftLimit.GetComponent<UISprite>().width * Screen.height / 1280;
		float rightWidth = RightLimit.GetComponent<UISprite>().width * Screen.height / 1280;
		
		LeftLimit.transform.position = camera.ScreenToWorldPoint(new Vector3(0 - (leftWidth/2), Screen.height/2, 0));
		RightLimit.transform.position = camera.ScreenToWorldPoint(new Vector3(Screen.width + (rightWidth/2), Screen.height/2, 0));
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 point = camera.WorldToViewportPoint (Player.position);
		Vector3 delta = Player.position - camera.ViewportToWorldPoint(new Vector3 (0.5f, 0.5f, point.z));

		// With OnlyUp off, a negative gap is followed too, so the camera tracks the player both up
		// and down. x and z never change.
		if (!OnlyUp) {		
			Vector3 destination = new Vector3(transform.position.x, transform.position.y + delta.y, transform.position.z);
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
		} else {
			if (delta.y > 0) {		
				Vector3 destination = new Vector3(transform.position.x, transform.position.y + delta.y, transform.position.z);
				transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
			}
		}
	}
}
