/*
 * Tracks a ball's highest point in a shot: CheckStart records the start height and starts a
 * coroutine that polls each frame, and CheckStop ends polling and shows the rise above the start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// the highest point of a shot, shown when the ball stops
public class HeightManager : MonoBehaviour
{
	public Transform _ballTr;
	public Text _heightText;

	bool _isChecking;
	float _startY;
	float _maxY;

	public void CheckStart()
	{
		_startY = _ballTr.position.y;
		_maxY = _startY;
		if (!_isChecking)
		{
			_isChecking = true;
			StartCoroutine(CoCheckHeight());
		}
	}

	public void CheckStop()
	{
		_isChecking = false;
		// A start of 1.2 and a peak of 4.56 shows 3.4m.
		_heightText.text = string.Format("{0:0.0}m", _maxY - _startY);
	}

	IEnumerator CoCheckHeight()
	{
		while (_isChecking)
		{
			if (_ballTr.position.y > _maxY)
			{
				_maxY = _ballTr.position.y;
			}
			yield return null;
		}
	}
}
