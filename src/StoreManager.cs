/*
 * Keeps the list of owned costume ids, loaded from a comma-separated save row and written back as
 * one, and drives the store popup, which lists the owned costumes' names. Adding an owned id saves
 * only that row. Wearing a costume checks ownership, plays a sound in either case, and records the
 * choice in saved data and, when present, in CostumeManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour
{
	public static StoreManager _instance;

	public GameObject _storePopupObj;
	public Text _ownedCostumesText;
	public GameObject _functionalPopupObj;
	public GameObject _functionalPurchasedPopupObj;

	[HideInInspector]
	public List<string> ownedCostumesId;

	// the scene's data-loading manager (GameManager, StageUIManager) wakes first; the medal reward check in StageUIManager.Start needs the list
	void Awake()
	{
		_instance = this;
		// RemoveEmptyEntries turns an empty row into an empty list; ids stay strings, so lookups
		// compare against the int's ToString.
		ownedCostumesId = new List<string>(GLManager.saveDataTableList[(int)E.SAVEDATATYPE.OWNEDCOSTUMESID]["saveValue"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
	}

	// save row 6: "0,3,.."
	public string GetSrializedOwnedCostumesID()
	{
		return string.Join(",", ownedCostumesId.ToArray());
	}

	public void RestoreCostume(int _costumeId)
	{
		// Duplicates are ignored, so no save happens for an id already owned.
		if (ownedCostumesId.Contains(_costumeId.ToString()))
		{
			return;
		}
		ownedCostumesId.Add(_costumeId.ToString());
		// writes only row 6, so it works in every scene
		GLManager.SaveDataForGotcha(new Dictionary<int, string>() { { (int)E.SAVEDATATYPE.OWNEDCOSTUMESID, GetSrializedOwnedCostumesID() } });
	}

	public void Show()
	{
		string[] _names = new string[ownedCostumesId.Count];
		for (int i = 0; i < _names.Length; i++)
		{
			// Each stored id must parse as an int, or int.Parse throws.
			_names[i] = DataIOUtil.GetCostumeName(int.Parse(ownedCostumesId[i]));
		}
		_ownedCostumesText.text = string.Join("\n", _names);
		_storePopupObj.SetActive(true);
	}

	public void Hide()
	{
		_storePopupObj.SetActive(false);
	}

	// store button: wear an owned costume
	public void OnClickCostume(int _costumeId)
	{
		if (!ownedCostumesId.Contains(_costumeId.ToString()))
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.COS_NOTOWNED);
			return;
		}
		SoundManager._instance.PlaySFX(E.SFXTYPE.COS_OWNED);
		// CostumeManager is in the Game scene only
		if (CostumeManager._instance)
		{
			CostumeManager._instance._selectedCostumeId = _costumeId;
		}
		DataIOUtil.SetSelectedCostumeId(_costumeId);
	}

	public void ShowFunctionalWindow()
	{
		_functionalPopupObj.SetActive(true);
	}

	public void HideFunctionalWindow()
	{
		_functionalPopupObj.SetActive(false);
	}

	public void ShowFunctionalCostumePurchasedWindow(int _costumeId)
	{
		_functionalPurchasedPopupObj.SetActive(true);
	}

	public void HideFunctionalCostumePurchasedWindow()
	{
		_functionalPurchasedPopupObj.SetActive(false);
	}
}
