using UnityEngine;

// the first windy field explains the wind (callers check WIND_TUTORIAL)
public class WindTutorialManager : MonoBehaviour
{
	public void WindTutorial()
	{
		GameManager _gameManager = GameManager._instance;
		_gameManager._uiManager.OpenPopup(E.POPUP_TYPE.WIND_TUTORIAL);
		// blocks putting until UIManager closes the popup (CoDelay)
		_gameManager._isWindTutorial = _gameManager._uiManager._curPopupType == E.POPUP_TYPE.WIND_TUTORIAL;
	}
}
