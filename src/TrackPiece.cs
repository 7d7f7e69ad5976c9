/*
 * One track segment. It moves its rigidbody by the offset TrackManager passes in each step and
 * keeps lists of the spikes, coins and distance lines placed on it, which TrackManager reads to
 * free them before calling ClearObjects. Objects go into a three-lane grid whose rows step back
 * from objectTopLeftPosition by cellSpacing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackPiece : MonoBehaviour {
	
	private Rigidbody rigidBody;
	public float cellSpacing = 1;
	public Transform objectTopLeftPosition;
	public Transform leftHelperTransform;
	public Transform rightHelperTransform;
	private List<GameObject> spikesInCells;
	private List<Coin> coinsInCells;
	private List<DistanceLine> distanceLines;
	
	void Awake()
	{
		spikesInCells = new List<GameObject>();
		coinsInCells = new List<Coin>();
		distanceLines = new List<DistanceLine>();
	}

	// Use this for initialization
	void Start () {
		rigidBody = gameObject.rigidbody;
	}
	
	public void UpdatePosition(Vector3 deltaPosition, Quaternion coinRotation)
	{
		// MovePosition moves the body through physics, and parented spikes and lines move with it.
		rigidbody.MovePosition(rigidbody.position + deltaPosition);
		
		//rotating the coins here because they cant get parent transforms
		for(int i = 0; i < coinsInCells.Count; i++) {
			coinsInCells[i].coinObject.rotation = coinRotation;
		}
	}
	
	public void AddCoinAtCell(GameObject obj, int cellX, int cellY) {
		obj.transform.parent = gameObject.transform;
		coinsInCells.Add( obj.GetComponent<Coin>() );
		SetObjectPosition(obj, cellX, cellY);
	}
	
	public List<Coin> getCoinsInCells()
	{
		return coinsInCells;
	}
	
	public void AddSpikeAtCell(GameObject obj, int cellX, int cellY) {
		obj.transform.parent = gameObject.transform;
		spikesInCells.Add(obj);
		SetObjectPosition(obj, cellX, cellY);
	}
	
	void SetObjectPosition(GameObject obj, int cellX, int cellY)
	{
		// Lanes 0 and 2 take their x, y and rotation from the side helpers; a cellX outside 0..2
		// leaves the object where it is.
		if(cellX == 0) {
			Vector3 pos = leftHelperTransform.position;
			// Rows step toward -z: with cellSpacing 1, yCell 2 sits 2 units behind the marker's z.
			pos.z = objectTopLeftPosition.position.z - (cellY * cellSpacing);
			obj.transform.position = pos;
			obj.transform.rotation = leftHelperTransform.rotation;
		} else if(cellX == 1) {
			Vector3 pos = objectTopLeftPosition.position;
			// The middle lane is one cellSpacing to the right of the marker, with its rotation
			// reset to none.
			pos.x += cellX * cellSpacing;
			pos.z = objectTopLeftPosition.position.z - (cellY * cellSpacing);
			obj.transform.position = pos;
			obj.transform.rotation = Quaternion.Euler(Vector3.zero);
		} else if(cellX == 2) {
			Vector3 pos = rightHelperTransform.position;
			pos.z = objectTopLeftPosition.position.z - (cellY * cellSpacing);
			obj.transform.position = pos;
			obj.transform.rotation = rightHelperTransform.rotation;
		}
	}
	
	public List<GameObject> getSpikesInCells()
	{
		return spikesInCells;
	}
	
	public void AddDistanceLine(DistanceLine line)
	{
		distanceLines.Add(line);
		// Parenting makes the line travel with the piece.
		line.gameObject.transform.parent = transform;
	}
	
	public List<DistanceLine> getDistanceLines()
	{
		return distanceLines;
	}
	
	/// <summary>
	/// Only empties the lists; TrackManager frees the objects themselves first.
	/// </summary>
	public void ClearObjects()
	{
		spikesInCells.Clear();
		coinsInCells.Clear();
		distanceLines.Clear();
	}
}
