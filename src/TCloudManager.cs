/*
 * Drifts two sets of background clouds leftward without end. InitCloud places them once, partly at
 * random x, then starts a loop that runs every 0.05 s. Each pass shifts the big clouds 0.02 and
 * the small ones 0.01, and wraps any cloud that leaves the range -11.5 to 11.5 to the opposite
 * side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TCloudManager : MonoBehaviour
{
    public TStageManager _tStageManager;
    public Transform[] _cloudBigObj;
    public Transform[] _cloudSmallObj;
    private int _cloudSpeed;
    private Vector3 _cloudPos;

    public void InitCloud()
    {
        InitCloudPos();
        StartCoroutine(CoCloudMove());
    }

    private IEnumerator CoCloudMove()
    {
        // Big clouds move roughly 0.4 units per second and small ones 0.2, or a little less, since
        // each wait lasts at least 0.05 s.
        yield return new WaitForSeconds(0.05f);

        #region Big Cloud
        for (int i = 0; i < _cloudBigObj.Length; i++)
        {
            _cloudPos = _cloudBigObj[i].position;
            _cloudPos.x -= 0.02f;
            // A cloud reaching -11.52 reappears at 11, just inside the right edge; the right-hand
            // check only applies to clouds placed beyond 11.5.
            if (_cloudPos.x < -11.5f)
            {
                _cloudPos.x = 11f;
            }
            else if(_cloudPos.x > 11.5f)
            {
                _cloudPos.x = -11f;
            }
            _cloudBigObj[i].position = _cloudPos;
        }
        #endregion
        #region Small Cloud
        for (int i = 0; i < _cloudSmallObj.Length; i++)
        {
            _cloudPos = _cloudSmallObj[i].position;
            _cloudPos.x -= 0.01f;
            if (_cloudPos.x < -11.5f)
            {
                _cloudPos.x = 11f;
            }
            else if (_cloudPos.x > 11.5f)
            {
                _cloudPos.x = -11f;
            }
            _cloudSmallObj[i].position = _cloudPos;
        }
        #endregion

        StartCoroutine(CoCloudMove());
    }

    private void InitCloudPos()
    {
        // All clouds sit at z 11. Three big and two small clouds are indexed, so the arrays need
        // at least that many entries.
        _cloudPos = new Vector3(0, 0, 11);

        float _xPos = Random.Range(-9f, 9f);
        float _yPos = 1.9f;
        _cloudPos.x = _xPos;
        _cloudPos.y = _yPos;
        _cloudBigObj[0].position = _cloudPos;

        _xPos = Random.Range(-9f, 0f);
        _yPos = 3.8f;
        _cloudPos.x = _xPos;
        _cloudPos.y = _yPos;
        _cloudBigObj[1].position = _cloudPos;

        _xPos = Random.Range(0f, 9f);
        _yPos = 3.8f;
        _cloudPos.x = _xPos;
        _cloudPos.y = _yPos;
        _cloudBigObj[2].position = _cloudPos;

        _xPos = -5.5f;
        _yPos = 0f;
        _cloudPos.x = _xPos;
        _cloudPos.y = _yPos;
        _cloudSmallObj[0].position = _cloudPos;

        _xPos = 5.5f;
        _yPos = 0f;
        _cloudPos.x = _xPos;
        _cloudPos.y = _yPos;
        _cloudSmallObj[1].position = _cloudPos;
    }

}
