// Stand-in for NGUI's NGUITools and Localization (NGUI 3.x). The string table is
// Resources/Localization (CSV: a header "KEY,<language>,<language>,..." and one row per key).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Activates or deactivates the object. Activating an object whose children are all inactive
    /// activates the children too, the same way down (the older nested-active convention NGUI
    /// keeps); children of which any is active keep their states.
    /// </summary>
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
        if (!state)
        {
            return;
        }
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf)
            {
                return;
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            SetActive(t.GetChild(i).gameObject, true);
        }
    }
}

public static class Localization
{
    static string[] mLanguages;
    static Dictionary<string, string[]> mTable;

    /// <summary>
    /// The current language, kept in PlayerPrefs under "Language"; the table's first language
    /// until one is set.
    /// </summary>
    public static string language
    {
        get
        {
            Load();
            return PlayerPrefs.GetString("Language", mLanguages.Length > 0 ? mLanguages[0] : "");
        }
        set
        {
            PlayerPrefs.SetString("Language", value);
        }
    }

    /// <summary>
    /// The key's text in the current language, else in the first language, else the key.
    /// </summary>
    public static string Get(string key)
    {
        Load();
        string[] values;
        if (!mTable.TryGetValue(key, out values))
        {
            return key;
        }
        int index = System.Array.IndexOf(mLanguages, language);
        if (index >= 0 && index < values.Length && values[index] != "")
        {
            return values[index];
        }
        if (values.Length > 0 && values[0] != "")
        {
            return values[0];
        }
        return key;
    }

    static void Load()
    {
        if (mTable != null)
        {
            return;
        }
        mTable = new Dictionary<string, string[]>();
        mLanguages = new string[0];
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            Debug.Log("[Localization] Resources/Localization not found");
            return;
        }
        List<string[]> rows = ReadCsv(asset.text);
        for (int i = 0; i < rows.Count; i++)
        {
            string[] row = rows[i];
            string[] values = new string[row.Length - 1];
            System.Array.Copy(row, 1, values, 0, values.Length);
            if (i == 0)
            {
                mLanguages = values;
            }
            else if (row[0] != "")
            {
                mTable[row[0]] = values;
            }
        }
    }

    /// <summary>
    /// Splits CSV text into rows of fields. Quoted fields may hold commas, line breaks and
    /// doubled quotes.
    /// </summary>
    static List<string[]> ReadCsv(string text)
    {
        List<string[]> rows = new List<string[]>();
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"')
                {
                    field.Append(c);
                }
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                fields.Add(field.ToString());
                field.Length = 0;
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                fields.Add(field.ToString());
                field.Length = 0;
                rows.Add(fields.ToArray());
                fields.Clear();
            }
            else
            {
                field.Append(c);
            }
        }
        if (field.Length > 0 || fields.Count > 0)
        {
            fields.Add(field.ToString());
            rows.Add(fields.ToArray());
        }
        return rows;
    }
}
