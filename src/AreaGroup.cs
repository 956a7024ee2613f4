using UnityEngine;

// the root of the stage map: its Area children hold one StagePointSpot a stage
public class AreaGroup : MonoBehaviour
{
	// in the map's order, which is the stages' order
	public StagePointSpot[] GetStagePointSpots()
	{
		return gameObject.GetComponentsInChildren<StagePointSpot>(true);
	}
}
