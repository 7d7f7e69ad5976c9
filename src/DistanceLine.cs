/*
 * Sets a tk2d text mesh's text and commits it so the change is applied.
 */
using UnityEngine;

public class DistanceLine : MonoBehaviour {

	public tk2dTextMesh scoreText;

	public void SetName(string name){
		scoreText.text = name;
		scoreText.Commit ();
	}
}
