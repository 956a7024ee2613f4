using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Static facade over the GLManager table lists. Getters read a cell as text and parse it with
/// Int32.Parse, which throws on missing or non-numeric text. Every setter writes one cell and then
/// rewrites that table's whole save file.
/// </summary>
public static class DataIOUtil
{
    //정적타입을 강제하는 STRING 컨스턴트 변수!!
    #region TEXT ID CONVERTER
    //stage_mode_save_data_2
    private const string KEY_STAGEMODESAVEDATA_SAVEVALUE = "SaveValue"; //현재스테이지ID,볼수,최근오픈영역,메달수

    //savedata
    private const string KEY_SAVEDATA_SAVEVALUE = "saveValue"; //코인,현재설정Type,현재선택한의상Id,보유중인의상Id

    //area_data
    private const string KEY_AREADATA_AREAID = "area_id";
    private const string KEY_AREADATA_AREABALLMAX = "area_ball_max"; //영역별 최대 공볼수
    private const string KEY_AREADATA_STAGEGROUP = "stage_group";  //시작스테이지~끝스테이지
    private const string KEY_AREADATA_ADBALL = "stage_ad_ball";   //광고 보상 볼수

    //stage_modeData
    private const string KEY_STAGEMODEDATA_STAGEID = "stage_id"; //스테이지ID
    private const string KEY_STAGEMODEDATA_STAGEFIELDID = "stage_field_id"; //FIELD_ID
    private const string KEY_STAGEMODEDATA_STAGEWINDCONDITION = "stage_wind_condition"; //바람수치
    private const string KEY_STAGEMODEDATA_STAGEENTERVALUE = "stage_enter_value"; //공볼수 값
    private const string KEY_STAGEMODEDATA_STAGEREWARDTYPE = "stage_reward_type"; //ClEAR_REWARD TYPE  
    private const string KEY_STAGEMODEDATA_STAGEREWARDVALUE = "stage_reward_value"; //ClEAR_REWARD 수치
    private const string KEY_STAGEMODEDATA_STAGESTARVALUE = "stage_star_value"; //별갯수

    //costume_data
    private const string KEY_COSTUMEDATA_COSTUMENAME = "Cos_Name";

    //stage_clear_save_data2
    private const string KEY_STAGECLEARSAVEDATA_CLEAR = "Clear";
    private const string KEY_STAGECLEARSAVEDATA_FIRSTCLEAR = "FirstClear";
    private const string KEY_STAGECLEARSAVEDATA_PERFECT = "Perfect";
    private const string KEY_STAGECLEARSAVEDATA_FIRSTPERFECT = "FirstPerfect";
    private const string KEY_STAGECLEARSAVEDATA_OPEN = "Open";
    #endregion

    #region METHOD INTERACT FACADE

    #region GETTER
    /* CUR */
    ///>CUR AREA 현재 영역 최대볼수를 반환
    public static int GetMaxBall()
    {
        // The open-area value is used directly as a row index into the area table; it is not
        // matched against area_id.
        int curOpenArea = GetOpenArea();
        return System.Int32.Parse(GLManager.areaDataTableList[curOpenArea][KEY_AREADATA_AREABALLMAX].ToString());
    }

    ///>COST 게임내 재화 가져오기
    public static int GetCoin()
    {
        return System.Int32.Parse(GLManager.saveDataTableList[(int)E.SAVEDATATYPE.COIN][KEY_SAVEDATA_SAVEVALUE].ToString());
    }

    ///>CUR AREA 인자로 받은 스테이지가 속한 영역 반환
    public static int GetCurArea(int stageId)
    {
        for (int i = 0; i < GLManager.areaDataTableList.Count; i++)
        {
            // stage_group holds "first~last", inclusive at both ends, so "10~19" matches stages 10
            // through 19. The first matching row wins, and -1 comes back when no row matches.
            System.String[] stageGroup = GLManager.areaDataTableList[i][KEY_AREADATA_STAGEGROUP].ToString().Split('~');
            if (System.Int32.Parse(stageGroup[0]) <= stageId && System.Int32.Parse(stageGroup[1]) >= stageId)
                return i;
        }

        return -1;
    }

