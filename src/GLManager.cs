/*
 * Loads the game's tab-separated data sheets into static DataMapperList fields, one per sheet
 * constant, preferring a copy stored beside the app's persistent data folder and falling back to a
 * Resources TextAsset, which is then written to storage. LoadAllData runs VersionCheckAndDelete
 * first so outdated static sheets are purged and recopied from Resources before anything is read.
 * Storage reads decrypt any bytes that carry the GLSecurity header, and writes encrypt or decrypt
 * according to isEncryptWhenSave. StageModeClearDataVersionCheck rebuilds the stage-clear save
 * sheet from Resources when its shape changes, carrying old values over by row position. SaveData
 * and its variants copy values from other managers into saveDataTableList and serialise it back to
 * storage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

/// <summary>
/// Holds only static members; the private constructor keeps it from being instantiated.
/// </summary>
public class GLManager{
	
	/// <summary>
	/// Compared with the "DATA_VERSION" PlayerPrefs value in VersionCheckAndDelete; raising it
	/// makes the next load purge the cached static sheets once.
	/// </summary>
	private const int _dataVersion = 52;
	
	/// <summary>
	/// When true, SaveFileToStorage writes encrypted bytes; when false it writes plain text,
	/// decrypting input that is already encrypted. Loading accepts both forms, so switching this
	/// leaves existing files readable.
	/// </summary>
	public static bool isEncryptWhenSave = false;
	
	
    /// <summary>
    /// Folder under Resources holding the bundled sheets; Resources.Load takes the path without a
    /// file extension.
    /// </summary>
    private const string PATH_RESOURCE = "DataStorage/";
	/// <summary>
	/// Prefix and extension wrap a sheet name into its storage file name, e.g. "StageData" becomes
	/// "MAStageData.mag". StageModeClearDataVersionCheck and CreateTSV write the literal "MA", so
	/// their file names match the loaders' only while this stays "MA".
	/// </summary>
	public static string _prefix = "MA";
	public static string _extension = ".mag";

    #region SAVEDATA
    /// <summary>
    /// Each SHEETNAME is both the Resources asset name and the storage name stem; each FIRSTKEY is
    /// the text a line must start with for ParseCSVToTableList to treat it as the header row.
    /// </summary>
    private const string SHEETNAME_SAVEDATA = "SaveData";
    private const string FIRSTKEY_SAVEDATA = "saveID";
    #endregion SAVEDATA

    #region STAGEDATA
    private const string SHEETNAME_STAGEDATA = "StageData";
    private const string FIRSTKEY_STAGEDATA = "stage_group_id";
    #endregion STAGEDATA

    #region EXPERTSTAGEDATA
    private const string SHEETNAME_EXPERTSTAGEDATA = "ExpertStageData";
    private const string FIRSTKEY_EXPERTSTAGEDATA = "stage_group_id";
    #endregion EXPERTSTAGEDATA

    #region JUMPSTAGEDATA
    private const string SHEETNAME_JUMPSTAGEDATA = "JumpStageData";
    private const string FIRSTKEY_JUMPSTAGEDATA = "stage_group_id";
    #endregion JUMPSTAGEDATA

    #region FIELDDATA
    private const string SHEETNAME_FIELDDATA = "FieldData";
    private const string FIRSTKEY_FIELDDATA = "field_id";
    #endregion FIELDDATA
    
    #region COOLTIMEDATA
    private const string SHEETNAME_COOLTIMEDATA = "CooltimeData";
    private const string FIRSTKEY_COOLTIMEDATA = "FreeCoinCooltime_id";
    #endregion COOLTIMEDATA

    #region COSTUMEDATA
    private const string SHEETNAME_COSTUMEDATA = "CostumeData_AOS";
    private const string FIRSTKEY_COSTUMEDATA = "Cos_Id";
    #endregion COSTUMEDATA

    #region COSTUMEUNLOCKCONDITIONDATA
    private const string SHEETNAME_COSTUMEUNLOCKCONDITIONDATA = "CostumeUnlockConditionData";
    private const string FIRSTKEY_COSTUMEUNLOCKCONDITIONDATA = "Cos_Unlock_Id";
    #endregion COSTUMEUNLOCKCONDITIONDATA
    
    
    #region STAGEMODESAVEDATA
    private const string SHEETNAME_STAGEMODESAVEDATA = "StageModeSaveData2";
    private const string FIRSTKEY_STAGEMODESAVEDATA = "Id";
    #endregion STAGEMODESAVEDATA
 

    #region STAGECLEARSAVEDATA
    private const string SHEETNAME_STAGECLEARSAVEDATA = "StageClearSaveData2";
    private const string FIRSTKEY_STAGECLEARSAVEDATA = "Id";
    #endregion STAGECLEARSAVEDATA


    #region AREADATA
    private const string SHEETNAME_AREADATA = "AreaData";
    private const string FIRSTKEY_AREADATA = "area_id";
    #endregion AREADATA
    
    
    #region STAGEMODEDATA
    private const string SHEETNAME_STAGEMODEDATA = "StageModeData";
    private const string FIRSTKEY_STAGEMODEDATA = "stage_id";
    #endregion STAGEMODEDATA
    
    
    #region STAGEMODEADCOOLTIMEDATA
    private const string SHEETNAME_STAGEMODEADCOOLTIMEDATA = "StageModeAdCooltimeData";
    private const string FIRSTKEY_STAGEMODEADCOOLTIMEDATA = "stage_ad_id";
    #endregion STAGEMODEADCOOLTIMEDATA


    #region LOCALTEXTDATA
    private const string SHEETNAME_LOCALTEXTDATA = "LocalTextData";
    private const string FIRSTKEY_LOCALTEXTDATA = "id";
    #endregion LOCALTEXTDATA


    #region LOCALCOSTUMETEXTDATA
    private const string SHEETNAME_LOCALCOSTUMETEXTDATA = "LocalCostumeTextData";
    private const string FIRSTKEY_LOCALCOSTUMETEXTDATA = "Cos_Id";
    #endregion LOCALCOSTUMETEXTDATA
	
	
	/// <summary>
	/// Column order used when writing the save sheet; null until InitializeSaveKeyList runs.
	/// </summary>
	public static List<string> saveKeyList; // string saveID;	string saveName;	string saveValue
	
    private GLManager(){}
    
    /// <summary>
    /// Holds the most recently serialised save sheet; cleared before each serialisation.
    /// </summary>
    private static string saveCsvText = string.Empty;

    /// <summary>
    /// These initial mapper instances are replaced on load: LoadData passes each field as an out
    /// argument, and ParseCSVToTableList assigns a new DataMapperList.
    /// </summary>
    public static DataMapperList saveDataTableList = new SaveDataMapper();
    public static DataMapperList stageDataTableList = new StageDataMapper();
    public static DataMapperList expertStageDataTableList = new ExpertStageDataMapper();
	public static DataMapperList jumpStageDataTableList = new JumpStageDataMapper();    
	public static DataMapperList fieldDataTableList = new FieldDataMapper();
    public static DataMapperList cooltimeDataTableList = new CooltimeDataMapper();
    public static DataMapperList costumeDataTableList = new CostumeData_AOSMapper();
    public static DataMapperList costumeUnlockConditionDataTableList = new CostumeUnlockConditionDataMapper();
    public static DataMapperList localTextDataTableList = new LocalTextDataMapper();
    public static DataMapperList localCostumeTextDataTableList = new LocalCostumeTextDataMapper();
	public static DataMapperList stageModeSaveDataTableList = new StageModeSaveData2Mapper();
	public static DataMapperList stageClearSaveDataTableList = new StageClearSaveData2Mapper();
    public static DataMapperList areaDataTableList = new AreaDataMapper();
    public static DataMapperList stageModeDataTableList = new StageModeDataMapper();
    public static DataMapperList stageModeAdCooltimeDataTableList = new StageModeAdCooltimeDataMapper();
	
    /// <summary>
    /// Column orders for the stage-mode and stage-clear save sheets, filled by
    /// InitializeSaveKeyList.
    /// </summary>
    public static List<string> stageModeSaveKeyList;
    public static List<string> stageClearSaveKeyList;


    /// <summary>
    /// E.g. "SaveData" becomes "MASaveData.mag"; pass the result to GetPath for the full location.
    /// </summary>
    public static string GetRealFilename(string filename) {
        return string.Format("{0}{1}{2}", _prefix, filename, _extension);
	}
	

    /// <summary>
    /// One parsed sheet: rows keyed by zero-based position with the header excluded, each a
    /// Hashtable from column name to cell text, plus the header's column order. Copying the struct
    /// copies only references, so copies share the same rows.
    /// </summary>
    private struct DataSheet {
        public SortedDictionary<int, Hashtable> _data;
        public List<string> _keyList;
        public DataSheet(string _text) {
            ParseStringToDictionary(_text, out _data, out _keyList);
        }
    }


    /// <summary>
    /// Acts only when the stored stage-clear file exists. It compares the header column count and
    /// the line count of the stored copy and the Resources copy; if either differs (e.g. 5 stored
    /// columns against 6 bundled), it rebuilds the file from Resources and keeps old values row by
    /// row.
    /// </summary>
    public static void StageModeClearDataVersionCheck() {
        // File name without extension; GetTSVPath adds it, giving the same path CheckTSVExist
        // builds from the bare sheet name.
        string _filename = string.Format("{0}{1}", "MA", SHEETNAME_STAGECLEARSAVEDATA);
        if(CheckTSVExist(SHEETNAME_STAGECLEARSAVEDATA)) {
            int _tsvKeyCount = GetKeyCountFromTSV(_filename);
            int _tsvDataCount = GetDataCountFromTSV(_filename);
            int _resKeyCount = GetKeyCountFromResources(SHEETNAME_STAGECLEARSAVEDATA);
            int _resDataCount = GetDataCountFromResources(SHEETNAME_STAGECLEARSAVEDATA);
            

            if(_tsvKeyCount != _resKeyCount || _tsvDataCount != _resDataCount) {
                // 먼저 기존 데이터 존재 상태로 데이터를 파싱해 놓은 뒤
                byte[] _tsvBytes = GetBytesDataFromTSV(_filename);
                string _tsvString = BytesToString(_tsvBytes);
                DataSheet _tsvSheet = new DataSheet(_tsvString);

                // 파일 삭제한 뒤 리소스로부터 강제생성해서
                DeleteTSV(_filename);
                // Writes the bundled bytes unchanged, so the reread below sees the new column
                // layout and row count.
                CreateTSV(SHEETNAME_STAGECLEARSAVEDATA);
                
                // 새로 생성된 파일의 내용을 읽어들인 후
                byte[] _resBytes = GetBytesDataFromTSV(_filename);
                string _resString = BytesToString(_resBytes);
                DataSheet _resSheet = new DataSheet(_resString);

                // 새로 생성된 파일의 기본 형태위에 기존의 데이터를 덮어씌운 형태로 머지한다.
                _resSheet = MergeData(_tsvSheet, _resSheet);

                // 머지 된 내용을 스트링으로 변환
                string _mergedString = ParseDataSheetToString(_resSheet);

                // 유니코드를 다시 바이트스트림으로 변환시킨 후
                byte[] _mergedBytes = StringToBytes(_mergedString);

                // 결과물을 파일로 다시 저장한다.
                SaveTSV(_filename, _mergedBytes);
                
                // The merged text is written as plain UTF-8 through SaveTSV, not through
                // SaveFileToStorage.
                Debug.Log(" TSV File Change : (RW_) " + _filename);
            }
            else {                
                Debug.Log("*** StageModeClearData Check Complete ***");
            } 
        }
    }

    

    /// <summary>
    /// Inverse of ParseStringToDictionary: header cells joined by tabs, a newline, then rows joined
    /// by newlines with no trailing one. E.g. keys [Id, Clear] with one row {Id=1, Clear=0} give
    /// "Id\tClear\n1\t0".
    /// </summary>
    private static string ParseDataSheetToString(DataSheet _dataSheet) {
        StringBuilder _builder = new StringBuilder();

        for(int i = 0; i < _dataSheet._keyList.Count; i++) {
            if(i == 0) _builder.Append(_dataSheet._keyList[i]);
            else {
                _builder.Append("\t");
                _builder.Append(_dataSheet._keyList[i]);
            }
        }

		// The header line always ends with a newline, so a sheet with no rows serialises as the
		// header plus "\n".
		_builder.Append("\n");


        // Rows are fetched by index 0..Count-1, which relies on the contiguous zero-based keys
        // ParseStringToDictionary assigns.
        for(int i = 0; i < _dataSheet._data.Count; i++) {
            if(i != 0)_builder.Append("\n");

            for(int j = 0; j < _dataSheet._keyList.Count; j++) {
                if(j == 0) _builder.Append(_dataSheet._data[i][_dataSheet._keyList[j]]);
                else {
                    _builder.Append("\t");
                    _builder.Append(_dataSheet._data[i][_dataSheet._keyList[j]]);
                }
            }            
        }

        return _builder.ToString();
    }


    /// <summary>
    /// For every row index present in both sheets, copies each old column onto the new row. The
    /// struct copy shares the new sheet's rows, so _newDataSheet is changed in place. E.g. 3 old
    /// rows and 5 new rows: rows 0-2 take old values and rows 3-4 keep bundled defaults. New-only
    /// columns keep defaults; old-only columns are added to the Hashtable, but
    /// ParseDataSheetToString writes only the new header's columns, so they are dropped.
    /// </summary>
    private static DataSheet MergeData(DataSheet _oldDataSheet, DataSheet _newDataSheet) {
        DataSheet _resultDataSheet = _newDataSheet;

        for(int i = 0; i < _oldDataSheet._data.Count && i < _resultDataSheet._data.Count; i++) {
            for(int j = 0; j < _oldDataSheet._keyList.Count; j++) {
                _resultDataSheet._data[i][_oldDataSheet._keyList[j]] = _oldDataSheet._data[i][_oldDataSheet._keyList[j]];
            }
        }


        return _resultDataSheet;
    }


    /// <summary>
    /// Counts tab-separated header cells before the first newline, e.g. "Id\tClear\tPerfect\n..."
    /// gives 3; the text must contain a newline.
    /// </summary>
    private static int GetKeyCountFromResources(string _fileName) {
        byte[] _bytes = GetBytesDataFromResources(_fileName);

        string _string = BytesToString(_bytes);

        int _firstIndex = _string.IndexOf('\n');

        _string = _string.Substring(0, _firstIndex);

        return _string.Split('\t').Length;
    }
    
    
    /// <summary>
    /// Counts pieces split on '\n', including the header and an empty piece after a trailing
    /// newline, e.g. "h\nr1\nr2\n" gives 4. It is compared only with GetDataCountFromResources,
    /// which counts the same way.
    /// </summary>
    private static int GetDataCountFromTSV(string _fileName) {
        byte[] _bytes = GetBytesDataFromTSV(_fileName);      
        string _string = BytesToString(_bytes);
        return _string.Split('\n').Length;
    }


    /// <summary>
    /// Returns the raw file bytes without the GLSecurity decryption LoadFileFromStorage applies, or
    /// null when the file is missing.
    /// </summary>
    private static byte[] GetBytesDataFromTSV(string _fileName) {      
        string _file = GetTSVPath(_fileName);

        if(File.Exists(_file)) return File.ReadAllBytes(_file);
        else {
            Debug.Log("GetBytesDataFromTSV : File Not Exist");
            return null;
        }
    }

    /// <summary>
    /// Same counting as GetDataCountFromTSV, applied to the bundled asset.
    /// </summary>
    private static int GetDataCountFromResources(string _fileName) {
        byte[] _bytes = GetBytesDataFromResources(_fileName);

        string _string = BytesToString(_bytes);

        return _string.Split('\n').Length;
    }

    /// <summary>
    /// Returns the bundled asset's raw bytes, or null when the asset is missing or empty; nothing
    /// is decrypted here.
    /// </summary>
    private static byte[] GetBytesDataFromResources(string _fileName) {
        string _file = string.Format("{0}{1}", PATH_RESOURCE, _fileName);
        TextAsset _res = Resources.Load(_file) as TextAsset;

        if(_res == null) {
            Debug.Log("GetBytesDataFromResources : File Not Exist");
            return null;
        }
        if(_res.bytes == null || _res.bytes.Length <= 0) {
            Debug.Log("GetBytesDataFromResources : File Empty");
            return null;
        }

        return _res.bytes;
    }

    
    /// <summary>
    /// Same header count as GetKeyCountFromResources, read from the stored file.
    /// </summary>
    private static int GetKeyCountFromTSV(string _fileName) {      
        byte[] _bytes = GetBytesDataFromTSV(_fileName);

        string _string = BytesToString(_bytes);

        int _firstIndex = _string.IndexOf('\n');

        _string = _string.Substring(0, _firstIndex);

        return _string.Split('\t').Length;
    }

    /// <summary>
    /// Takes the bare sheet name and adds prefix and extension itself, unlike the other TSV
    /// helpers, which expect the "MA"-prefixed name.
    /// </summary>
    private static bool CheckTSVExist(string _fileName) {
        string _file = GetPath(GetRealFilename(_fileName));
        if(File.Exists(_file)) return true;
        return false;
    }

    /// <summary>
    /// A failed delete is only logged, so the caller carries on.
    /// </summary>
    private static void DeleteTSV(string _fileName) {
        string _file = GetTSVPath(_fileName);

        try {
            File.Delete(_file);
        }
        catch {
            Debug.Log("DeleteTSV : File Delete Error");
        }
    }
    
    /// <summary>
    /// Copies the bundled bytes unchanged to the storage name "MA" + sheet name.
    /// </summary>
    private static void CreateTSV(string _fileName) {
        SaveTSV("MA" + _fileName, GetBytesDataFromResources(_fileName));
    }

    /// <summary>
    /// Write errors are logged and swallowed; the caller gets no result.
    /// </summary>
    private static void SaveTSV(string _fileName, byte[] _bytes) {
        string _file = GetTSVPath(_fileName);

        try {
            File.WriteAllBytes(_file, _bytes);
        }
        catch {
            Debug.Log("SaveTSV : File Write Error");
        }
    }

    /// <summary>
    /// Encoding.GetString throws on null, so a missing file or asset (null bytes) stops the caller
    /// here.
    /// </summary>
    private static string BytesToString(byte[] _bytes) {
        return Encoding.UTF8.GetString(_bytes);
    }

    private static byte[] StringToBytes(string _string) {
        return Encoding.UTF8.GetBytes(_string);
    }

    /// <summary>
    /// Appends the extension and places the file in the parent of persistentDataPath, the same
    /// folder GetPath uses.
    /// </summary>
    private static string GetTSVPath(string _fileName) {       
        _fileName = string.Format("{0}{1}", _fileName, _extension);
        string _path = Application.persistentDataPath;
        _path = _path.Substring(0, _path.LastIndexOf('/'));

        Debug.Log("android path = " + _path);

        return System.IO.Path.Combine(_path, _fileName);
    }

    /// <summary>
    /// The first line becomes the header. Each later line becomes a Hashtable with exactly one
    /// entry per header column: missing trailing cells become empty strings and extra cells are
    /// ignored. The row key is the line index minus one. Carriage returns are not stripped, so they
    /// stay in the last cell.
    /// </summary>
    private static void ParseStringToDictionary(string _data, out SortedDictionary <int, Hashtable> _sDictionary, out List<string> _keyList) {
        
        _sDictionary = new SortedDictionary<int, Hashtable>();
        _keyList = new List<string>();
        
        // CSV 파일을 줄단위로 끊어놓음
        string[] _rows = _data.TrimEnd('\n').Split('\n');        
        
        for(int i = 0; i < _rows.Length; i++) {
            if(i == 0) {
                // keyName
                string[] _splitKeys = _rows[i].Split('\t');

                for(int j = 0; j < _splitKeys.Length; j++) {                   
                    // Duplicate header names make the Hashtable.Add below throw ArgumentException.
                    _keyList.Add(_splitKeys[j]);                    
                }
            }
            else {
                Hashtable _t = new Hashtable();

                // 내용 줄
                string[] _splitElements = _rows[i].Split('\t');

                for(int j = 0; j < _keyList.Count; j++) {
                    _t.Add(_keyList[j], j < _splitElements.Length ? _splitElements[j] : string.Empty);                    
                }

                _sDictionary.Add(i - 1, _t);
            }
        }
    }

    /// <summary>
    /// Purges only when the stage data file exists and the stored version is below _dataVersion.
    /// Save sheets are not touched, so progress survives, and LoadData recopies each deleted sheet
    /// from Resources. On a fresh install nothing is stored yet; on a later run the version check
    /// then deletes the just-copied files once, and they are simply recopied.
    /// </summary>
    public static void VersionCheckAndDelete() {
        string _stageDataPath = GetPath(GetRealFilename(SHEETNAME_STAGEDATA));
        string _expertStageDataPath = GetPath(GetRealFilename(SHEETNAME_EXPERTSTAGEDATA));
        string _jumpStageDataPath = GetPath(GetRealFilename(SHEETNAME_JUMPSTAGEDATA));
        string _fieldDataPath = GetPath(GetRealFilename(SHEETNAME_FIELDDATA));
        string _costumeDataPath = GetPath(GetRealFilename(SHEETNAME_COSTUMEDATA));
        string _costumeUnlockConditionDataPath = GetPath(GetRealFilename(SHEETNAME_COSTUMEUNLOCKCONDITIONDATA));
        string _areaDataPath = GetPath(GetRealFilename(SHEETNAME_AREADATA));
        string _stageModeDataPath = GetPath(GetRealFilename(SHEETNAME_STAGEMODEDATA));
        string _stageModeAdCooltimeDataPath = GetPath(GetRealFilename(SHEETNAME_STAGEMODEADCOOLTIMEDATA));
        string _cooltimeDataPath = GetPath(GetRealFilename(SHEETNAME_COOLTIMEDATA));

        string _localTextDataPath = GetPath(GetRealFilename(SHEETNAME_LOCALTEXTDATA));
        string _localCostumeTextDataPath = GetPath(GetRealFilename(SHEETNAME_LOCALCOSTUMETEXTDATA));

        if(File.Exists(_stageDataPath)
            && PlayerPrefs.GetInt("DATA_VERSION", 0) < _dataVersion)
        {
            // The version is recorded before deleting. File.Delete ignores missing files, but if
            // one call throws, the rest are not retried on later runs.
            PlayerPrefs.SetInt("DATA_VERSION", _dataVersion);

            File.Delete(_stageDataPath);
            File.Delete(_expertStageDataPath);
            File.Delete(_jumpStageDataPath);
            File.Delete(_cooltimeDataPath);
            File.Delete(_costumeDataPath);
            File.Delete(_fieldDataPath);
            File.Delete(_costumeUnlockConditionDataPath);
            File.Delete(_localTextDataPath);
            File.Delete(_localCostumeTextDataPath);
            File.Delete(_areaDataPath);
            File.Delete(_stageModeDataPath);
            File.Delete(_stageModeAdCooltimeDataPath);
        }
    }


	/// <summary>
	/// The purge must come first so LoadData finds the deleted sheets missing and recopies them.
	/// saveKeyList is not set here; SaveData relies on InitializeSaveKeyList having run.
	/// </summary>
	public static void LoadAllData() {
        VersionCheckAndDelete();
		LoadSaveData();
        LoadStageData();
        LoadExpertStageData();        
        LoadJumpStageData();
		LoadFieldData();
        LoadCooltimeData();
        LoadCostumeData();
        LoadCostumeUnlockConditionData();
        LoadLocalTextData();
        LoadCostumeLocalTextData();
		LoadStageModeSaveData();
		LoadStageClearSaveData();
        LoadAreaData();
        LoadStageModeData();
        LoadStageModeAdCooltimeData();
	}
	
	public static void InitializeSaveKeyList ()
	{
        // Each list's first entry matches its sheet's FIRSTKEY, which the loader uses to locate
        // the header.
        saveKeyList = new List<string>() { FIRSTKEY_SAVEDATA, "saveName", "saveValue" };
		
		stageModeSaveKeyList = new List<string>(){"Id", "SaveName", "SaveValue" };
		
		stageClearSaveKeyList = new List<string>(){"Id", "Clear", "Perfect", "Open", "FirstPerfect", "FirstClear" };
	}

    #region LOAD

    /// <summary>
    /// Each loader pairs a sheet name with its target field and header key.
    /// </summary>
    private static void LoadSaveData() {
        LoadData(SHEETNAME_SAVEDATA, out saveDataTableList, FIRSTKEY_SAVEDATA);
    }
    private static void LoadStageData() {
        LoadData(SHEETNAME_STAGEDATA, out stageDataTableList, FIRSTKEY_STAGEDATA);
    }
    private static void LoadExpertStageData() {
        LoadData(SHEETNAME_EXPERTSTAGEDATA, out expertStageDataTableList, FIRSTKEY_EXPERTSTAGEDATA);
    }
    private static void LoadJumpStageData() {
        LoadData(SHEETNAME_JUMPSTAGEDATA, out jumpStageDataTableList, FIRSTKEY_JUMPSTAGEDATA);
    }
    private static void LoadFieldData() {
        LoadData(SHEETNAME_FIELDDATA, out fieldDataTableList, FIRSTKEY_FIELDDATA);
    }
    private static void LoadCooltimeData() {
        LoadData(SHEETNAME_COOLTIMEDATA, out cooltimeDataTableList, FIRSTKEY_COOLTIMEDATA);
    }
    private static void LoadCostumeData() {
        LoadData(SHEETNAME_COSTUMEDATA, out costumeDataTableList, FIRSTKEY_COSTUMEDATA);
    }
    private static void LoadCostumeUnlockConditionData() {
        LoadData(SHEETNAME_COSTUMEUNLOCKCONDITIONDATA, out costumeUnlockConditionDataTableList, FIRSTKEY_COSTUMEUNLOCKCONDITIONDATA);
    }
    private static void LoadLocalTextData() {
        LoadData(SHEETNAME_LOCALTEXTDATA, out localTextDataTableList, FIRSTKEY_LOCALTEXTDATA);
    }
    private static void LoadCostumeLocalTextData() {
        LoadData(SHEETNAME_LOCALCOSTUMETEXTDATA, out localCostumeTextDataTableList, FIRSTKEY_LOCALCOSTUMETEXTDATA);
    }
	private static void LoadStageModeSaveData() {
        LoadData(SHEETNAME_STAGEMODESAVEDATA, out stageModeSaveDataTableList, FIRSTKEY_STAGEMODESAVEDATA);
    }

	private static void LoadStageClearSaveData() {
        LoadData(SHEETNAME_STAGECLEARSAVEDATA, out stageClearSaveDataTableList, FIRSTKEY_STAGECLEARSAVEDATA);
    }

    private static void LoadAreaData() {
        LoadData(SHEETNAME_AREADATA, out areaDataTableList, FIRSTKEY_AREADATA);
    }

    private static void LoadStageModeData() {
        LoadData(SHEETNAME_STAGEMODEDATA, out stageModeDataTableList, FIRSTKEY_STAGEMODEDATA);
    }

    private static void LoadStageModeAdCooltimeData() {
        LoadData(SHEETNAME_STAGEMODEADCOOLTIMEDATA, out stageModeAdCooltimeDataTableList, FIRSTKEY_STAGEMODEADCOOLTIMEDATA);
    }

    /// <summary>
    /// Reads the stored copy first; only if it is null or empty does it read Resources and store
    /// that text. Once stored, the copy wins on every later load, so changes to the bundled asset
    /// reach players only after the file is deleted, as VersionCheckAndDelete does. The stored copy
    /// goes through SaveCSVToStorage, so it follows isEncryptWhenSave.
    /// </summary>
    private static void LoadData(string fileName, out DataMapperList csvTableList, string firstKey) {
        string _fileText = string.Empty;
        
        csvTableList = null;
        _fileText = LoadCSVFromStorage(fileName);
        
        if(string.IsNullOrEmpty(_fileText)) {
            _fileText = LoadFileFromResources(fileName);

            if(string.IsNullOrEmpty(_fileText))
                Debug.Log("GLManager.LoadForBase : Can't Read Init Data( " + fileName +" )");

            // 로드된 파일을 로컬저장소에 저장
            SaveCSVToStorage(fileName, _fileText);

        }
        
        Debug.Log("tableList =" + _fileText);
        
        // The result is only logged; csvTableList is a new list even when parsing fails, possibly
        // empty.
        bool result = ParseCSVToTableList(_fileText, out csvTableList, firstKey);

        Debug.Log("isSuccess = " + result);
	}
    
    
    /// <summary>
    /// Returns the decrypted UTF-8 text of "MA&lt;name&gt;.mag", or null when the file is missing
    /// or empty.
    /// </summary>
    public static string LoadCSVFromStorage(string fileName) {
        byte[] csvBytes = null;
        return LoadFileFromStorage(fileName, out csvBytes, _prefix, _extension);
    }
    /// <summary>
    /// Encryption is detected by the GLSecurity header, so plain and encrypted files load the same
    /// way.
    /// </summary>
    private static string LoadFileFromStorage(string fileName, out byte[] fileBytes, string prefix, string extension) {
        fileBytes = LoadToBytes(prefix + fileName + extension);
        
	    if(fileBytes != null && fileBytes.Length > 0) {		    
            if(BrivaRix.GLSecurity.IsEncryptedByLCAES(fileBytes)) {
                fileBytes = BrivaRix.GLSecurity.DecryptBytesByLCAES(fileBytes);
            }

	        return Encoding.UTF8.GetString(fileBytes);
	    }
	    else
	        return null;
    }
    
    
    /// <summary>
    /// Expects the full file name including prefix and extension; returns null when the file is
    /// missing.
    /// </summary>
    public static byte[] LoadToBytes(string filename) {
	    string path = GetPath(filename);
	    
	    if(File.Exists(path)) {
	        return File.ReadAllBytes(path);
	    } else
	        return null;
    }


    public static bool SaveCSVToStorage(string fileName, string csvString) {
        return SaveFileToStorage(fileName, Encoding.UTF8.GetBytes(csvString), _prefix, _extension);
    }
    /// <summary>
    /// Covers four cases without double-encrypting: encrypt mode writes encrypted input as is and
    /// encrypts plain input; plain mode decrypts encrypted input and writes plain input as is. E.g.
    /// with isEncryptWhenSave true, 20 plain bytes are stored as 36 bytes.
    /// </summary>
    public static bool SaveFileToStorage(string storagePath, byte[] csvBytes, string prefix, string extension) {
        if(isEncryptWhenSave) {
            if(BrivaRix.GLSecurity.IsEncryptedByLCAES(csvBytes)) {
                return SaveFromBytes(csvBytes, prefix + storagePath + extension);                    
            }
            else {
                return SaveFromBytes(BrivaRix.GLSecurity.EncryptBytesByLCAES(csvBytes), prefix + storagePath + extension);                   
            }
        }
        else {
            if(BrivaRix.GLSecurity.IsEncryptedByLCAES(csvBytes)) {
                return SaveFromBytes(BrivaRix.GLSecurity.DecryptBytesByLCAES(csvBytes), prefix + storagePath + extension);
            }
            else {
                return SaveFromBytes(csvBytes, prefix + storagePath + extension);
            }
        }
    }


    /// <summary>
    /// Any exception is logged and turned into false, so callers must check the result to notice a
    /// failed write.
    /// </summary>
    public static bool SaveFromBytes(byte[] bytes, string filename) {
	    string path = GetPath(filename);

        Debug.Log("GLManager.SaveFromByte : " + path);

        try {
            File.WriteAllBytes(path, bytes);
	    } catch (System.Exception e) {
            Debug.LogError(e);
	        return false;
	    }
	    return true;
    }

    
    /// <summary>
    /// Drops the last segment of persistentDataPath, e.g. "/x/y/files" becomes "/x/y", and joins
    /// the file name to it. It logs on every call.
    /// </summary>
    public static string GetPath(string filename){
        string _path = Application.persistentDataPath;

        _path = _path.Substring(0, _path.LastIndexOf('/'));

        Debug.Log("android path = " + _path);

        return System.IO.Path.Combine(_path, filename);
	}

    public static string LoadFileFromResources(string fileName) {
        byte[] csvBytes = null;
        return LoadFileFromResources(fileName, out csvBytes);
    }
    /// <summary>
    /// Returns null when the asset is missing or empty, otherwise its UTF-8 text after decrypting
    /// if the header is present.
    /// </summary>
    private static string LoadFileFromResources(string fileName, out byte[] csvBytes) {
        csvBytes = null;

        TextAsset _res = Resources.Load(PATH_RESOURCE + fileName) as TextAsset;
        if(_res == null) {
            return null;
        }
        if(_res.bytes == null || _res.bytes.Length <= 0) {
            return null;
        }
        
        csvBytes = _res.bytes;
        
        if(BrivaRix.GLSecurity.IsEncryptedByLCAES(csvBytes))
            csvBytes = BrivaRix.GLSecurity.DecryptBytesByLCAES(csvBytes);

	    return Encoding.UTF8.GetString(csvBytes);
    }

    /// <summary>
    /// The pattern "(.+)" matches each non-empty line, because '.' does not match '\n', so blank
    /// lines are skipped. Lines before the first one starting with firstColumnKey are skipped; that
    /// line becomes the header and later lines become tuples keyed by header names. E.g.
    /// "note\nId\tName\n1\tA" with key "Id" yields one tuple {Id:"1", Name:"A"}. It returns true
    /// whenever any non-empty line exists, even if no header was found.
    /// </summary>
    public static bool ParseCSVToTableList(string csvText, out DataMapperList csvTableList, string firstColumnKey) {
        bool blnResult = true, blnIsReadData = false;
        string strFieldPattern = "(.+)";
        csvTableList = new DataMapperList();

        List<string> _keyList = new List<string>();
        
        // True exactly when no key is given, in which case the first non-empty line is the header.
        blnIsReadData = string.IsNullOrEmpty(firstColumnKey) == blnResult;

        MatchCollection mcFields = Regex.Matches(csvText, strFieldPattern);
        int nLineCount = 0;
        if(mcFields != null && mcFields.Count >= 1) {
            for(int i = 0; i < mcFields.Count; i++) {
                if(blnIsReadData == false) {
                    // The key is used as a regex prefix, so "Id" also matches a line starting with
                    // "Identifier".
                    Match match = Regex.Match(mcFields[i].Value, "^" + firstColumnKey);
                    if(match.Success) {
                        blnIsReadData = true;
                    }
                    else {
                        continue;
                    }
                }
                DataMapperTuple _tuple = new DataMapperTuple();

                string[] _strValueArray = mcFields[i].Value.Split(new char[] { '\t' });
                if(_strValueArray != null && _strValueArray.Length >= 1) {
                    for(int nValueIndex = 0; nValueIndex < _strValueArray.Length; nValueIndex++) {
                        string strValue = _strValueArray[nValueIndex];
                        // Removes stray carriage returns so CRLF files do not leave '\r' in the
                        // last cell.
                        strValue = Regex.Replace(strValue, "[\\r\\n]", string.Empty);
                        if(nLineCount == 0) {
                            _keyList.Add(strValue);
                        } else {
                          // key 값 여백 오류 수정
                            try {
                                // A row with more cells than the header, or a repeated key, throws
                                // here; the error is logged and the rest of the row is kept. Rows
                                // with fewer cells simply lack the later keys, unlike
                                // ParseStringToDictionary, which fills them with empty strings.
                                _tuple.Add(_keyList[nValueIndex], strValue);
                            } catch (Exception _e) {
                                Debug.LogError("CSV > HashTable Error");
                            }
                        }
                    }
                }

                // The header line itself is never added as a tuple.
                if(nLineCount > 0) {
                    csvTableList.Add(_tuple);
                }
                nLineCount++;
            }
            return true;
        } else {
            // Reached only when the text has no non-empty line; the message chosen depends on
            // whether a key was given.
            if(blnIsReadData == false) {
                Debug.Log("LCStringParser.ParseCSVToHashtable : 찾을수 없음.");
            } else if(mcFields != null && mcFields.Count == 1) {
                Debug.Log("LCStringParser.ParseCSVToHashtable : csvText is less 2.");
            } else {
                Debug.Log("LCStringParser.ParseCSVToHashtable : csvText is null.");
            }
        }

        return false;
    }

    #endregion LOAD

	
	// 레거시 저장함수
	public static void SaveData ()
	{
		// Outside the "StageSelect" scene, high score, coin and selected costume are copied from
		// their managers; in that scene the loaded values stay. Rows are addressed by the
		// E.SAVEDATATYPE value as a list position, so the enum order must match the save sheet's
		// row order.
		if(!Application.loadedLevelName.Equals("StageSelect"))
		{
        	saveDataTableList[(int)E.SAVEDATATYPE.HIGHSCORE]["saveValue"] = GameManager._instance._highScore;
        	saveDataTableList[(int)E.SAVEDATATYPE.COIN]["saveValue"] = GameManager._instance._coin;
        	saveDataTableList[(int)E.SAVEDATATYPE.SELECTEDCOSTUMEID]["saveValue"] = CostumeManager._instance._selectedCostumeId;
		}
        saveDataTableList[(int)E.SAVEDATATYPE.GIFTINDEX]["saveValue"] = LabelManager._instance._giftIndex;
        saveDataTableList[(int)E.SAVEDATATYPE.GIFTTIME]["saveValue"] = LabelManager._instance._giftTimeString;
        saveDataTableList[(int)E.SAVEDATATYPE.RATE]["saveValue"] = LabelManager._instance._rateCheckString;
        saveDataTableList[(int)E.SAVEDATATYPE.OWNEDCOSTUMESID]["saveValue"] = StoreManager._instance.GetSrializedOwnedCostumesID();

        // Serialises in saveKeyList order and writes through SaveFileToStorage; its bool result is
        // ignored here.
        saveCsvText = string.Empty;
        ParseTableListToCSV(saveDataTableList, out saveCsvText, saveKeyList);
		SaveFileToStorage(SHEETNAME_SAVEDATA, Encoding.UTF8.GetBytes(saveCsvText), _prefix, _extension);
	}
	
	public static void SaveDataForGotcha() {
		// Only the coin row is refreshed; every other row is rewritten with its current in-memory
		// value.
		saveDataTableList[(int)E.SAVEDATATYPE.COIN]["saveValue"] = GotchaManager._instance.coin;

        saveCsvText = string.Empty;
        ParseTableListToCSV(saveDataTableList, out saveCsvText, saveKeyList);
		SaveFileToStorage(SHEETNAME_SAVEDATA, Encoding.UTF8.GetBytes(saveCsvText), _prefix, _extension);
	}
	
	/// <summary>
	/// Keys are row positions, as with E.SAVEDATATYPE, and each value overwrites that row's
	/// "saveValue" before the whole sheet is written.
	/// </summary>
	public static void SaveDataForGotcha(Dictionary<int, string> saveData) {
		foreach(KeyValuePair<int, string> _kv in saveData) {
			saveDataTableList[_kv.Key]["saveValue"] = _kv.Value;
		}
        
        saveCsvText = string.Empty;
        ParseTableListToCSV(saveDataTableList, out saveCsvText, saveKeyList);
		SaveFileToStorage(SHEETNAME_SAVEDATA, Encoding.UTF8.GetBytes(saveCsvText), _prefix, _extension);
	}
	
	/// <summary>
	/// Builds the header from sortOrderList, or from the first tuple's keys when it is null, then
	/// writes each row as '\n' followed by its tab-joined cells, so there is no trailing newline.
	/// E.g. order [saveID, saveName, saveValue] and one row {0, "coin", 10} give
	/// "saveID\tsaveName\tsaveValue\n0\tcoin\t10". A given order skips the empty-list check, so an
	/// empty list yields just the header and true.
	/// </summary>
	public static bool ParseTableListToCSV(
		DataMapperList csvTableList, out string csvText,
		List<string> sortOrderList
	) {
        csvText = string.Empty;
        
        List<string> _sortList = new List<string>();
        int i = 0;
        if(sortOrderList!=null)
        {
			foreach(string _key in sortOrderList) {                
				_sortList.Add(_key);
                if(i >= 1) {                    
                    csvText = csvText + "\t";
                }
                csvText = csvText + _key;
                i++;
			}
		} else {			
            if(csvTableList == null || csvTableList.Count <= 0) {
                Debug.Log("LCStringParser.ParseTableListToCSV : csvTableList is null or 0.");
				return false;
			}
			
			DataMapperTuple _tuple = csvTableList[0];
 
			// Without an explicit order, columns follow the sequence in which the first tuple's
			// Keys enumerate.
			foreach(string _key in _tuple.Keys) {                
				_sortList.Add(_key);
 
                if(i >= 1) {                    
                    csvText = csvText + "\t";
                }

				csvText = csvText + _key;
                i++;
			}
		}
 
		foreach(DataMapperTuple _tuple in csvTableList) {            
            csvText = csvText + "\n";

            i = 0;
			foreach(string _key in _sortList) {                

				if(i >= 1) {                    
                    csvText = csvText + "\t";
                }

                // A lookup that yields null leaves the cell empty while keeping its tab, so
                // columns stay aligned.
                if(_tuple[_key] != null) {
                    csvText = csvText + _tuple[_key].ToString();
                }
                i++;
			}
		}
 
 	    Debug.Log("LCStringParser.ParseTableToCSV >>> " + csvText);
		return true;
	}
	
}
