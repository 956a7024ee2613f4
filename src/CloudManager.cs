/*
 * Positions the background clouds and shows the wind indicator near the hole. InitCloud activates
 * three big and two small clouds in both a low and a high layer, then picks one of three preset
 * layouts at random. SetCloudSpeed and SetWindAnimation each orient the wind particle, flip and
 * place the wind animation above the hole, and pick a clip by strength. SetCloudSpeed takes
 * strength and direction from its arguments, while SetWindAnimation reads strength from the stored
 * WindPower preference.
 */
using UnityEngine;

public class CloudManager : MonoBehaviour
{
    public StageManager _stageManager;
    public Animation _windAnimation;
    public Transform[] _cloudBigObj;
    public Transform[] _cloudSmallObj;
    public Transform[] _highCloudBigObj;
    public Transform[] _highCloudSmallObj;
    public GameObject _windParticleObj;

    /// <summary>
    /// Strength last given to SetCloudSpeed; 0 hides the wind animation.
    /// </summary>
    int _cloudSpeed;

    /// <summary>
    /// Wind direction used by SetWindAnimation. It is set by SetCloudSpeed, and by InitCloudPos
    /// when the stored power exceeds 3.
    /// </summary>
    E.WIND_DIRECTION_TYPE _cloudDirectionType;

    Vector3 _windPos;

    /// <summary>
    /// A 180 degree turn about y mirrors the wind particle for leftward wind.
    /// </summary>
    Vector3 _windLeftEulerAngle = new Vector3(0, 180, 0);
    Vector3 _windRightEulerAngle = new Vector3(0, 0, 0);

    /// <summary>
    /// Three preset layouts of five positions each: the first three go to big clouds and the last
    /// two to small ones.
    /// </summary>
    Vector3[] _cloudPos1 = { new Vector3(-4.83f, 2.91f, 11),
                            new Vector3(8.36f, 3.56f, 11),
                            new Vector3(5.5f, 2.66f, 11),
                            new Vector3(-8.57f, 1.8f, 11),
                            new Vector3(7.46f, 1.82f, 11)};

    Vector3[] _cloudPos2 = { new Vector3(-7.23f, 3.52f, 11),
                            new Vector3(6.79f, 3.56f, 11),
                            new Vector3(8.87f, 2.66f, 11),
                            new Vector3(-5.95f, 1.8f, 11),
                            new Vector3(4.95f, 1.82f, 11)};

    Vector3[] _cloudPos3 = { new Vector3(-7.12f, 3.52f, 11),
                            new Vector3(7.73f, 3.56f, 11),
                            new Vector3(-5.7f, 2.66f, 11),
                            new Vector3(6.49f, 1.8f, 11),
                            new Vector3(-8.71f, 1.82f, 11)};

    public void InitCloud()
    {
        InitCloudPos();
    }

    public void SetWindParticle(E.WIND_DIRECTION_TYPE _type)
    {
        switch (_type)
        {
            case E.WIND_DIRECTION_TYPE.LEFT:
                _windParticleObj.transform.eulerAngles = _windLeftEulerAngle;
                // Toggling the particle object restarts it with the new rotation.
                _windParticleObj.SetActive(false);
                _windParticleObj.SetActive(true);
                break;

            case E.WIND_DIRECTION_TYPE.RIGHT:
                _windParticleObj.transform.eulerAngles = _windRightEulerAngle;
                _windParticleObj.SetActive(false);
                _windParticleObj.SetActive(true);
                break;
        }
    }

    public void SetCloudSpeed(int _speed, E.WIND_DIRECTION_TYPE _type)
    {
        _cloudSpeed = _speed;
        _cloudDirectionType = _type;

        // Zero speed hides the wind animation and leaves the particle as it was.
        if(_cloudSpeed == 0)
        {
            _windAnimation.gameObject.SetActive(false);
        }
        else
        {
            switch (_cloudDirectionType)
            {
                case E.WIND_DIRECTION_TYPE.LEFT:
                    _windParticleObj.transform.eulerAngles = _windLeftEulerAngle;
                    _windParticleObj.SetActive(false);
                    _windParticleObj.SetActive(true);
                    // A negative x scale mirrors the animation so that it points left.
                    _windAnimation.transform.localScale = new Vector3(-1, 1, 1);
                    break;

                case E.WIND_DIRECTION_TYPE.RIGHT:
                    _windParticleObj.transform.eulerAngles = _windRightEulerAngle;
                    _windParticleObj.SetActive(false);
                    _windParticleObj.SetActive(true);
                    _windAnimation.transform.localScale = new Vector3(1, 1, 1);
                    break;

                default:
                    break;
            }

            if (GameManager._instance._isStageMode)
            {
                _windPos = StageModeManager._instance.GetHoleSizeTr().position;
            }
            else
            {
                _windPos = GroundInfoManager._instance.GetHoleSizePos(_stageManager._curFieldIndex);
            }

            // The animation sits 1.2 above the hole position, at z -1.
            _windPos.y += 1.2f;
            _windPos.z = -1;

            _windAnimation.transform.position = _windPos;
            _windAnimation.gameObject.SetActive(true);

            // Speeds outside 1 to 3 show the object without starting a new clip.
            switch (_cloudSpeed)
            {
                case 1:
                    _windAnimation.Play("1");
                    break;

                case 2:
                    _windAnimation.Play("2");
                    break;

                case 3:
                    _windAnimation.Play("3");
                    break;

                default:
                    break;
            }
        }
    }

