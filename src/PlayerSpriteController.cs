using UnityEngine;

/// <summary>
/// Holds inspector settings only; the class has no behaviour of its own.
/// </summary>
public class PlayerSpriteController : MonoBehaviour {

	public bool hasFourDirection;  //do u have 4 direction waiting sprites
	public GameObject[] sprites;
}
