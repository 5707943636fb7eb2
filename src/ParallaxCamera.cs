/*
 * Holds one public switch, MoveParallax, on by default, with no behaviour.
 */
using UnityEngine;

public class ParallaxCamera : MonoBehaviour {

	public bool MoveParallax = true;
}
