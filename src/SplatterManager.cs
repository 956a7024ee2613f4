/*
 * Shows splatter effects at a position for one second. Basic effects come from a pool of three
 * objects and water effects from a single object.
 */
using UnityEngine;
using System.Collections;

public class SplatterManager : MonoBehaviour
{

    public GameObject[] _basicSplatterObj;
    public GameObject _waterSplatterObj;

    public void SetSplatterEffect(E.SPLATTER_TYPE _type, Vector3 _pos)
    {
        switch(_type)
        {
            case E.SPLATTER_TYPE.BASIC:
                // The first inactive pool object is used. If all three are active, the third is
                // moved and restarted, and its earlier coroutine still hides it one second after
                // that earlier start.
                if (!_basicSplatterObj[0].activeSelf)
                {
                    StartCoroutine(CoSetSplatterEffect(_basicSplatterObj[0], _pos));
                }
                else if (!_basicSplatterObj[1].activeSelf)
                {
                    StartCoroutine(CoSetSplatterEffect(_basicSplatterObj[1], _pos));
                }
                else
                {
                    StartCoroutine(CoSetSplatterEffect(_basicSplatterObj[2], _pos));
                }
                break;
            case E.SPLATTER_TYPE.WATER:
                StartCoroutine(CoSetSplatterEffect(_waterSplatterObj, _pos));
                break;
        }
    }

    IEnumerator CoSetSplatterEffect(GameObject _gameObject, Vector3 _pos)
    {
        _gameObject.transform.position = _pos;
        _gameObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        _gameObject.SetActive(false);
    }
}
