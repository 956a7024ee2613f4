/*
 * Returns text from the LocalTextData table, using the "kor" column when the system language is
 * Korean and "eng" otherwise, and picks the column lazily on first lookup.
 */
using UnityEngine;

public static class MALocalize {
    private static SystemLanguage _language;
    private static string _languageKey = string.Empty;
    private static string _text;

    public static void InitLocalize() {
        _language = Application.systemLanguage;

        if(Application.systemLanguage == SystemLanguage.Korean) {
            _languageKey = "kor";
        }
        else {
            _languageKey = "eng";
        }
    }

    public static string GetLocalizeText(E.LOCALTEXT_KEY _key) {
        if(_languageKey.Equals(string.Empty))
            InitLocalize();

        // The enum value selects the row by position; the cell's literal "\n" sequences become
        // real line breaks.
        _text = GLManager.localTextDataTableList[(int)_key][_languageKey].ToString();

        _text = _text.Replace("\\n", "\n");

        return _text;
    }
}
