/*
 * Looks up a field's start, hole and hole-size transforms by field index in the _groundInfos
 * array.
 */
using UnityEngine;

// per-field geometry, indexed by field id
public class GroundInfoManager : MonoBehaviour
{
	public static GroundInfoManager _instance;

	public GroundInfo[] _groundInfos;

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// The field index must lie within _groundInfos; every lookup indexes it directly.
	/// </summary>
	public Vector3 GetStartPos(int _fieldIndex)
	{
		return _groundInfos[_fieldIndex]._startPos.position;
	}

	public Vector3 GetHolePos(int _fieldIndex)
	{
		return _groundInfos[_fieldIndex]._holePos.position;
	}

	public Vector3 GetHoleSizePos(int _fieldIndex)
	{
		return GetHoleSizeTr(_fieldIndex).position;
	}

	public Transform GetHoleSizeTr(int _fieldIndex)
	{
		return _groundInfos[_fieldIndex]._holeSizePos;
	}
}
