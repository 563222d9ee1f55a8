// Plain stand-in for the soft-shadow renderer (SFRenderer): it keeps the light that the game sets.
using UnityEngine;

public class SFRenderer : MonoBehaviour {
	public Color ambientLight;
	public float exposure;
}
