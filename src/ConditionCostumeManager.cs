/*
 * Counts progress toward costume unlock conditions, and when a count equals a table value for a
 * costume the player does not own, opens the hidden costume popup for it. The perfect-one-round
 * count is kept only on this instance, while every other type is stored in PlayerPrefs per type.
 */
using UnityEngine;

public class ConditionCostumeManager : MonoBehaviour
{
	public static ConditionCostumeManager _instance;

	[HideInInspector]
	public int _perfectOneRoundCount;

	void Awake()
	{
		_instance = this;
	}

	// _value 1: the event happened; 0: the streak is broken (HOLEINONE, NO_FAIL_COMBO)
	public void CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE _type, int _value)
	{
		int _count;
		if (_type == E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_PERFECT_ONE_ROUND)
		{
			_perfectOneRoundCount += _value;
			_count = _perfectOneRoundCount;
		}
		else
		{
			string _key = "CONDITION_COUNT_" + _type;
			// A zero stores 0 for the streak; otherwise the value adds on, so a stored 2 plus 1
			// gives 3.
			_count = (_value == 0) ? 0 : PlayerPrefs.GetInt(_key, 0) + _value;
			PlayerPrefs.SetInt(_key, _count);
		}
		if (_value == 0)
		{
			return;
		}

		foreach (DataMapperTuple _row in GLManager.costumeUnlockConditionDataTableList)
		{
			// Only an exact match unlocks, so a count that passes a table value without equalling
			// it opens nothing.
			if (int.Parse(_row["Cos_Unlock_Type"].ToString()) != (int)_type || int.Parse(_row["Cos_Unlock_Value"].ToString()) != _count)
			{
				continue;
			}
			int _costumeId = int.Parse(_row["Cos_Id"].ToString());
			if (StoreManager._instance.ownedCostumesId.Contains(_costumeId.ToString()))
			{
				continue;
			}
			CostumeGetPopup.instance._costumeId = _costumeId;
			GameManager._instance._uiManager.OpenPopup(E.POPUP_TYPE.HIDDEN);
			return;
		}
	}
}
