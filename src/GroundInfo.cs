/*
 * Holds a ground's number and its start, hole and hole-size positions.
 */
using UnityEngine;

public class GroundInfo : MonoBehaviour {
	public int	_groundNum;
	public Transform _startPos;
	public Transform _holePos;
	public Transform _holeSizePos;
}
