/*
 * Defines serializable holders for saved script data: a nested string-keyed dictionary of
 * ScriptData lists, a map from int id to raw bytes, and a file/field id pair. ESerializeType
 * values are distinct bits, so they can be OR-ed into the masks that ScriptData exposes. The Add
 * methods merge one holder into another entry by entry.
 */
using System;
using System.Collections.Generic;

public class ScritpDataDefine
{


}

/// <summary>
/// Each constant is its own bit, apart from None = 0, so any set of kinds fits in one int.
/// </summary>
public class ESerializeType
{
    public const int None = 0;
    public const int Normal = 1;
    public const int Mono = 2;
    public const int MonoArray = 4;
    public const int Vec3 = 8;
    public const int Vec2 = 16;
    public const int Vec3Arr = 32;
}

[Serializable]
public class ScriptData
{
    public string className;
    public string data;
    public int fieldFileId;

    /// <summary>
    /// The type tag written after each value ("name:value:tag"); the tags are the ESerializeType
    /// flags, so the masks below pick the kinds each loading pass restores. Null (0) is never restored.
    /// </summary>
    public enum DataType
    {
        Null = ESerializeType.None,
        Other = ESerializeType.Normal,
        MonoBehaviour = ESerializeType.Mono,
        MonoBehaviourArray = ESerializeType.MonoArray,
        Vector3 = ESerializeType.Vec3,
        Vector2 = ESerializeType.Vec2,
        Vector3Arr = ESerializeType.Vec3Arr,
    }

    /// <summary>
    /// 1 | 8 | 16 | 32 = 57, which covers all value kinds except the two MonoBehaviour kinds; those
    /// get their own masks below.
    /// </summary>
    public const int BASE_VALUE = ESerializeType.Normal | ESerializeType.Vec3 | ESerializeType.Vec2 | ESerializeType.Vec3Arr;
    public const int MONO_VALUE = ESerializeType.Mono;
    public const int MONOARR_VALUE = ESerializeType.MonoArray;


    public override string ToString()
    {
        return "className:" + className + ",data:" + data;
    }
}

[Serializable]
public class ScripDataDic
{
    public Dictionary<string, Dictionary<string, List<ScriptData>>> dicData = new Dictionary<string, Dictionary<string, List<ScriptData>>>();

    public int Count { get { return dicData.Count; } }
    /// <summary>
    /// Copies outer entries by reference rather than merging them; an outer key that is already
    /// present makes Dictionary.Add throw ArgumentException.
    /// </summary>
    public void Add(ScripDataDic data)
    {
        foreach (var item in data.dicData)
        {
            dicData.Add(item.Key, item.Value);
        }
    }
}

[Serializable]
public class FieldData
{
    public Dictionary<int, byte[]> m_dicIdForData = new Dictionary<int, byte[]>();

    public int Count { get { return m_dicIdForData.Count; } }

    /// <summary>
    /// Byte arrays are shared, not copied; a duplicate id throws ArgumentException.
    /// </summary>
    public void Add(FieldData data)
    {
        foreach (var item in data.m_dicIdForData)
        {
            m_dicIdForData.Add(item.Key, item.Value);
        }
    }

    /// <summary>
    /// Writes one line per entry, with the bytes as hyphen-separated hex pairs; for example, bytes
    /// {1, 255} become "01-FF".
    /// </summary>
    public override string ToString()
    {
        String log = string.Empty;
        foreach (var item in m_dicIdForData)
        {
            log = log + "id:" + item.Key + ",data:" + BitConverter.ToString(item.Value, 0) + "\n";
        }

        return log;
    }

}

[Serializable]
public class PerfabDataIdx
{
    public int FileId;
    public int FieldId;
}
