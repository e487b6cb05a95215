using UnityEngine;

// The player's pick-up hides the block's Diamond; ActivateDiamond shows it again.
public class MyHorizontalBlockManager : MonoBehaviour {

	public GameObject Diamond;

	public void ActivateDiamond () {
		Diamond.SetActive (true);
	}
}