    ///>CUR AREA 인자로 받은 열린 스테이지가 속한 영역 반환
    public static int GetOpenAreaCheck(int _openStage)
    {
        for (int i = 0; i < GLManager.areaDataTableList.Count; i++)
        {
            // Same range lookup as GetCurArea(int).
            System.String[] stageGroup = GLManager.areaDataTableList[i][KEY_AREADATA_STAGEGROUP].ToString().Split('~');
            if (System.Int32.Parse(stageGroup[0]) <= _openStage && System.Int32.Parse(stageGroup[1]) >= _openStage)
                return i;
        }

        return -1;
    }

    ///>CUR AREA 현재 시작한 스테이지의 Area를 반환
    public static int GetCurArea()
    {
        return GetCurArea(GetCurStage());
    }

    ///>CUR AREA 해당 스테이지ID가 마지막 스테이지의 아이디인지 비교
    public static bool IsLastStageOfArea(int stageId)
    {
        //해당 스테이지가 포함된 Area의 StageGroup을 받아서 ~기준으로 split
        int curArea = GetCurArea(stageId);
        // stageId must fall inside some area's stage_group range, because the area index is used
        // here exactly as it comes back.
        System.String[] stageGroup = GLManager.areaDataTableList[curArea][KEY_AREADATA_STAGEGROUP].ToString().Split('~');

        bool isLast = false;
        // The end is compared as text, so it must be written exactly as int.ToString() prints it.
        // A group without exactly one '~' never reports a last stage.
        if (stageGroup.Length == 2)
            isLast = (stageId.ToString() == stageGroup[1]);

        return isLast;
    }

    ///>CUR AREA 해당 스테이지ID가 마지막 스테이지의 아이디인지 비교(파라미터 값 미입력, 현재스테이지 적용)
    public static bool IsLastStageOfArea()
    {
        return IsLastStageOfArea(GetCurStage());
    }

    ///>CUR AREA 현재의 area의 최대크기-1 반환
    public static int GetLastArea()
    {
        // Returns -1 when the table is empty.
        return GLManager.areaDataTableList.Count - 1;
    }

    ///>CUR STAGE 현재의 Stage의 최대크기-1 반환
    public static int GetLastStage()
    {
        // Returns -1 when the table is empty.
        return GLManager.stageDataTableList.Count - 1;
    }

    ///>CUR STAGE 마지막으로 클리어한 스테이지id 반환
    public static int GetLastClearedStageId()
    {
        int lastStageId = -1;
        bool isCleared;
        // Stops at the first row whose Clear is not exactly "TRUE", so a cleared stage after a gap
        // is not counted. Gives -1 for an empty table or an uncleared row 0, and Count-1 when
        // every row is cleared.
        for (int i = 0; i < GLManager.stageClearSaveDataTableList.Count; i++)
        {
            isCleared = (GetCurStageClearValue(i) == "TRUE") ? true : false;
            lastStageId = i;

            if (!isCleared)
            {
                lastStageId = i - 1;
                break;
            }
        }

        return lastStageId;
    }

    ///>CUR STAGE 마지막으로 열린 스테이지id 반환
    public static int GetLastOpenedStageId()
    {
        int lastStageId = -1;
        bool isOpened;
        // Same scan as GetLastClearedStageId, on the Open column.
        for (int i = 0; i < GLManager.stageClearSaveDataTableList.Count; i++)
        {
            isOpened = GetStageClearOpenValue(i);
            lastStageId = i;

            if (!isOpened)
            {
                lastStageId = i - 1;
                break;
            }
        }

        return lastStageId;
    }

    ///>CUR AREA 현재 열린 영역의 광고 보상 공 개수
    public static int GetAdBallValue()
    {
        int curOpenArea = GetOpenArea();
        return System.Int32.Parse(GLManager.areaDataTableList[curOpenArea][KEY_AREADATA_ADBALL].ToString());
    }

