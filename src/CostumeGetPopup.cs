/*
 * Shows the costume whose id was set in _costumeId, by name and thumbnail; its buttons add that
 * costume to the owned list, then close the popup through the game's UI manager, and sharing does
 * the same after the native share popup opens.
 */
using UnityEngine;
using UnityEngine.UI;

// the HIDDEN popup: a costume unlocked by a condition
public class CostumeGetPopup : MonoBehaviour
{
	public static CostumeGetPopup instance;

	public GameObject _popupObj;
	public Text _costumeNameText;
	public Image _costumeImage;

	[HideInInspector]
	public int _costumeId;

	void Awake()
	{
		instance = this;
	}

	public static void Show()
	{
		instance._costumeNameText.text = DataIOUtil.GetCostumeName(instance._costumeId);
		// _costumeId indexes the thumbnail array directly, so it must be in range.
		instance._costumeImage.sprite = DontDestroyManager.instance._imageContainerManager._costumeTumbSprites[instance._costumeId];
		instance._popupObj.SetActive(true);
	}

	public static void Hide()
	{
		instance._popupObj.SetActive(false);
	}

	public void OnClickGetButton()
	{
		StoreManager._instance.RestoreCostume(_costumeId);
		GameManager._instance._uiManager.ClosePopup();
	}

	public void OnClickShareButtonForReward()
	{
		ShareManager.ShowNativeSharePopupWithImage("Lonely One", string.Format("I got {0} in #LonelyOne http://share.example/reward", DataIOUtil.GetCostumeName(_costumeId)));
		OnClickGetButton();
	}
}
