/*
 * Drives the scene's ambient particle effects. PlayParticle starts one effect and records it as
 * current, CoSetWind saves a wind setting and re-runs the current effect's starter, and
 * StopParticle shuts the recorded effect down. The wind setting is shared through the PlayerPrefs
 * key "WindPower", an index that every starter reads. Rain and snow use it to pick a tilt from the
 * seven-entry _windPowerAngle table, while the array-based effects use it to pick which element of
 * their ParticleSystem array is shown. When an array-based effect switches elements, the new one
 * starts at once and the old one stops emitting for five seconds before it is hidden.
 * PlayPerfectParticle is separate and replays a single burst at a given point.
 */
using System.Collections;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    /// <summary>
    /// Enabled by the POLLEN case of PlayParticle; nothing in this class disables it, because
    /// StopParticle has no POLLEN case.
    /// </summary>
    public GameObject _pollenObj;
    /// <summary>
    /// Shown by the SPACE case and hidden by StopParticle; it has no wind variants, so CoSetWind
    /// leaves it alone.
    /// </summary>
    public GameObject _spaceObj;
    public GameObject _perfectPollenObj;
    public GameObject _lifeParticleObj1;
    public GameObject _lifeParticleObj2;

    /// <summary>
    /// One array per effect, indexed by the stored wind value: the effect's coroutine shows the
    /// element whose index equals that value and fades out the one shown before. If the wind value
    /// is not below the array length, no element matches, so nothing new appears while any element
    /// still active is faded out.
    /// </summary>
    public ParticleSystem[] _fireflyParticles;
    public ParticleSystem[] _ninjaParticles;
    public ParticleSystem[] _candyParticles;
    public ParticleSystem[] _moneyParticles;
    public ParticleSystem[] _sushiChefParticles;
    public ParticleSystem[] _pandaParticles;
    public ParticleSystem[] _beijingParticles;
    public ParticleSystem[] _hwangjiniParticles;
    public ParticleSystem[] _turkeyParticles;
    public ParticleSystem[] _aliceParticles;
    public ParticleSystem[] _skullPrincessParticles;
    public ParticleSystem[] _fireElfParticles;
    public ParticleSystem[] _seaWitchParticles;
    public ParticleSystem[] _spartanGirlParticles;

    /// <summary>
    /// Single systems whose wind variation is a rotation taken from _windPowerAngle rather than a
    /// separate object per wind.
    /// </summary>
    public ParticleSystem _rainParticle;
    public ParticleSystem _snowParticle;

    /// <summary>
    /// Moved and replayed by PlayPerfectParticle on every call.
    /// </summary>
    public ParticleSystem _perfectParticle;

    /// <summary>
    /// The effect last started through PlayParticle, other than POLLEN; StopParticle and CoSetWind
    /// both dispatch on it. Until the first such call it holds the enum's zero value.
    /// </summary>
    private E.PARTICLE_TYPE _curParticleType;
    private Vector3 _tempPos = Vector3.zero;

    /// <summary>
    /// Local Z rotations for rain and snow, indexed by the stored wind value: index 0 is upright, 1
    /// to 3 tilt by -8, -14 and -21 degrees, and 4 to 6 tilt by 8, 14 and 21. CoSetWind maps LEFT
    /// with power p to index p and RIGHT to p + 3, so RIGHT with power 2 gives index 5 and a 14
    /// degree tilt, while LEFT with power 2 gives index 2 and -14.
    /// </summary>
    private Vector3[] _windPowerAngle = new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 0, -8),
                                                        new Vector3(0, 0, -14), new Vector3(0, 0, -21),
                                                        new Vector3(0, 0, 8), new Vector3(0, 0, 14),
                                                        new Vector3(0, 0, 21) };

    /// <summary>
    /// Starts one effect. Every case except POLLEN first records the type in _curParticleType, so
    /// later StopParticle and CoSetWind calls act on it, and a type with no case does nothing.
    /// Starting an effect does not stop the previous one, so the old effect has to be stopped with
    /// StopParticle before this call, while _curParticleType still names it.
    /// </summary>
    public void PlayParticle(E.PARTICLE_TYPE _type)
    {
        switch (_type)
        {
            // POLLEN only enables its object and leaves _curParticleType as it was, so
            // StopParticle and CoSetWind keep acting on the earlier effect.
            case E.PARTICLE_TYPE.POLLEN:
                _pollenObj.SetActive(true);
                break;
            // Each coroutine reads the stored wind value, so a new effect starts with the wind
            // CoSetWind last saved, or index 0 if nothing has been saved yet.
            case E.PARTICLE_TYPE.FIREFLY:
                _curParticleType = _type;
                StartCoroutine(CoPlayFirefly());
                break;
            case E.PARTICLE_TYPE.RAIN:
                _curParticleType = _type;
                StartCoroutine(CoPlayRain());
                break;
            case E.PARTICLE_TYPE.SNOW:
                _curParticleType = _type;
                StartCoroutine(CoPlaySnow());
                break;
            // SPACE has no wind variants, so it is enabled directly instead of through a
            // coroutine.
            case E.PARTICLE_TYPE.SPACE:
                _curParticleType = _type;
                _spaceObj.SetActive(true);
                break;
            case E.PARTICLE_TYPE.NINJA:
                _curParticleType = _type;
                StartCoroutine(CoPlayNinja());
                break;
            case E.PARTICLE_TYPE.CANDY:
                _curParticleType = _type;
                StartCoroutine(CoPlayCandy());
                break;
            case E.PARTICLE_TYPE.MONEY:
                _curParticleType = _type;
                StartCoroutine(CoPlayMoney());
                break;
            case E.PARTICLE_TYPE.SUSHICHEF:
                _curParticleType = _type;
                StartCoroutine(CoPlaySushiChef());
                break;
            case E.PARTICLE_TYPE.PANDA:
                _curParticleType = _type;
                StartCoroutine(CoPlayPanda());
                break;
            case E.PARTICLE_TYPE.BEIJING:
                _curParticleType = _type;
                StartCoroutine(CoPlayBeijing());
                break;
            case E.PARTICLE_TYPE.HWANGJINI:
                _curParticleType = _type;
                StartCoroutine(CoPlayHwangjini());
                break;
            case E.PARTICLE_TYPE.TURKEY:
                _curParticleType = _type;
                StartCoroutine(CoPlayTurkey());
                break;
            case E.PARTICLE_TYPE.ALICE:
                _curParticleType = _type;
                StartCoroutine(CoPlayAlice());
                break;
            case E.PARTICLE_TYPE.SKULLPRINCESS:
                _curParticleType = _type;
                StartCoroutine(CoPlaySkullPrincess());
                break;
            case E.PARTICLE_TYPE.FIREELF:
                _curParticleType = _type;
                StartCoroutine(CoPlayFireElf());
                break;
            case E.PARTICLE_TYPE.SEAWITCH:
                _curParticleType = _type;
                StartCoroutine(CoPlaySeaWitch());
                break;
            case E.PARTICLE_TYPE.SPARTANGIRL:
                _curParticleType = _type;
                StartCoroutine(CoPlaySpartanGirl());
                break;
        }
    }

    /// <summary>
    /// Places the perfect-hit effect at _pos with z forced to -3, then replays it from the start.
    /// Calling Stop before Play makes a call that arrives while the effect is still running restart
    /// it at the new spot.
    /// </summary>
    public void PlayPerfectParticle(Vector3 _pos)
    {
        _tempPos = _pos;
        _tempPos.z = -3f;
        _perfectParticle.transform.position = _tempPos;

        _perfectParticle.Stop(true);
        _perfectParticle.Play(true);
    }

    /// <summary>
    /// Stops the effect named by _curParticleType. Each system stops emitting, has its live
    /// particles removed by Clear and its object disabled, so it vanishes at once instead of fading
    /// as it does in the wind switches. _curParticleType is left unchanged, so a CoSetWind call
    /// after this re-runs that effect's coroutine and shows it again.
    /// </summary>
    public void StopParticle()
    {
        switch (_curParticleType)
        {
            case E.PARTICLE_TYPE.FIREFLY:
                // Every element is shut down, not only the one for the current wind, because a
                // fade started by a wind switch may still have a second element active.
                for (int i = 0; i < _fireflyParticles.Length; i++)
                {
                    _fireflyParticles[i].Stop();
                    _fireflyParticles[i].Clear();
                    _fireflyParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.RAIN:
                _rainParticle.Stop();
                _rainParticle.Clear();
                _rainParticle.gameObject.SetActive(false);
                // Rain and snow also get their rotation reset to the DEFAULT entry of
                // _windPowerAngle; the next CoPlayRain or CoPlaySnow sets it again from the stored
                // wind before showing the system.
                _rainParticle.transform.localEulerAngles = _windPowerAngle[(int)E.PARTICLE_WIND_INDEX.DEFAULT];
                break;
            case E.PARTICLE_TYPE.SNOW:
                _snowParticle.Stop();
                _snowParticle.Clear();
                _snowParticle.gameObject.SetActive(false);
                _snowParticle.transform.localEulerAngles = _windPowerAngle[(int)E.PARTICLE_WIND_INDEX.DEFAULT];
                break;
            // The space object is only hidden; it holds no wind state to reset.
            case E.PARTICLE_TYPE.SPACE:
                _spaceObj.SetActive(false);
                break;
            case E.PARTICLE_TYPE.NINJA:
                for (int i = 0; i < _ninjaParticles.Length; i++)
                {
                    _ninjaParticles[i].Stop(true);
                    _ninjaParticles[i].Clear(true);
                    _ninjaParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.CANDY:
                for (int i = 0; i < _candyParticles.Length; i++)
                {
                    _candyParticles[i].Stop(true);
                    _candyParticles[i].Clear(true);
                    _candyParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.MONEY:
                for (int i = 0; i < _moneyParticles.Length; i++)
                {
                    _moneyParticles[i].Stop(true);
                    _moneyParticles[i].Clear(true);
                    _moneyParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.SUSHICHEF:
                for (int i = 0; i < _sushiChefParticles.Length; i++)
                {
                    _sushiChefParticles[i].Stop(true);
                    _sushiChefParticles[i].Clear(true);
                    _sushiChefParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.PANDA:
                for (int i = 0; i < _pandaParticles.Length; i++)
                {
                    _pandaParticles[i].Stop(true);
                    _pandaParticles[i].Clear(true);
                    _pandaParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.BEIJING:
                for (int i = 0; i < _beijingParticles.Length; i++)
                {
                    _beijingParticles[i].Stop(true);
                    _beijingParticles[i].Clear(true);
                    _beijingParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.HWANGJINI:
                for (int i = 0; i < _hwangjiniParticles.Length; i++)
                {
                    _hwangjiniParticles[i].Stop(true);
                    _hwangjiniParticles[i].Clear(true);
                    _hwangjiniParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.TURKEY:
                for (int i = 0; i < _turkeyParticles.Length; i++)
                {
                    _turkeyParticles[i].Stop(true);
                    _turkeyParticles[i].Clear(true);
                    _turkeyParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.ALICE:
                for (int i = 0; i < _aliceParticles.Length; i++)
                {
                    _aliceParticles[i].Stop(true);
                    _aliceParticles[i].Clear(true);
                    _aliceParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.SKULLPRINCESS:
                for (int i = 0; i < _skullPrincessParticles.Length; i++)
                {
                    _skullPrincessParticles[i].Stop(true);
                    _skullPrincessParticles[i].Clear(true);
                    _skullPrincessParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.FIREELF:
                for (int i = 0; i < _fireElfParticles.Length; i++)
                {
                    _fireElfParticles[i].Stop(true);
                    _fireElfParticles[i].Clear(true);
                    _fireElfParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.SEAWITCH:
                for (int i = 0; i < _seaWitchParticles.Length; i++)
                {
                    _seaWitchParticles[i].Stop(true);
                    _seaWitchParticles[i].Clear(true);
                    _seaWitchParticles[i].gameObject.SetActive(false);
                }
                break;
            case E.PARTICLE_TYPE.SPARTANGIRL:
                for (int i = 0; i < _spartanGirlParticles.Length; i++)
                {
                    _spartanGirlParticles[i].Stop(true);
                    _spartanGirlParticles[i].Clear(true);
                    _spartanGirlParticles[i].gameObject.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Turns a direction and a power into one wind index, saves it under "WindPower" and re-runs
    /// the current effect's coroutine so it switches to the matching variant. For example LEFT with
    /// power 1 stores 1, RIGHT with power 1 stores 4, and any other direction stores 0. The power
    /// is not range-checked: RIGHT with power 4 stores 7, which lies outside _windPowerAngle, so
    /// CoPlayRain and CoPlaySnow throw and the array effects find no matching element.
    /// </summary>
    public void CoSetWind(E.WIND_DIRECTION_TYPE _type, int _power)
    {
        int _windPower = 0;
        switch (_type)
        {
            case E.WIND_DIRECTION_TYPE.LEFT:
                _windPower = _power;
                break;
            case E.WIND_DIRECTION_TYPE.RIGHT:
                _windPower = _power + 3;
                break;
        }
        // The value lives in PlayerPrefs rather than in a field. That makes it the shared input of
        // every coroutine here, and it outlives this component, so it also sets the wind for later
        // PlayParticle calls.
        PlayerPrefs.SetInt("WindPower", _windPower);

        // POLLEN and SPACE have no case here, so changing the wind while one of them is current
        // only saves the value.
        switch (_curParticleType)
        {
            case E.PARTICLE_TYPE.FIREFLY:
                StartCoroutine(CoPlayFirefly());
                break;
            case E.PARTICLE_TYPE.RAIN:
                StartCoroutine(CoPlayRain());
                break;
            case E.PARTICLE_TYPE.SNOW:
                StartCoroutine(CoPlaySnow());
                break;
            case E.PARTICLE_TYPE.NINJA:
                StartCoroutine(CoPlayNinja());
                break;
            case E.PARTICLE_TYPE.CANDY:
                StartCoroutine(CoPlayCandy());
                break;
            case E.PARTICLE_TYPE.MONEY:
                StartCoroutine(CoPlayMoney());
                break;
            case E.PARTICLE_TYPE.SUSHICHEF:
                StartCoroutine(CoPlaySushiChef());
                break;
            case E.PARTICLE_TYPE.PANDA:
                StartCoroutine(CoPlayPanda());
                break;
            case E.PARTICLE_TYPE.BEIJING:
                StartCoroutine(CoPlayBeijing());
                break;
            case E.PARTICLE_TYPE.HWANGJINI:
                StartCoroutine(CoPlayHwangjini());
                break;
            case E.PARTICLE_TYPE.TURKEY:
                StartCoroutine(CoPlayTurkey());
                break;
            case E.PARTICLE_TYPE.ALICE:
                StartCoroutine(CoPlayAlice());
                break;
            case E.PARTICLE_TYPE.SKULLPRINCESS:
                StartCoroutine(CoPlaySkullPrincess());
                break;
            case E.PARTICLE_TYPE.FIREELF:
                StartCoroutine(CoPlayFireElf());
                break;
            case E.PARTICLE_TYPE.SEAWITCH:
                StartCoroutine(CoPlaySeaWitch());
                break;
            case E.PARTICLE_TYPE.SPARTANGIRL:
                StartCoroutine(CoPlaySpartanGirl());
                break;
        }
    }

    /// <summary>
    /// Shows the firefly element matching the stored wind and fades out the one that was showing.
    /// The loop turns on the matching element and remembers another element that is still active,
    /// keeping the highest index if there are several. That element stops emitting, its remaining
    /// particles get five seconds to die out, and then its object is disabled. Everything before
    /// the wait runs inside the StartCoroutine call, so the new element appears during PlayParticle
    /// or CoSetWind itself.
    /// </summary>
    private IEnumerator CoPlayFirefly()
    {
        int _fireflyIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _fireflyParticles.Length; i++)
        {
            // When CoSetWind repeats the current wind, the matching element is already running and
            // no other element is active, so nothing is faded.
            if (i.Equals(_fireflyIndex))
            {
                _fireflyParticles[i].gameObject.SetActive(true);
                _fireflyParticles[i].Play();
            }
            else if (_fireflyParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _fireflyParticles[_setFalseIndex].Stop();
            yield return new WaitForSeconds(5f);
            // The wind is read again after the wait. If CoSetWind has switched back to this
            // element during the five seconds, it is the visible one again and stays enabled.
            if (!_setFalseIndex.Equals(PlayerPrefs.GetInt("WindPower", 0)))
                _fireflyParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Rain uses one system, so a wind change only means a new rotation applied before the system
    /// is enabled and played. All of it happens before the single yield, within the StartCoroutine
    /// call.
    /// </summary>
    private IEnumerator CoPlayRain()
    {
        int _angleIndex = PlayerPrefs.GetInt("WindPower", 0);

        // A stored index outside 0 to 6 throws here, before the system is shown.
        _rainParticle.transform.localEulerAngles = _windPowerAngle[_angleIndex];
        _rainParticle.gameObject.SetActive(true);
        _rainParticle.Play();
        yield return null;
    }

    /// <summary>
    /// Same steps as CoPlayRain, applied to the snow system.
    /// </summary>
    private IEnumerator CoPlaySnow()
    {
        int _angleIndex = PlayerPrefs.GetInt("WindPower", 0);
        _snowParticle.transform.localEulerAngles = _windPowerAngle[_angleIndex];
        _snowParticle.gameObject.SetActive(true);
        _snowParticle.Play();
        yield return null;
    }


    /// <summary>
    /// Same crossfade as CoPlayFirefly for the ninja array, but with no recheck after the wait: the
    /// remembered element is disabled after five seconds even if CoSetWind has since made it
    /// current again. The same holds for every array coroutine below.
    /// </summary>
    private IEnumerator CoPlayNinja()
    {
        int _ninjaIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _ninjaParticles.Length; i++)
        {
            if (i.Equals(_ninjaIndex))
            {
                _ninjaParticles[i].gameObject.SetActive(true);
                // Play(true) also plays child systems; the Stop(true) and Clear(true) calls here
                // and in StopParticle likewise cover the children.
                _ninjaParticles[i].Play(true);
            }
            else if (_ninjaParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _ninjaParticles[_setFalseIndex].Stop(true);
            // During the wait the old element has stopped emitting but is still active, so a
            // StopParticle in this window clears and disables it early, and the later
            // SetActive(false) changes nothing.
            yield return new WaitForSeconds(5f);
            _ninjaParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Money crossfade, with the same steps as CoPlayNinja.
    /// </summary>
    private IEnumerator CoPlayMoney()
    {
        int _moneyIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _moneyParticles.Length; i++)
        {
            if (i.Equals(_moneyIndex))
            {
                _moneyParticles[i].gameObject.SetActive(true);
                _moneyParticles[i].Play(true);
            }
            else if (_moneyParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _moneyParticles[_setFalseIndex].Stop(true);
            yield return new WaitForSeconds(5f);
            _moneyParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Candy crossfade as in CoPlayNinja; with an empty _candyParticles array the loop does nothing
    /// and no wait is started.
    /// </summary>
    private IEnumerator CoPlayCandy()
    {
        int _candyIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _candyParticles.Length; i++)
        {
            if (i.Equals(_candyIndex))
            {
                _candyParticles[i].gameObject.SetActive(true);
                _candyParticles[i].Play(true);
            }
            else if (_candyParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _candyParticles[_setFalseIndex].Stop(true);
            yield return new WaitForSeconds(5f);
            _candyParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Sushi chef crossfade as in CoPlayNinja. Example: stored wind 4 with element 1 active turns
    /// on element 4, stops element 1, and disables it five seconds later.
    /// </summary>
    private IEnumerator CoPlaySushiChef()
    {
        int _sushiChefIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _sushiChefParticles.Length; i++)
        {
            if (i.Equals(_sushiChefIndex))
            {
                _sushiChefParticles[i].gameObject.SetActive(true);
                _sushiChefParticles[i].Play(true);
            }
            else if (_sushiChefParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _sushiChefParticles[_setFalseIndex].Stop(true);
            yield return new WaitForSeconds(5f);
            _sushiChefParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Panda crossfade as in CoPlayNinja. The wind value is read once at the start, so a later
    /// CoSetWind starts its own coroutine instead of steering this one.
    /// </summary>
    private IEnumerator CoPlayPanda()
    {
        int _pandaIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _pandaParticles.Length; i++)
        {
            if (i.Equals(_pandaIndex))
            {
                _pandaParticles[i].gameObject.SetActive(true);
                _pandaParticles[i].Play(true);
            }
            else if (_pandaParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _pandaParticles[_setFalseIndex].Stop(true);
            yield return new WaitForSeconds(5f);
            _pandaParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Beijing crossfade as in CoPlayNinja. Two quick wind changes run two coroutines side by side,
    /// each disabling only the element it found still active when it began.
    /// </summary>
    private IEnumerator CoPlayBeijing()
    {
        int _beijingIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _beijingParticles.Length; i++)
        {
            if (i.Equals(_beijingIndex))
            {
                _beijingParticles[i].gameObject.SetActive(true);
                _beijingParticles[i].Play(true);
            }
            else if (_beijingParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _beijingParticles[_setFalseIndex].Stop(true);
            yield return new WaitForSeconds(5f);
            _beijingParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Hwangjini crossfade, with the same steps as CoPlayNinja.
    /// </summary>
    private IEnumerator CoPlayHwangjini()
    {
        int _hwangjiniIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _hwangjiniParticles.Length; i++)
        {
            if (i.Equals(_hwangjiniIndex))
            {
                _hwangjiniParticles[i].gameObject.SetActive(true);
                _hwangjiniParticles[i].Play(true);
            }
            else if (_hwangjiniParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _hwangjiniParticles[_setFalseIndex].Stop(true);
            yield return new WaitForSeconds(5f);
            _hwangjiniParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Turkey crossfade, with the same steps as CoPlayNinja.
    /// </summary>
    private IEnumerator CoPlayTurkey()
    {
        int _turkeyIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _turkeyParticles.Length; i++)
        {
            if (i.Equals(_turkeyIndex))
            {
                _turkeyParticles[i].gameObject.SetActive(true);
                _turkeyParticles[i].Play(true);
            }
            else if (_turkeyParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _turkeyParticles[_setFalseIndex].Stop(true);
            yield return new WaitForSeconds(5f);
            _turkeyParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Alice crossfade, with the same steps as CoPlayNinja.
    /// </summary>
    private IEnumerator CoPlayAlice()
    {
        int _aliceIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _aliceParticles.Length; i++)
        {
            if (i.Equals(_aliceIndex))
            {
                _aliceParticles[i].gameObject.SetActive(true);
                _aliceParticles[i].Play(true);
            }
            else if (_aliceParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _aliceParticles[_setFalseIndex].Stop(true);
            yield return new WaitForSeconds(5f);
            _aliceParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Skull princess crossfade, with the same steps as CoPlayNinja.
    /// </summary>
    private IEnumerator CoPlaySkullPrincess()
    {
        int _skullIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _skullPrincessParticles.Length; i++)
        {
            if (i.Equals(_skullIndex))
            {
                _skullPrincessParticles[i].gameObject.SetActive(true);
                _skullPrincessParticles[i].Play(true);
            }
            else if (_skullPrincessParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _skullPrincessParticles[_setFalseIndex].Stop(true);
            yield return new WaitForSeconds(5f);
            _skullPrincessParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Fire elf crossfade, with the same steps as CoPlayNinja.
    /// </summary>
    private IEnumerator CoPlayFireElf()
    {
        int _fireElfIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _fireElfParticles.Length; i++)
        {
            if (i.Equals(_fireElfIndex))
            {
                _fireElfParticles[i].gameObject.SetActive(true);
                _fireElfParticles[i].Play(true);
            }
            else if (_fireElfParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _fireElfParticles[_setFalseIndex].Stop(true);
            yield return new WaitForSeconds(5f);
            _fireElfParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Sea witch crossfade, with the same steps as CoPlayNinja.
    /// </summary>
    private IEnumerator CoPlaySeaWitch()
    {
        int _seaWitchIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _seaWitchParticles.Length; i++)
        {
            if (i.Equals(_seaWitchIndex))
            {
                _seaWitchParticles[i].gameObject.SetActive(true);
                _seaWitchParticles[i].Play(true);
            }
            else if (_seaWitchParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _seaWitchParticles[_setFalseIndex].Stop(true);
            yield return new WaitForSeconds(5f);
            _seaWitchParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Spartan girl crossfade, with the same steps as CoPlayNinja.
    /// </summary>
    private IEnumerator CoPlaySpartanGirl()
    {
        int _spartanGirlIndex = PlayerPrefs.GetInt("WindPower", 0);
        int _setFalseIndex = -1;
        for (int i = 0; i < _spartanGirlParticles.Length; i++)
        {
            if (i.Equals(_spartanGirlIndex))
            {
                _spartanGirlParticles[i].gameObject.SetActive(true);
                _spartanGirlParticles[i].Play(true);
            }
            else if (_spartanGirlParticles[i].gameObject.activeSelf)
                _setFalseIndex = i;
        }

        if (_setFalseIndex != -1)
        {
            _spartanGirlParticles[_setFalseIndex].Stop(true);
            yield return new WaitForSeconds(5f);
            _spartanGirlParticles[_setFalseIndex].gameObject.SetActive(false);
        }
        // The closing yield only ends the coroutine one frame later; nothing runs after it.
        yield return null;
    }
}