    ///>CUR STAGE 현재 스테이지의 필드데이터 배열로반환
    public static int[] GetCurFields()
    {
        int curStage = GetCurStage();
        // Field ids are comma-separated whole numbers, so "3,5,7" gives {3, 5, 7}. Any non-numeric
        // entry makes int.Parse throw.
        System.String[] fields = GLManager.stageModeDataTableList[curStage][KEY_STAGEMODEDATA_STAGEFIELDID].ToString().Split(',');
        List<string> tmpTList = new List<string>(fields);
        return tmpTList.ConvertAll<int>(s => int.Parse(s)).ToArray();
    }

    ///>CUR STAGE 현재 스테이지의 측풍데이터 배열로 반환
    public static int[] GetCurStageWinds()
    {
        int curStage = GetCurStage();
        // Same comma-separated format as the field ids.
        System.String[] Winds = GLManager.stageModeDataTableList[curStage][KEY_STAGEMODEDATA_STAGEWINDCONDITION].ToString().Split(',');
        List<string> tmpTList = new List<string>(Winds);
        return tmpTList.ConvertAll<int>(s => int.Parse(s)).ToArray();
    }

    ///>CUR STAGE 현재 스테이지의 공볼수 데이터 반환
    public static int GetCurStageBall()
    {
        int curStage = GetCurStage();
        return System.Int32.Parse(GLManager.stageModeDataTableList[curStage][KEY_STAGEMODEDATA_STAGEENTERVALUE].ToString());
    }

    ///>CUR STAGE 해당 스테이지의 공볼수 데이터 반환
    public static int GetCurStageBall(int _stage)
    {
        return System.Int32.Parse(GLManager.stageModeDataTableList[_stage][KEY_STAGEMODEDATA_STAGEENTERVALUE].ToString());
    }

    ///>CUR STAGE 현재 스테이지의 보상타입
    public static int GetCurRewardType()
    {
        int curStage = GetCurStage();
        return System.Int32.Parse(GLManager.stageModeDataTableList[curStage][KEY_STAGEMODEDATA_STAGEREWARDTYPE].ToString());
    }

    ///>CUR STAGE 현재 스테이지의 보상수치
    public static int GetCurRewardValue()
    {
        int curStage = GetCurStage();
        return System.Int32.Parse(GLManager.stageModeDataTableList[curStage][KEY_STAGEMODEDATA_STAGEREWARDVALUE].ToString());
    }

    ///>CUR STAGE 현재 스테이지의 별 획득수
    public static int GetCurStarValue()
    {
        int curStage = GetCurStage();
        return System.Int32.Parse(GLManager.stageModeDataTableList[curStage][KEY_STAGEMODEDATA_STAGESTARVALUE].ToString());
    }

    ///>CUR STAGE 해당 스테이지의 별 획득수
    public static int GetCurStarValue(int _stage)
    {
        return System.Int32.Parse(GLManager.stageModeDataTableList[_stage][KEY_STAGEMODEDATA_STAGESTARVALUE].ToString());
    }

    ///>COSTUME 보유중인 의상 id를 int 배열로 반환
    public static int[] GetOwnedCostumeIds()
    {
        // Same comma-separated format, so "1,4" gives {1, 4}.
        string[] ownedCostumes = GLManager.saveDataTableList[(int)E.SAVEDATATYPE.OWNEDCOSTUMESID][KEY_SAVEDATA_SAVEVALUE].ToString().Split(',');
        List<string> tmpTList = new List<string>(ownedCostumes);
        return tmpTList.ConvertAll<int>(s => int.Parse(s)).ToArray();
    }

    ///>COSTUME_UI 시스템 언어에 맞는 의상 이름 반환
    public static string GetCostumeName(int _cosId)
    {
        // Only a Korean system language selects the "kor" column; every other language reads
        // "eng".
        string strLocal = "eng";

        if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Korean)
        {
            strLocal = "kor";
        }

