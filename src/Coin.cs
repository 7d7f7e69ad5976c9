/*
 * Holds a coin's number and the transform of its visible object.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	public int coinNumber;
	public Transform coinObject;
}
