using System;
using UnityEngine;

// the root of the stage map: its Area children hold one StagePointSpot a stage
public class AreaGroup : MonoBehaviour
{
	public StagePointSpot[] GetStagePointSpots()
	{
		StagePointSpot[] _spots = gameObject.GetComponentsInChildren<StagePointSpot>(true);
		Array.Sort(_spots, (a, b) => a._stageId.CompareTo(b._stageId));
		return _spots;
	}
}