        // _cosId is the row index in the text table.
        return GLManager.localCostumeTextDataTableList[_cosId][strLocal].ToString();
    }

    /* SAVEKEYSTORAGE CLEAR-STAGECLEAR - U */
    ///>SCD 클리어데이터 개수를 반환
    public static int GetStageClearDataCount()
    {
        return GLManager.stageClearSaveDataTableList.Count;
    }

    ///>SCD 현재 스테이지의 Clear 값 반환
    public static string GetCurStageClearValue()
    {
        int curStage = GetCurStage();
        return GLManager.stageClearSaveDataTableList[curStage][KEY_STAGECLEARSAVEDATA_CLEAR].ToString();
    }

    ///>SCD 해당 스테이지의 Clear 값 반환
    public static string GetCurStageClearValue(int _stageId)
    {
        return GLManager.stageClearSaveDataTableList[_stageId][KEY_STAGECLEARSAVEDATA_CLEAR].ToString();
    }

    ///>SCD 해당 스테이지의 FirstClear 값 반환
    public static bool GetCurStageClearFirstClearValue(int _stage)
    {
        // Flags are stored as text. Only the exact string "TRUE" reads as true, so "true" or
        // "True" read as false.
        return  GLManager.stageClearSaveDataTableList[_stage][KEY_STAGECLEARSAVEDATA_FIRSTCLEAR].ToString() == "TRUE" ? true : false;
    }

    //CUR STAGE
    ///>SCD DataIOUtil GetCurStageClearFirstClearValue(int _stage)에 **인자로 현재 스테이지를 넘겨주는 입력값 미적용시 오버로드 함수
    public static bool GetCurStageClearFirstClearValue()
    {
        return GetCurStageClearFirstClearValue(GetCurStage());
    }

    ///>SCD 현재 스테이지의 Perfect 값 반환
    public static string GetCurStageClearPerfectValue()
    {
        return GetCurStageClearPerfectValue(GetCurStage());
    }

    ///>SCD 해당 스테이지의 Perfect 값 반환
    public static string GetCurStageClearPerfectValue(int _stage)
    {
        return GLManager.stageClearSaveDataTableList[_stage][KEY_STAGECLEARSAVEDATA_PERFECT].ToString();
    }

    ///>SCD 해당 스테이지의 FirstPerfect 값 반환
    public static bool GetCurStageClearFirstPerfectValue(int _stage)
    {
        return GLManager.stageClearSaveDataTableList[_stage][KEY_STAGECLEARSAVEDATA_FIRSTPERFECT].ToString() == "TRUE" ? true : false;
    }

    ///>SCD DataIOUtil GetCurStageClearFirstPerfectValue(int _stage)에 **인자로 현재 스테이지를 넘겨주는 입력값 미적용시 오버로드 함수
    public static bool GetCurStageClearFirstPerfectValue()
    {
        return GetCurStageClearFirstPerfectValue(GetCurStage());
    }

    ///>SCD 현재 스테이지의 Open 값 반환
    public static bool GetCurStageClearOpenValue()
    {
        return GetStageClearOpenValue(GetCurStage());
    }

    ///>SCD 해당 스테이지의 Open 값 반환
    public static bool GetStageClearOpenValue(int _stageId)
    {
        return GLManager.stageClearSaveDataTableList[_stageId][KEY_STAGECLEARSAVEDATA_OPEN].ToString() == "TRUE" ? true : false;
    }

    ///>SCD+CUR AREA 현재 열린 영역의 마지막 스테이지 클리어 여부
    public static bool GetAreaLastStageClearValue()
    {
        int curopenarea = GetOpenArea();
        System.String[] stageGroup = GLManager.areaDataTableList[curopenarea][KEY_AREADATA_STAGEGROUP].ToString().Split('~');
        // The group's last stage id is used directly as the row index into the clear table, so
        // stage ids and clear rows must line up.
        int lastStageId = System.Int32.Parse(stageGroup[1]);

        return GLManager.stageClearSaveDataTableList[lastStageId][KEY_STAGECLEARSAVEDATA_CLEAR].ToString() == "TRUE" ? true : false;
    }
    #endregion

    #region GETTER - LIST
    ///>STG/ARA_ID LIST
    public static List<int> GetStageIds()
    {
        // One non-numeric stage_id makes the whole conversion throw.
        return GLManager.stageModeDataTableList.ConvertAll<int>
        (
            h => int.Parse(h[KEY_STAGEMODEDATA_STAGEID].ToString())
        );
    }

    ///>STG/ARA_ID LIST
    public static List<int> GetAreaIds()
    {
        return GLManager.areaDataTableList.ConvertAll<int>
        (
            h => int.Parse(h[KEY_AREADATA_AREAID].ToString())
        );
    }

    ///>STG/ARA_ID 파라미터 스테이지에 해당하는 보상타입반환
    public static int GetStageRewardType(int stageId)
    {
        return System.Int32.Parse(GLManager.stageModeDataTableList[stageId][KEY_STAGEMODEDATA_STAGEREWARDTYPE].ToString());
    }
    #endregion

    #region SETTER
    ///>SCD 현재 스테이지 Clear 셋터
    public static void SetStageClear()
    {
        // The cell is set before the save so that the written file includes it.
        GLManager.stageClearSaveDataTableList[GetCurStage()][KEY_STAGECLEARSAVEDATA_CLEAR] = "TRUE";
        SaveStageClearData();
    }

    ///>SCD 현재 스테이지 Perfect 셋터
    public static void SetStageClearPerfect()
    {
        GLManager.stageClearSaveDataTableList[GetCurStage()][KEY_STAGECLEARSAVEDATA_PERFECT] = "TRUE";
        SaveStageClearData();
    }

    ///>CUR STAGE SCD의 해당 스테이지 데이터 FirstPerfect를 FALSE로 변경
    public static void SetStageClearFirstPerfect()
    {
        SetStageClearFirstPerfect(GetCurStage());
    }

    ///>SCD +파라미터 스테이지id의 FirstPerfect를 FALSE로 변경
    public static void SetStageClearFirstPerfect(int stageId)
    {
        // Only ever writes "FALSE"; nothing in this class sets FirstPerfect back to "TRUE".
        GLManager.stageClearSaveDataTableList[stageId][KEY_STAGECLEARSAVEDATA_FIRSTPERFECT] = "FALSE";
        SaveStageClearData();
    }

    ///>SCD +파라미터 스테이지id의 FirstClear를 FALSE로 변경
    public static void SetStageClearFirstClear(int stageId)
    {
        // Only ever writes "FALSE"; nothing in this class sets FirstClear back to "TRUE".
        GLManager.stageClearSaveDataTableList[stageId][KEY_STAGECLEARSAVEDATA_FIRSTCLEAR] = "FALSE";
        SaveStageClearData();
    }

    ///>SCD CUR STAGE SCD의 해당 스테이지 데이터 FirstClear를 FALSE로 변경
    public static void SetStageClearFirstClear()
    {
        SetStageClearFirstClear(GetCurStage());
    }

    ///>SCD CUR STAGE SCD의 해당 스테이지 데이터 Open을 TRUE 변경
    public static void SetStageClearOpen()
    {
        SetStageClearOpen(GetCurStage());
    }

    ///>SCD +파라미터 스테이지id의 Open을 TRUE만 변경
    public static void SetStageClearOpen(int stageId)
    {
        // Open is only ever set to "TRUE" here; nothing in this class closes a stage.
        GLManager.stageClearSaveDataTableList[stageId][KEY_STAGECLEARSAVEDATA_OPEN] = "TRUE";
        SaveStageClearData();
    }

    ///>COST 선택한 의상의 id를 넣으면서 데이터 세이브
    public static void SetSelectedCostumeId(int _id)
    {
        // Saving rewrites the whole SaveData file, not just this row.
        GLManager.saveDataTableList[(int)E.SAVEDATATYPE.SELECTEDCOSTUMEID][KEY_SAVEDATA_SAVEVALUE] = _id;
        DataIOUtil.SaveData();
    }
    #endregion

    #region EXTRA SAVE PATH
    private static void SaveStageModeData()   // StageModeSaveData2에 현재 스테이지 정보 저장
    {
        System.String _saveData;
        // The CSV text comes back through the out parameter and is written as UTF-8 under the
        // given file name.
        GLManager.ParseTableListToCSV(GLManager.stageModeSaveDataTableList, out _saveData, GLManager.stageModeSaveKeyList); //**I_STR, O_STR, I_LIST
        GLManager.SaveFileToStorage("StageModeSaveData2", System.Text.Encoding.UTF8.GetBytes(_saveData), GLManager._prefix, GLManager._extension);
    }

    private static void SaveData() // SaveData에 데이터 저장
    {
        System.String _saveData;
        GLManager.ParseTableListToCSV(GLManager.saveDataTableList, out _saveData, GLManager.saveKeyList); //**I_STR, O_STR, I_LIST
        GLManager.SaveFileToStorage("SaveData", System.Text.Encoding.UTF8.GetBytes(_saveData), GLManager._prefix, GLManager._extension);
    }

    private static void SaveStageClearData()   // StageClearSaveData2에 스테이지 클리어데이터 저장
    {
        System.String _saveData;
        GLManager.ParseTableListToCSV(GLManager.stageClearSaveDataTableList, out _saveData, GLManager.stageClearSaveKeyList); //**I_STR, O_STR, I_LIST
        GLManager.SaveFileToStorage("StageClearSaveData2", System.Text.Encoding.UTF8.GetBytes(_saveData), GLManager._prefix, GLManager._extension);
    }
    #endregion

    ///>CUR STAGE StageModeSaveData를 읽어 현재 스테이지 반환
    public static int GetCurStage()
    {
        // The E.STAGEMODE_SAVE_DATA_TYPE value is used as the row index, so the row order of
        // StageModeSaveData2 must match that enum.
        return System.Int32.Parse(GLManager.stageModeSaveDataTableList[(int)E.STAGEMODE_SAVE_DATA_TYPE.CURSTAGE][KEY_STAGEMODESAVEDATA_SAVEVALUE].ToString());
    }

    ///>COST StageModeSaveData를 읽어 현재 가지고있는 볼 반환
    public static int GetBall()
    {
        return System.Int32.Parse(GLManager.stageModeSaveDataTableList[(int)E.STAGEMODE_SAVE_DATA_TYPE.BALL][KEY_STAGEMODESAVEDATA_SAVEVALUE].ToString());
    }

    ///>CUR AREA StageModeSaveData를 읽어 현재열린 Area 반환
    public static int GetOpenArea()
    {
        return System.Int32.Parse(GLManager.stageModeSaveDataTableList[(int)E.STAGEMODE_SAVE_DATA_TYPE.OPEN_AREA][KEY_STAGEMODESAVEDATA_SAVEVALUE].ToString());
    }


    ///>COST StageModeSaveData를 읽어 현재 획득메달수 반환
    public static int GetMedal()
    {
        return System.Int32.Parse(GLManager.stageModeSaveDataTableList[(int)E.STAGEMODE_SAVE_DATA_TYPE.MEDAL][KEY_STAGEMODESAVEDATA_SAVEVALUE].ToString());
    }

    ///>COST 인자로 타입을받아 StageModeSaveData에 object를 넣어 SaveStageModeData시 세이브를 해줌
    public static void SetStageModeData(E.STAGEMODE_SAVE_DATA_TYPE _dType, object _obj)
    {
        // Each call saves the whole file, so updating several rows costs one write per row.
        GLManager.stageModeSaveDataTableList[(int)_dType][KEY_STAGEMODESAVEDATA_SAVEVALUE] = _obj;
        SaveStageModeData();
    }
    #endregion
}