    void InitCloudPos()
    {
        // Indices 0 to 2 map to big clouds and 3 to 4 map to small clouds 0 and 1, so each array
        // needs at least three big and two small entries.
        for(int i = 0; i < 5; i++)
        {
            if(i < 3)
            {
                _cloudBigObj[i].gameObject.SetActive(true);

            }
            else
            {
                _cloudSmallObj[(i - 3)].gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < 5; i++)
        {
            if (i < 3)
            {
                _highCloudBigObj[i].gameObject.SetActive(true);

            }
            else
            {
                _highCloudSmallObj[(i - 3)].gameObject.SetActive(true);
            }
        }

        // Powers above 3 force rightward wind; otherwise the direction keeps its current value.
        int _power = PlayerPrefs.GetInt("WindPower", 0);
        if(_power > 3)
        {
            _cloudDirectionType = E.WIND_DIRECTION_TYPE.RIGHT;
        }

        // Random.Range with integer bounds excludes 3, giving layout 0, 1 or 2. The high layer
        // always uses the next layout in turn, so index 2 pairs the third layout below with the
        // first above.
        int _index = Random.Range(0, 3);

        Vector3[] _tempPos = new Vector3[5];
        Vector3[] _tempHighPos = new Vector3[5];

        switch (_index)
        {
            case 0:
                _tempPos = _cloudPos1;
                _tempHighPos = _cloudPos2;
                break;

            case 1:
                _tempPos = _cloudPos2;
                _tempHighPos = _cloudPos3;
                break;

            case 2:
                _tempPos = _cloudPos3;
                _tempHighPos = _cloudPos1;
                break;
        }

        Vector3 _pos = Vector3.zero;

        for (int i = 0; i < _tempPos.Length; i++)
        {
            if (i < 3)
            {
                _cloudBigObj[i].position = _tempPos[i];
            }
            else
            {
                _cloudSmallObj[(i - 3)].position = _tempPos[i];
            }
        }

        for (int i = 0; i < _tempHighPos.Length; i++)
        {
            if (i < 3)
            {
                _pos = _tempHighPos[i];
                // High clouds sit 5.8 above their layout position, so the first big cloud of the
                // first layout lands at y 2.91 + 5.8 = 8.71.
                _pos.y += 5.8f;
                _highCloudBigObj[i].position = _pos;

            }
            else
            {
                _pos = _tempHighPos[i];
                _pos.y += 5.8f;
                _highCloudSmallObj[(i - 3)].position = _pos;
            }
        }
    }

    public void SetWindAnimation()
    {
        int _power = PlayerPrefs.GetInt("WindPower", 0);
        // A stored power of 0 or less shows no wind at all.
        if (_power > 0)
        {
            switch (_cloudDirectionType)
            {
                case E.WIND_DIRECTION_TYPE.LEFT:
                    _windParticleObj.transform.eulerAngles = _windLeftEulerAngle;
                    _windParticleObj.SetActive(false);
                    _windParticleObj.SetActive(true);
                    _windAnimation.transform.localScale = new Vector3(-1, 1, 1);
                    break;

                case E.WIND_DIRECTION_TYPE.RIGHT:
                    _windParticleObj.transform.eulerAngles = _windRightEulerAngle;
                    _windParticleObj.SetActive(false);
                    _windParticleObj.SetActive(true);
                    _windAnimation.transform.localScale = new Vector3(1, 1, 1);
                    break;

                default:
                    break;
            }

            if (GameManager._instance._isStageMode)
            {
                _windPos = StageModeManager._instance.GetHoleSizeTr().position;
            }
            else
            {
                _windPos = GroundInfoManager._instance.GetHoleSizePos(_stageManager._curFieldIndex);
            }

            _windPos.y += 1.2f;
            _windPos.z = -1;

            _windAnimation.transform.position = _windPos;
            _windAnimation.gameObject.SetActive(true);

            // Powers 4 to 6 reuse the clips of 1 to 3, with the direction taken from
            // _cloudDirectionType; values above 6 show the animation without a new clip.
            switch (_power)
            {
                case 1:
                case 4:
                    _windAnimation.Play("1");
                    break;

                case 2:
                case 5:
                    _windAnimation.Play("2");
                    break;

                case 3:
                case 6:
                    _windAnimation.Play("3");
                    break;
            }
        }
    }
}
