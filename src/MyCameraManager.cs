/*
 * Moves the camera up to follow a climbing player and reuses a fixed set of platforms above the
 * screen as the player rises. Start places the two side limit sprites just outside the screen
 * edges. Each frame, Update measures how far the player is above the view center. Only a positive
 * gap moves the camera or any platform. Three horizontal blocks, each paired with two short
 * blocks, are reused in turn, and horizontalBlockNumber alone decides which group moves next.
 */
using UnityEngine;

public class MyCameraManager : MonoBehaviour {
		
	public Transform Player;

	public float dampTime = 0.15f;

	private Vector3 velocity = Vector3.zero;

	private float deltaVariation = 10f;
	private float deltaYForNewBlock = 10f;
		
	public GameObject HorizontalBlock1;
	public GameObject HorizontalBlock2;
	public GameObject HorizontalBlock3;
	public GameObject ShortBlock1;
	public GameObject ShortBlock2;
	public GameObject ShortBlock3;
	public GameObject ShortBlock4;
	public GameObject ShortBlock5;
	public GameObject ShortBlock6;
	/// <summary>
	/// Index, from 1 to 3, of the group to move next. Starting at 2 means the first placement moves
	/// HorizontalBlock2.
	/// </summary>
	private int horizontalBlockNumber = 2;

	public GameObject LeftLimit;
	public GameObject RightLimit;

	int cloudNumber = 1;
	bool firstTime = true;

	void Start () {		
		// Sprite width is scaled from a 1280-pixel reference height to the screen height. For
		// example, width 100 on a 640-pixel-tall screen gives 100 * 640 / 1280 = 50.
		float leftWidth = LeftLimit.GetComponent<UISprite>().width * Screen.height / 1280;
		float rightWidth = RightLimit.GetComponent<UISprite>().width * Screen.height / 1280;

		// Shifting by half the scaled width centers each limit half a sprite past its edge, at mid
		// height, so it sits just off screen. With the 50 above, the left one is centered at
		// screen x -25.
		LeftLimit.transform.position = camera.ScreenToWorldPoint(new Vector3(0 - (leftWidth/2), Screen.height/2, 0));
		RightLimit.transform.position = camera.ScreenToWorldPoint(new Vector3(Screen.width + (rightWidth/2), Screen.height/2, 0));
	}
	
	// Update is called once per frame
	void Update () {
		// Reusing the player's viewport depth puts the view-center point at the same distance from
		// the camera, so delta is the player's offset from the view center in world units.
		Vector3 point = camera.WorldToViewportPoint (Player.position);
		Vector3 delta = Player.position - camera.ViewportToWorldPoint(new Vector3 (0.5f, 0.5f, point.z));
			
		// Only a positive gap moves the camera, so it never follows the player back down. Only y
		// changes, and it is damped over about dampTime seconds through the shared velocity.
		if (delta.y > 0) {		
			Vector3 destination = new Vector3(transform.position.x, transform.position.y + delta.y, transform.position.z);
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
		}
		
		if(delta.y > 0) {
			Transform horizontalPosition;
			// Picks the group moved on the previous placement, the one before
			// horizontalBlockNumber in the 1-3 cycle, as the height the player must pass.
			if(horizontalBlockNumber == 1) {
				horizontalPosition = HorizontalBlock3.transform;
			} else if (horizontalBlockNumber == 2) {
				horizontalPosition = HorizontalBlock1.transform;
			} else {
				horizontalPosition = HorizontalBlock2.transform;
			}

			// firstTime forces one placement on the first upward frame, before the player has
			// passed any moved block.
			if((Player.position.y > horizontalPosition.position.y) || firstTime) {

				firstTime = false;

				float offsetX1 = 0f;
				float offsetX2 = 0f;
				float offsetX3 = 0f;
				// Random.Range(0, 2) gives 0 or 1, a coin flip for the sign. The horizontal block
				// shifts at most 0.2 of the view width and each short block at most 0.3.
				if(Random.Range(0, 2) == 0) {
					offsetX1 = Random.Range(0.0f, 0.2f);
				} else {
					offsetX1 = -Random.Range(0.0f, 0.2f);
				}

				if(Random.Range(0, 2) == 0) {
					offsetX2 = Random.Range(0.0f, 0.3f);
				} else {
					offsetX2 = -Random.Range(0.0f, 0.3f);
				}

				if(Random.Range(0, 2) == 0) {
					offsetX3 = Random.Range(0.0f, 0.3f);
				} else {
					offsetX3 = -Random.Range(0.0f, 0.3f);
				}

				switch(horizontalBlockNumber) {
				case 1:
					// A viewport y above 1 lies beyond the top of the view, so the group appears
					// off screen above the player.
					HorizontalBlock1.transform.position = camera.ViewportToWorldPoint(new Vector3 (0.5f + offsetX1, 1.20f, 0));
					HorizontalBlock1.GetComponent<MyHorizontalBlockManager>().ActivateDiamond();

					ShortBlock1.transform.position = camera.ViewportToWorldPoint(new Vector3 (0.5f + offsetX2, 1.65f, 0));
					ShortBlock4.transform.position = camera.ViewportToWorldPoint(new Vector3 (0.5f + offsetX3, 1.35f, 0));
					break;
				case 2:
					HorizontalBlock2.transform.position = camera.ViewportToWorldPoint(new Vector3 (0.5f + offsetX1, 1.20f, 0));
					HorizontalBlock2.GetComponent<MyHorizontalBlockManager>().ActivateDiamond();

					ShortBlock2.transform.position = camera.ViewportToWorldPoint(new Vector3 (0.5f + offsetX2, 1.65f, 0));
					ShortBlock5.transform.position = camera.ViewportToWorldPoint(new Vector3 (0.5f + offsetX3, 1.35f, 0));
					break;
				case 3:
					HorizontalBlock3.transform.position = camera.ViewportToWorldPoint(new Vector3 (0.5f + offsetX1, 1.20f, 0));
					HorizontalBlock3.GetComponent<MyHorizontalBlockManager>().ActivateDiamond();

					ShortBlock3.transform.position = camera.ViewportToWorldPoint(new Vector3 (0.5f + offsetX2, 1.65f, 0));
					ShortBlock6.transform.position = camera.ViewportToWorldPoint(new Vector3 (0.5f + offsetX3, 1.35f, 0));
					break;
				}

				// Wraps 3 back to 1 so the three groups keep rotating.
				horizontalBlockNumber++;
				if(horizontalBlockNumber > 3) {
					horizontalBlockNumber = 1;
				}
			}
		}
	}
}
