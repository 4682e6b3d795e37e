/*
 * Keeps one shared registry of loaded table assets and hands out tables, sheets and rows by their
 * C# type. LoadTable asks TableLoader for the assets. Loadend then maps each loaded name to three
 * types built from that name, and every lookup method reads those maps. Until Loadend has run,
 * every lookup returns null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed class SelectorDB
{
    System.Action m_endCallBack = null;

    /// <summary>
    /// For a given table, all three maps point at the same asset, keyed by its data, row and sheet
    /// types; they are cleared and filled together.
    /// </summary>
    Dictionary<Type, ObdenexData> m_datas = new Dictionary<Type, ObdenexData>();
    Dictionary<Type, ObdenexData> m_datasParamType = new Dictionary<Type, ObdenexData>();
    Dictionary<Type, ObdenexData> m_datasSheetType = new Dictionary<Type, ObdenexData>();

    static SelectorDB m_instance = null;
    /// <summary>
    /// Created lazily on first access, without locking.
    /// </summary>
    public static SelectorDB Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new SelectorDB();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Starts loading with Loadend as TableLoader's completion handler; the caller's callback is
    /// kept for Loadend to invoke.
    /// </summary>
    public void LoadTable(System.Action _endCallBack)
    {
        TableLoader.Instance.Load(Loadend);
        m_endCallBack = _endCallBack;
    }

    /// <summary>
    /// Rebuilds every map from scratch, so tables missing from this load are no longer found.
    /// </summary>
    private void Loadend(Dictionary<string, ObdenexData> _LoadedDatas)
    {
        m_datas.Clear();
        m_datasSheetType.Clear();
        m_datasParamType.Clear();

        foreach (var strData in _LoadedDatas)
        {
            // For a key such as Units this yields Units_Data, Units_Data_Param and
            // Units_Data_Sheet, matching the classes declared for the units table.
            string strDataType = strData.Key + "_Data";
            string strParamType = strData.Key + "_Data_Param";
            string strSheetType = strData.Key + "_Data_Sheet";

            // Names carry no namespace or assembly, so the classes must be in the global namespace
            // of an assembly Type.GetType searches.
            Type dataType = Type.GetType(strDataType);
            Type paramType = Type.GetType(strParamType);
            Type sheetType = Type.GetType(strSheetType);

            if (dataType == null) Debug.LogWarning("Can't found Data Type - " + strDataType);
            if (sheetType == null) Debug.LogWarning("Can't found Sheet Type - " + strSheetType);
            if (paramType == null) Debug.LogWarning("Can't found Param Type - " + strParamType);

            // A table is registered only when all three types exist; otherwise it is left out of
            // every map.
            if (dataType == null || sheetType == null || paramType == null)
                continue;

            // On a repeated type the first asset stays registered and later ones only log a
            // warning.
            if (m_datas.ContainsKey(dataType))
                Debug.LogWarning("Already table - " + strData.Key);
            else
            {
                m_datas.Add(dataType, strData.Value);
                m_datasSheetType.Add(sheetType, strData.Value);
                m_datasParamType.Add(paramType, strData.Value);
            }
        }

        if (m_endCallBack != null)
            m_endCallBack();
    }

    /// <summary>
    /// Returns null when the table isn't loaded or the stored asset isn't a T.
    /// </summary>
    public T GetTable<T>() where T : ObdenexData
    {
        ObdenexData data = null;
        m_datas.TryGetValue(typeof(T), out data);

        return data as T;
    }

    public ObdenexData GetTable(Type type)
    {
        ObdenexData data = null;
        m_datas.TryGetValue(type, out data);

        return data;
    }

    /// <summary>
    /// Takes the bare table name, e.g. Units, and appends _Data; an unknown name gives null rather
    /// than throwing.
    /// </summary>
    public ObdenexData GetTable(string strType)
    {
        Type dataType = Type.GetType(strType + "_Data");
        if (dataType == null)
            return null;

        ObdenexData data = null;
        m_datas.TryGetValue(dataType, out data);

        return data;
    }

    /// <summary>
    /// Finds the owning table through the sheet class; sheetIdx is a list position, and with the
    /// shown tables an out-of-range index throws rather than returning null.
    /// </summary>
    public T GetSheet<T>(int sheetIdx = 0) where T : SheetBase
    {
        ObdenexData data = null;
        if (!m_datasSheetType.TryGetValue(typeof(T), out data))
            return null;

        return data.GetSheet(sheetIdx) as T;
    }

    /// <summary>
    /// Sheet names are matched exactly; null if no sheet has the name.
    /// </summary>
    public T GetSheet<T>(string sheetName) where T : SheetBase
    {
        ObdenexData data = null;
        if (!m_datasSheetType.TryGetValue(typeof(T), out data))
            return null;
        return data.GetSheet(sheetName) as T;
    }

    /// <summary>
    /// idx is a row ID compared with ParamBase.ID, not a list position, while sheetIdx is a
    /// position; a missing row gives null.
    /// </summary>
    public T GetParam<T>(int idx, int sheetIdx = 0) where T : ParamBase
    {
        ObdenexData data = null;
        if (!m_datasParamType.TryGetValue(typeof(T), out data))
            return null;

        SheetBase sheet = data.GetSheet(sheetIdx);
        if (sheet == null)
            return null;

        return sheet.GetParam(idx) as T;
    }

    /// <summary>
    /// Picks the sheet by name instead; null when the table, sheet or row is missing.
    /// </summary>
    public T GetParam<T>(int idx, string sheetName) where T : ParamBase
    {
        ObdenexData data = null;
        if (!m_datasParamType.TryGetValue(typeof(T), out data))
            return null;
        SheetBase sheet = data.GetSheet(sheetName);
        if (sheet == null)
            return null;
        return sheet.GetParam(idx) as T;
    }
}
