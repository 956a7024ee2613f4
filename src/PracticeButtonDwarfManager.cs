/*
 * Counts deaths through Death and Reset and combines that count with two PlayerPrefs counters into
 * the yes-or-no answer of GetDwarfState; Awake publishes the component through _instance and
 * OnDestroy clears it.
 */
using UnityEngine;

public class PracticeButtonDwarfManager : MonoBehaviour
{
    public static PracticeButtonDwarfManager _instance;

    [HideInInspector]
    public int _repeatDeathCount;

    public void Death()
    {
        _repeatDeathCount++;
    }

    public void Reset()
    {
        _repeatDeathCount = 0;
    }

    /// <summary>
    /// Returns false while PRACTICE_CHANCE is 0 or less (a missing key counts as 5) or while fewer
    /// than two deaths are counted. Otherwise it returns true while PLAY_PRACTICE_COUNT is at most
    /// 10, and after that with a 20% chance, newly rolled on each call: Range(1, 101) yields 1 to
    /// 100, and 20 of those pass.
    /// </summary>
    public bool GetDwarfState()
    {
        if (PlayerPrefs.GetInt("PRACTICE_CHANCE", 5) <= 0)
        {
            Debug.Log("DwarfState - Not enough practice chance");
            return false;
        }

        if (_repeatDeathCount >= 2)
        {
            if(PlayerPrefs.GetInt("PLAY_PRACTICE_COUNT", 0) <= 10)
            {
                Debug.Log("DwarfState - repeat death");
                return true;
            }
            else
            {
                int _rndPer = Random.Range(1, 101);
                if(_rndPer <= 20)
                {
                    Debug.Log("DwarfState - repeat death (20%)");
                    return true;
                }
                else
                {
                    Debug.Log("DwarfState - repeat death but no chance (x > 20%) ");
                    return false;
                }
            }
        }
        else
        {
            Debug.Log("DwarfState - Not repeat death");
            return false;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }
}
