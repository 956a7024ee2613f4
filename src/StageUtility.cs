using System;

// the stage map's lookups: the map's root is set once by StageUIManager.AreaInit, before its areas move to the page
public static class StageUtility
{
	private static StagePointSpot[] _spots;

	public static void SetAreaGroupData(AreaGroup _areaGroup)
	{
		_spots = _areaGroup.GetStagePointSpots();
	}

	public static StagePointSpot GetCurStagePointSpot(int _stage)
	{
		return Array.Find(_spots, s => s._stageId == _stage);
	}

	// every stage's spot, in the map's order
	public static StagePointSpot[] GetStagePointSpots()
	{
		return _spots;
	}
}
