/*
 * Flattens the fields of components in a prefab hierarchy into text and binary blobs stored under
 * StreamingAssets/ScriptData, and later rebuilds those components on a GameObject from that data.
 * When saving, GetData turns each public field into a "name:value:code" entry. References become
 * child-index paths from m_curRoot, vectors become underscore-joined numbers, and any other value
 * is binary-serialized into m_fieldData under a running id. When loading, LoadScript reads the
 * numbered ScriptData files, loads the FieldData file the entries point to, adds components by
 * class name, then wires reference fields in a second pass. All state is static, so m_curRoot,
 * m_fieldData and the file counters must be set for the current prefab before either side runs.
 */
using UnityEngine;
using System.Reflection;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Debug = UnityEngine.Debug;

public class ScriptMgr
{
	/// <summary>
	/// Root that every transform ID is relative to. GetDataString encodes references against it and
	/// AddMonoField resolves them from it, so it must point at the current prefab before either
	/// runs.
	/// </summary>
	static Transform m_curRoot = null;
    /// <summary>
    /// Next id for a binary field blob. GetDataString stores a value under it in m_fieldData and
    /// then increments it; InitData resets it to 0.
    /// </summary>
    static int m_curId = 0;
    /// <summary>
    /// Numeric suffix of the ScriptData file being written or read. CheckSize advances it after
    /// saving a full file, and LoadFileData leaves it equal to the number of consecutive files it
    /// found.
    /// </summary>
    static int m_curScriptFileId = 0;
    /// <summary>
    /// Numeric suffix of the FieldData file. CheckSize advances it once the current FieldData holds
    /// more than MAX_FIELD_NUM entries.
    /// </summary>
    static int m_curFieldFileId = 0;
    static ScripDataDic m_data = null;
    static FieldData m_fieldData = null;
    /// <summary>
    /// Save and load directory under StreamingAssets; the actual file names append a number to
    /// FILE_PATH or FIELD_FILE_PATH.
    /// </summary>
    static  readonly string DirPath= Application.streamingAssetsPath +"/ScriptData";
    static readonly string FILE_PATH = DirPath+"/ScriptData";
    static readonly string FIELD_FILE_PATH = DirPath + "/FieldData";
    static readonly string DATA_DIR = Application.streamingAssetsPath;
    static readonly string RES_PATH = Application.dataPath + "/Scripts/Manager/ResourcePathManager.cs";
    static readonly string TEST_PATH = Application.streamingAssetsPath + "/haha.txt";
    static readonly string TEST_PATH2 = Application.streamingAssetsPath + "/haha2.txt";
    static readonly string ALLPerfabNeed_PATH = Application.streamingAssetsPath + "/ALLPerfabNeed.txt";
    static readonly string EXCLUDE_DIR1 = Application.dataPath + "/Plugins/Sprite Scripts";
    static readonly string EXCLUDE_DIR2 = Application.dataPath + "/Plugins/Sprite Scripts/Support";
    /// <summary>
    /// Per-file entry limit. CheckSize rolls over only when Count is above it, for example at 257
    /// entries.
    /// </summary>
    static readonly int MAX_FIELD_NUM = 256;
    /// <summary>
    /// Path of the current script file: FILE_PATH followed by the id, so the files are named
    /// ScriptData0, ScriptData1 and so on.
    /// </summary>
    static string FilePath
    {
        get { return FILE_PATH + m_curScriptFileId; }
    }
    static string FieldPath
    {
        get { return FIELD_FILE_PATH + m_curFieldFileId; }
    }
    static List<string> m_listPath = null;
    /// <summary>
    /// Fills the prefab path list from GetAllPerfabPath on first access and returns the same list
    /// afterwards.
    /// </summary>
    static List<string> ListPath 
    {
        get
        {
            if (m_listPath == null)
            {
                m_listPath = GetAllPerfabPath();
            }
            return m_listPath;
        }
    }
    static HashSet<string> m_setGoExclude = null;
    /// <summary>
    /// Creates the set on first access and returns the same instance afterwards.
    /// </summary>
    static HashSet<string> ListGoExclude 
    {
        get
        {
            if (m_setGoExclude == null)
            {
                m_setGoExclude = new HashSet<string>();
            }
            return m_setGoExclude;
        }
    }
    static HashSet<string> m_setFolderExclude = null;
    /// <summary>
    /// Resources subfolder prefixes that ContainsExclude treats as excluded; the set is built once,
    /// on first access.
    /// </summary>
    static HashSet<string> SetFolderExclude
    {
        get
        {
            if (m_setFolderExclude == null)
            {
                m_setFolderExclude = new HashSet<string>();
                m_setFolderExclude.Add("Background");
                m_setFolderExclude.Add("Buildings");
                m_setFolderExclude.Add("Camera_BossDirection");
                m_setFolderExclude.Add("CameraDirection");
                m_setFolderExclude.Add("Sounds");
            }
            return m_setFolderExclude;
        }
    }

    /// <summary>
    /// Stopwatches for nested timing. Each StartTimeCount pushes one and each EndTimeCount pops the
    /// most recent, so the calls must pair in LIFO order.
    /// </summary>
    static Stack<Stopwatch> m_stackWatch = new Stack<Stopwatch>();

    /// <summary>
    /// Returns every component on go and its descendants, including inactive ones, optionally
    /// passed through Filtrate. When bCheckName is set, it also builds index-path IDs for go and
    /// its direct children and logs any repeated ID. Only the array from GetComponentsInChildren is
    /// returned.
    /// </summary>
    static Component[] GetAllComponent(GameObject go, bool bFiltrate, bool bCheckName,bool bShowTypeName= false)
    {
        List<Component> listCom = new List<Component>();
        listCom.AddRange(go.GetComponents<Component>());
        HashSet<string> setFullName = new HashSet<string>();
        setFullName.Add(GetTransformID(go.transform,go.transform));
        foreach (Transform t in go.transform)
        {
            listCom.AddRange(t.GetComponents<Component>());
            string fullName = GetTransformID(t,go.transform);
            if(bCheckName)
           { 
                if (setFullName.Contains(fullName))
                {
                    Debug.LogError("same names:" + fullName+"!!!!,"+ t.name);
                }
                else
                {
                    setFullName.Add(fullName);
                }
            }
        }
        // GetComponentsInChildren with true includes inactive objects and go itself, and this
        // array, not listCom, is what the method returns.
        Component[] arrCom = go.GetComponentsInChildren<Component>(true);
        if (bFiltrate)
        {
            arrCom = Filtrate(arrCom);
        }
        if (bShowTypeName)
        {
            foreach (Component com in arrCom)
            {
            }
        }
        return arrCom;
    }
    /// <summary>
    /// Reads ResourcePathManager.cs as plain text and keeps only the span from the first
    /// "!ASSETBUNDLE" through the end of the first "#else". Inside that span, the text between each
    /// pair of double quotes is read as a Resources-relative path. Paths of two or more characters
    /// get ".prefab" appended and are kept as "Assets/Resources/..." when that file exists under
    /// Assets/Resources.
    /// </summary>
    public static List<string> GetAllPerfabPath()
    {
        List<string> listPath = new List<string>();
        using (StreamReader sr = new StreamReader(RES_PATH))
        {
            string data = sr.ReadToEnd();
            string beginStr = "!ASSETBUNDLE";
            string endStr = "#else";

            int begin = data.IndexOf(beginStr);
            int end = data.IndexOf(endStr);

            // The length end - begin + endStr.Length keeps the "#else" marker itself in the span.
            // Both markers must be present, with "!ASSETBUNDLE" first, or Substring receives a
            // negative start or length.
            data = data.Substring(begin, end - begin + endStr.Length);

            begin = 0;
            int i = 0;
            string res = string.Empty;
            while (true)
            {
                int openQuote = data.IndexOf('"', begin);
                if (openQuote < 0)
                    break;
                // begin moves past the opening quote, and after each pair it moves past the
                // closing quote. Quotes are therefore consumed strictly in pairs: text inside a
                // pair is a candidate path, and text between one pair's closing quote and the next
                // opening quote is skipped.
                begin = openQuote + 1;
                int closeQuote = data.IndexOf('"', begin);
                if (closeQuote < 0)
                    break;
                // Example: "Res/Prefabs/X" becomes Assets/Resources/Res/Prefabs/X.prefab if that
                // file exists. An empty "" or a one-character string is skipped.
                if (closeQuote>0 && closeQuote - begin > 1)
                {
                      res = data.Substring(begin, closeQuote - begin);//Res/Prefabs/Character/FSM_golem
                      res += ".prefab";
                      if (File.Exists(Application.dataPath + "/Resources/" + res))
                          listPath.Add("Assets/Resources/" + res);
                }


                begin = closeQuote + 1;
                i++;
            }
        }


        return listPath;
    }
    /// <summary>
    /// 检查这次将要分配的空间是否已经超出了文件的大小 超出则生成新的文件 重置相关数据
    /// </summary>
    private static void CheckSize()
    {
        // Script entries and field blobs roll over separately. Once a store holds more than
        // MAX_FIELD_NUM entries, it is written to its current numbered file and set to null, so a
        // new store must be created before the next entry. The file id then moves to the next
        // number.
        if (m_data != null)
        {
            if (m_data.Count > MAX_FIELD_NUM)
            {
                SaveScriptDataToFile();
                m_data = null;
                m_curScriptFileId++;
            }
        }
        if (m_fieldData != null)
        {
            if (m_fieldData.Count > MAX_FIELD_NUM)
            {
                SaveFieldDataToFile();
                m_fieldData = null;
                m_curFieldFileId++;

            }
        }
    }
    /// <summary>
    /// Writes m_data with BinaryFormatter to the current numbered ScriptData file, creating the
    /// directory if needed. FileMode.Create replaces any existing file with that number.
    /// </summary>
    static void SaveScriptDataToFile()
    {
        if (!Directory.Exists(DirPath))
        { Directory.CreateDirectory(DirPath); }
        using (Stream sw = new FileStream(FilePath, FileMode.Create,FileAccess.Write,FileShare.None))
        {
            IFormatter format = new BinaryFormatter();
            format.Serialize(sw, m_data);
            sw.Close();
        }
    }
    /// <summary>
    /// Writes m_fieldData to the current numbered FieldData file in the same way.
    /// </summary>
    static void SaveFieldDataToFile()
    {
        if (!Directory.Exists(DirPath))
        { Directory.CreateDirectory(DirPath); }

        using (Stream sw = new FileStream(FieldPath, FileMode.Create,FileAccess.Write,FileShare.None))
        {
            IFormatter format = new BinaryFormatter();
            format.Serialize(sw, m_fieldData);
            sw.Close();
        }
    }
    /// <summary>
    /// Resets all shared state so the next prefab starts writing at file 0 and id 0. Files already
    /// on disk are left as they are.
    /// </summary>
    static void InitData()
    {
        m_data = null;
        m_fieldData = null;
        m_curId = 0;
        m_curRoot = null;
        m_curFieldFileId = 0;
        m_curScriptFileId = 0;
    }
    /// <summary>
    /// Loads the numbered ScriptData files once. Starting at 0, it reads each file while that
    /// number exists and merges it into the first with Add. Reading stops at the first missing
    /// number: with files 0, 1 and 3, only 0 and 1 are read and m_curScriptFileId ends at 2.
    /// Nothing is reread while m_data is non-null.
    /// </summary>
    static void LoadFileData()
    {
        if (m_data == null)
        {
            m_curScriptFileId = 0;
            IFormatter format = new BinaryFormatter();
            while (File.Exists(FilePath))
            {
                using (Stream sw = new FileStream(FilePath, FileMode.Open,FileAccess.Read,FileShare.Read))
                {
                    if (m_data == null)
                    {
                        m_data = (ScripDataDic)format.Deserialize(sw);
                    }
                    else
                    {
                        m_data.Add(((ScripDataDic)format.Deserialize(sw)));
                    }
                    sw.Close();
                }
                m_curScriptFileId++;
            }
        }
    }
    /// <summary>
    /// Builds an ID from child indices joined by '_'. For example, root → child 2 → child 0 gives
    /// "2_0", and the root itself gives an empty string. Because sibling indices are used instead
    /// of names, the ID changes if children are reordered.
    /// </summary>
    static string GetTransformID(Transform curT, Transform root)
    {
        List<string> listPath = GetPathList(curT, root);
        string id = string.Empty;
        for (int i = 0; i < listPath.Count; i++)
        {
            id += listPath[i];
            if (i != listPath.Count - 1)
            {
                id += '_';
            }
        }
        
        return id;
    }
    /// <summary>
    /// Reverses GetTransformID: it splits on '_' and follows GetChild by each index from root, with
    /// an empty ID meaning root. If parsing or a GetChild call throws, it logs the error, the root
    /// name and the parts, and returns the deepest transform reached so far.
    /// </summary>
    static Transform GetTransformById(Transform root,string id)
    {
        if (id.Equals(string.Empty))
        {
            return root;
        }
        string[] arrPath = id.Split('_');
        Transform curT = root;
        try
        {
            for(int i= 0; i< arrPath.Length;i++)
            {
               int index =  int.Parse(arrPath[i]);
                curT = curT.GetChild(index);
            }
        }
        catch(Exception e)
        {
            Debug.LogError(e.ToString());
            Debug.LogError(root.name);
            foreach (string s in arrPath)
            {
                Debug.LogError(s);
            }
        }
        return curT;
    }
    /// <summary>
    /// Walks up from curT to root, recording at each step the index of the current transform among
    /// its parent's children. It then reverses the list so it runs from root downward. If root is
    /// not an ancestor, the walk ends at a parentless transform, which contributes index 0.
    /// </summary>
    static List<string> GetPathList(Transform curT, Transform root)
    {
        if (root == null)
        {
            Debug.LogError("root is null");
        }
        if (curT == null)
        {
            Debug.LogError("cutT is null");
        }
        List<string> listPath = new List<string>();
        Transform parentT = curT;
        while (parentT != root && parentT!=null)
        {
            curT = parentT;
            parentT = curT.parent;
            if (parentT == curT)
            {
                Debug.LogError("root is not the parent of curT!");
                break;
            }

            int index = 0;
            if (parentT != null)
            {
                // Linear search for curT's sibling index among its parent's children.
                while (parentT.GetChild(index) != curT && parentT.childCount > index)
                {
                    index++;
                }
            }
            listPath.Add(index+"");
        }
        listPath.Reverse();
        return listPath;
    }
    /// <summary>
    /// Joins transform names from just below root down to curT with '/', leaving root's own name
    /// out; root/A/B gives "A/B". If curT is root, its own name is returned.
    /// </summary>
    static string GetTransformFullName(Transform curT,Transform root)
    {
        string fullName = curT.name;
        while (curT != root)
        {
            curT = curT.parent;
            if (curT != root)
            {
                fullName = curT.name + "/" + fullName;
            }
        }
        return fullName;
    }
    /// <summary>
    /// Serializes one component's instance fields into comma-separated "name:value:code" entries,
    /// with GetDataString supplying "value:code". Only public fields end up in the output.
    /// Non-public fields marked SerializeField are logged, and fields marked NonSerialized or
    /// holding null are skipped. A field whose encoding throws is logged and left out, so one bad
    /// field does not drop the component.
    /// </summary>
    static string GetData(Component c)
    {
        Type t = c.GetType();
        string tData = string.Empty;
        FieldInfo[] arrField = t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic| BindingFlags.Public);
        foreach (FieldInfo info in arrField)
        {
            object[] ser = info.GetCustomAttributes(typeof(SerializeField), true);
            if (!info.IsPublic && ser.Length > 0)
            {
                Debug.LogError("should change " + info.Name + " in " + t.FullName + " to public for serialize");

            }
            else
            {
                object[] nonSer = info.GetCustomAttributes(typeof(NonSerializedAttribute), true);
                if (nonSer.Length > 0)
                {
                    continue;
                }
                object obj = info.GetValue(c);
                bool bValueNull = false;
                // For a type named UIText, only a null reference counts as empty. For other types,
                // a value whose ToString() returns "null" is skipped as well.
                if (t.Name.Equals("UIText"))
                {
                    bValueNull = obj == null;
                }
                else
                {
                    if (obj != null)
                    {
                        try
                        {
                            bValueNull = obj.ToString().Equals("null");
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("e:" + e.ToString());
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                if (bValueNull)
                {
                    continue;
                }
                try
                {
                        if (info.IsPublic || ser.Length > 0)
                        {
                            tData += string.Format("{0}:{1},", info.Name, GetDataString(obj,c.transform));
                        }
                }
                catch (Exception e)
                {
                    // Encoding errors, such as a value BinaryFormatter cannot serialize, are
                    // logged with the type, field and m_curRoot name. m_curRoot must therefore be
                    // set whenever GetData runs.
                    if (t != null)
                    {
                        Debug.LogError(e.ToString());
                        Debug.LogError("type:" + t.FullName + ",field:" + info.Name + ",go:" + m_curRoot.name);
                    }
                }
            }
        }
        // Drops the trailing comma left after the last entry; an empty result stays empty.
        if(!tData.Equals(string.Empty))
        tData = tData.Remove(tData.Length - 1, 1);
        return tData;
    }
    /// <summary>
    /// Visits the parameters of each public constructor of t with an empty loop body, so it
    /// produces no output or state.
    /// </summary>
    static void ShowCreator(Type t)
    {
        ConstructorInfo[] arrConstructor = t.GetConstructors();
        foreach (ConstructorInfo constructorInfo in arrConstructor)
        {
            ParameterInfo[] parameters = constructorInfo.GetParameters();
            foreach (var info in parameters)
            {
            }

        }
    }
    /// <summary>
    /// Visits the parameters of each public method of t with an empty loop body, so it produces no
    /// output or state.
    /// </summary>
    static void ShowMethod(Type t)
    {
        MethodInfo[] arrMethod = t.GetMethods();
        foreach (MethodInfo methodInfo in arrMethod)
        {
            ParameterInfo[] parameters = methodInfo.GetParameters();
            foreach (var info in parameters)
            {
            }

        }
    }
    /// <summary>
    /// Encodes a collection of MonoBehaviours or GameObjects as their transform IDs separated by
    /// spaces, followed by the MonoBehaviourArray code. Null elements are skipped without leaving a
    /// gap: elements at "0_1", null and "2" give "0_1 2", then ':' and the code. A
    /// non-MonoBehaviour element is cast to GameObject, which relies on IsMonoOrGameObjArr having
    /// checked the element type.
    /// </summary>
    static string GetDataStringForMonoArr(object obj, Transform root)
    {
        System.Collections.IEnumerable enumer = (System.Collections.IEnumerable)obj;
        int index = 0;
        string value = string.Empty;
        foreach (object o in enumer)
        {
            if (o == null)
            {
                continue;
            }
            if (o is MonoBehaviour)
            {
                if (index == 0)
                {
                    value = GetTransformID(((MonoBehaviour)o).transform, m_curRoot);
                }
                else
                {
                    value = value + " " + GetTransformID(((MonoBehaviour)o).transform, m_curRoot);
                }
                index++;
            }
            else
            {
                if (index == 0)
                {
                    value = GetTransformID(((GameObject)o).transform, m_curRoot);
                }
                else
                {
                    value = value + " " + GetTransformID(((GameObject)o).transform, m_curRoot);
                }
                index++;
            }
        }
        return string.Format("{0}:{1}",value,(int)ScriptData.DataType.MonoBehaviourArray);
    }
    /// <summary>
    /// True only for an array type with zero length; lists and other values return false.
    /// </summary>
    static bool IsNullArray(object obj)
    {
        Type argType = obj.GetType();
        if (argType.BaseType == typeof(Array))
        {
            Array arr = (Array)obj;
            if (arr.Length > 0)
            {
                return false;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// True for a non-empty ICollection whose element type is a MonoBehaviour subclass or
    /// GameObject. Arrays use their element type, and other collections use their first generic
    /// argument, as in List&lt;GameObject&gt;. Empty collections return false.
    /// </summary>
    static bool IsMonoOrGameObjArr(object obj)
    {
        Type argType = obj.GetType();
        if (typeof(System.Collections.ICollection).IsAssignableFrom(argType))
        {
            System.Collections.ICollection collection = (System.Collections.ICollection)obj;
            if ( collection.Count > 0)
            {
                if (argType.BaseType == typeof(Array))
                {
                    return argType.GetElementType().IsSubclassOf(typeof(MonoBehaviour))
                    || argType.GetElementType().Equals((typeof(GameObject)));
                }
                Type realType = argType.GetGenericArguments()[0];
                bool isMonoBehaviourArr = realType.IsSubclassOf(typeof(MonoBehaviour))
                || realType.Equals(typeof(GameObject));
                return isMonoBehaviourArr;
            }
        }
        return false;
    }
    /// <summary>
    /// Encodes a field value as "value:code", where code is the ScriptData.DataType number that
    /// GetFieldDic later masks. The checks run in this order: null and empty arrays; reference
    /// collections; single references as transform IDs; Vector3, Vector3[] and Vector2 as
    /// underscore-joined numbers. Any other value is binary-serialized into m_fieldData, and its id
    /// becomes the value.
    /// </summary>
    static string GetDataString(object obj, Transform root)
    {
        if (obj == null)
        {
            return ":" + (int)ScriptData.DataType.Null;
        }
        if (IsNullArray(obj))
        {
            return ":" + (int)ScriptData.DataType.Null;

        }
        if (IsMonoOrGameObjArr(obj))
        {
            System.Collections.ICollection c = (System.Collections.ICollection)obj;
            if (c.Count <= 0)
            {
                return ":" + (int)ScriptData.DataType.Null;

            }
            return GetDataStringForMonoArr(obj, root);
        }
        // MonoBehaviour, GameObject and other Component references all share the MonoBehaviour
        // code, so AddMonoField tells them apart only by the field's declared type.
        if (obj is MonoBehaviour)
        {
            return GetTransformID(((MonoBehaviour)obj).transform, m_curRoot) + ":" + (int)ScriptData.DataType.MonoBehaviour;
        }
        if (obj is GameObject)
        {
            return GetTransformID(((GameObject)obj).transform, m_curRoot) + ":" + (int)ScriptData.DataType.MonoBehaviour;
        }
        if (obj is Component)
        {
            return GetTransformID(((Component)obj).transform, m_curRoot) + ":" + (int)ScriptData.DataType.MonoBehaviour;
        }
        if (obj is Vector3)
        {
            Vector3 vec = (Vector3)obj;
            // InvariantCulture keeps '.' as the decimal mark, because a ',' would split the entry
            // when GetFieldDic breaks data on commas. Example: (1.5, 0, -2) becomes "1.5_0_-2".
            return vec.x.ToString(CultureInfo.InvariantCulture) + "_" + vec.y.ToString(CultureInfo.InvariantCulture) + "_" + vec.z.ToString(CultureInfo.InvariantCulture) + ":" + (int)ScriptData.DataType.Vector3;
        }
        if (obj is Vector3[]) // vector 3 arr
        {
            Vector3[] sa = (Vector3[])obj;
            if (sa.Length > 0)
            {
                string result = string.Empty;
                for (int i = 0; i < sa.Length; i++)
                {
                    // All vectors are flattened into one underscore list, so two vectors give six
                    // numbers, which AddCom regroups by three.
                    result += sa[i].x.ToString(CultureInfo.InvariantCulture) + "_" + sa[i].y.ToString(CultureInfo.InvariantCulture) + "_" + sa[i].z.ToString(CultureInfo.InvariantCulture);
                    if (i != sa.Length - 1)
                    {
                        result += "_";
                    }


                }
                return result + ":" + (int)ScriptData.DataType.Vector3Arr;
            }
            return ":" + (int)ScriptData.DataType.Null;
        }
        if (obj is Vector2)
        {
            Vector2 vec = (Vector2)obj;
            return vec.x.ToString(CultureInfo.InvariantCulture) + "_" + vec.y.ToString(CultureInfo.InvariantCulture) + ":" + (int)ScriptData.DataType.Vector2;
        }
        // Fallback for every other type. m_fieldData must already exist, and the id written here
        // is the key GetValue later looks up in the same FieldData. The blob is added and the id
        // advanced only after Serialize succeeds, so a value that fails to serialize uses no id.
        string idText = string.Empty;
        IFormatter format = new BinaryFormatter();
        using (MemoryStream memoryStream = new MemoryStream())
        {
            format.Serialize(memoryStream, obj);
            byte[] data = new byte[memoryStream.Length];

            memoryStream.Position = 0;
            memoryStream.Seek(0, SeekOrigin.Begin);
            memoryStream.Read(data, 0, data.Length);
            m_fieldData.m_dicIdForData.Add(m_curId, data);
        }
        idText = m_curId + "";
        m_curId++;
        return idText + ":" + (int)ScriptData.DataType.Other;
    }
    /// <summary>
    /// Deserializes a ScripDataDic from FILE_PATH itself, with no file number appended, and returns
    /// it.
    /// </summary>
    static ScripDataDic GetScriptDataDic()
    {
        IFormatter format = new BinaryFormatter();

        Stream sr = new FileStream(FILE_PATH, FileMode.Open,FileAccess.Read,FileShare.Read);
        ScripDataDic d = (ScripDataDic)format.Deserialize(sr);
        sr.Close();
        return d;
    }
    /// <summary>
    /// Runs LoadScript on each object with the default empty path key.
    /// </summary>
    static void LoadScript(GameObject [] arrGo)
    {
        foreach (GameObject g in arrGo)
        {
            LoadScript(g);
        }
    }
    /// <summary>
    /// Makes m_fieldData the FieldData stored in file id, keeping loaded files in a cache. When the
    /// cache already holds more than three files, it is cleared before the next one is read, so at
    /// most four stay in memory.
    /// </summary>
    static void LoadFieldData(int id)
    {
        if (m_dicFieldData == null)
        {
            m_dicFieldData = new Dictionary<int, FieldData>();
        }
        
        if (!m_dicFieldData.ContainsKey(id))
        {
            if (m_dicFieldData.Count > 3)
            {
                m_dicFieldData.Clear();
            }
            IFormatter format = new BinaryFormatter();
            using (Stream sw = new FileStream(FIELD_FILE_PATH + id, FileMode.Open, FileAccess.Read,FileShare.Read))
            {
                m_dicFieldData.Add(id, ((FieldData)format.Deserialize(sw)));
                sw.Close();
            }
        }
        m_fieldData = m_dicFieldData[id];
    }
    static Dictionary<int,FieldData> m_dicFieldData = null;
    /// <summary>
    /// Rebuilds components for go from the entries stored under path, which map transform IDs to
    /// lists of ScriptData. Only the first non-empty list decides which FieldData file is loaded,
    /// so all entries for one path are read against that single file. The first pass adds every
    /// component with its plain values. The second pass fills reference fields, which must wait
    /// until every component under the root exists so GetComponent can find its targets.
    /// </summary>
    public static void LoadScript(GameObject go,string path="")
    {
        // Outer stopwatch for "load all"; the inner one pushed next is the one popped by "load
        // file".
        StartTimeCount();
        m_curRoot = go.transform;
        StartTimeCount();
        LoadFileData();
        EndTimeCount("load file");
        bool bLoadField = false;
        // An unknown path is only logged, and nothing is added to go.
        if (m_data.dicData.ContainsKey(path))
        {
        
            Dictionary<string, List<ScriptData>> dicSceneMonoInfo = m_data.dicData[path];
            foreach (KeyValuePair<string, List<ScriptData>> pair in dicSceneMonoInfo)
            {
                if (!bLoadField && pair.Value.Count>0)
                {
                    StartTimeCount();
                    LoadFieldData(pair.Value[0].fieldFileId);
                    EndTimeCount("load field");
                    bLoadField = true;

                }
                // Keys are transform IDs relative to go, so the hierarchy must have the same child
                // order as when it was saved.
                Transform t = GetTransformById(go.transform, pair.Key);
                if (t == null)
                {
                    Debug.LogError("can't found:" + pair.Key);
                    continue;
                }
                foreach (ScriptData data in pair.Value)
                {
                    AddCom(t.gameObject, data);
                }
            }
            foreach (KeyValuePair<string, List<ScriptData>> pair in dicSceneMonoInfo)
            {
                Transform t = GetTransformById(go.transform, pair.Key);
                if (t == null)
                {
                    Debug.LogError("can't found:" + pair.Key);
                    continue;
                }
                foreach (ScriptData data in pair.Value)
                {
                    AddMonoField(t.gameObject, data);
                }
            }
        }
        else
        {
            Debug.LogError("can not found:" + path);
        }
        EndTimeCount("load all");
    }
    static void StartTimeCount()
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        m_stackWatch.Push(sw);
    }
    /// <summary>
    /// Pops the most recent stopwatch and logs its time with the prefix, but only when it reached
    /// 10 ms. With an empty stack it does nothing.
    /// </summary>
    static void EndTimeCount(string perfix,int num = 0)
    {
        if (m_stackWatch.Count > 0)
        {
            Stopwatch sw = m_stackWatch.Pop();
            sw.Stop();
            TimeSpan timeSpan = sw.Elapsed;
            if (timeSpan.TotalMilliseconds >= 10)
            {
                Debug.LogError(perfix + ":" + timeSpan.TotalMilliseconds + "ms");
            }
            sw = null;
        }
    }
    /// <summary>
    /// Adds a component by class name and sets its plain values, which are the BASE_VALUE entries
    /// of data. AddComponent exceptions are swallowed, and a null result is logged and skipped.
    /// Vector fields are parsed from underscore-joined numbers; every other field is restored
    /// through GetValue, so LoadFieldData must have run first. GetField by name finds public fields
    /// only, matching what GetData saves.
    /// </summary>
    static void AddCom(GameObject go ,ScriptData data)
    {
        object objCom = new object();
        try
        {
            objCom = go.AddComponent(data.className);
        }
        catch (Exception)
        {
        }
        if (objCom == null)
        {
            Debug.LogError("add component fail:" + data.className);
            return;
        }
        Type type = objCom.GetType();
        Dictionary<string, string> dicField = GetFieldDic(data, ScriptData.BASE_VALUE);
        foreach (KeyValuePair<string, string> dic in dicField)
        {
            FieldInfo field = type.GetField(dic.Key);
            if (field.FieldType == typeof(Vector3))
            {
                string[] arrValue = dic.Value.Split('_');
                field.SetValue(objCom, new Vector3(float.Parse(arrValue[0], CultureInfo.InvariantCulture), float.Parse(arrValue[1], CultureInfo.InvariantCulture), float.Parse(arrValue[2], CultureInfo.InvariantCulture)));
            }
            else if (field.FieldType == typeof(Vector2))
            {
                string[] arrValue = dic.Value.Split('_');
                field.SetValue(objCom, new Vector2(float.Parse(arrValue[0], CultureInfo.InvariantCulture), float.Parse(arrValue[1], CultureInfo.InvariantCulture)));
            }
            else if (field.FieldType == typeof(Vector3[]))
            {
                string[] arrValue = dic.Value.Split('_');
                List<Vector3> listValue = new List<Vector3>();
                // Integer division groups the numbers by three: "1_2_3_4_5_6" gives two vectors,
                // and leftover numbers are ignored.
                for (int i = 0; i < arrValue.Length / 3; i++)
                {
                    listValue.Add(new Vector3(float.Parse(arrValue[0 + i * 3], CultureInfo.InvariantCulture), float.Parse(arrValue[1 + i * 3], CultureInfo.InvariantCulture), float.Parse(arrValue[2 + i * 3], CultureInfo.InvariantCulture)));
                }
                field.SetValue(objCom, listValue.ToArray());
            }
            else
            {
                field.SetValue(objCom, GetValue(dic.Value));
            }
        }
    }
    /// <summary>
    /// Fills reference fields on the first component named data.className on go. Single references
    /// (MONO_VALUE) are resolved from m_curRoot by transform ID and fetched by the field type's
    /// full name. Collections (MONOARR_VALUE) hold space-separated IDs and are rebuilt as a new
    /// array or list.
    /// </summary>
    static  void AddMonoField(GameObject go, ScriptData data)
    {
        object objCom = go.GetComponent(data.className);
   
        Type type = objCom.GetType();
        Dictionary<string, string> dicField = GetFieldDic(data, ScriptData.MONO_VALUE);
        Dictionary<string, string> dicMonoArr = GetFieldDic(data, ScriptData.MONOARR_VALUE);
        foreach (KeyValuePair<string, string> dic in dicField)
        {
            Transform t = GetTransformById(m_curRoot,dic.Value);
            if (t != null)
            {
                FieldInfo field = type.GetField(dic.Key);
                Component com = t.GetComponent(field.FieldType.FullName);
                field.SetValue(objCom, com);
            }
            else
            {
                Debug.LogError("can not found:" + dic.Value);
            }
        }
        foreach (KeyValuePair<string, string> dic in dicMonoArr)
        {
            // The value is split on spaces, the separator GetDataStringForMonoArr writes.
            string[] arrCompent = dic.Value.Split(' ');
            FieldInfo field = type.GetField(dic.Key);
            if (arrCompent != null && arrCompent.Length > 0)
            {
                // Arrays are created through their int-length constructor, sized to the ID count
                // and filled by index, so an element whose component is not found stays null.
                // Lists come from the parameterless constructor and grow through Add.
                if (field.FieldType.BaseType == typeof(Array))
                {
                    ConstructorInfo arrayCreator = field.FieldType.GetConstructor(new Type[] { typeof(int) });
                    object result = arrayCreator.Invoke(new System.Object[] { arrCompent.Length });
                    Type realType = field.FieldType.GetElementType();
                    MethodInfo arrSet = field.FieldType.GetMethod("SetValue", new Type[] { typeof(object), typeof(int) });
                    for (int i = 0; i < arrCompent.Length; i++)
                    {
                        Transform t = GetTransformById(m_curRoot, arrCompent[i]);
                        if (t != null)
                        {
                            if (realType.Equals(typeof(GameObject)))
                            {
                                arrSet.Invoke(result, new System.Object[] { t.gameObject, i });
                            }
                            else
                            {
                                arrSet.Invoke(result, new System.Object[] { t.GetComponent(realType.FullName), i });
                            }
                        }
                        else
                        {
                            Debug.LogError("can not found:" + arrCompent[i]);
                        }
                    }
                    field.SetValue(objCom, result);
                }
                else
                {
                    ConstructorInfo listCreator = field.FieldType.GetConstructor(new Type[] { });
                    object result = listCreator.Invoke(null);
                    Type realType = field.FieldType.GetGenericArguments()[0];
                    MethodInfo listSet = field.FieldType.GetMethod("Add", new Type[] { realType });
                    for (int i = 0; i < arrCompent.Length; i++)
                    {
                        Transform t = GetTransformById(m_curRoot, arrCompent[i]);
                        if (t != null)
                        {
                            if (realType.Equals(typeof(GameObject)))
                            {
                                listSet.Invoke(result, new System.Object[] {t.gameObject });
                            }
                            else
                            {
                                listSet.Invoke(result, new System.Object[] { t.GetComponent(realType.FullName) });
                            }
                        }
                        else
                        {
                            Debug.LogError("can not found:" + arrCompent[i]);
                        }
                    }
                    field.SetValue(objCom, result);
                }
            }
        }
    }
    /// <summary>
    /// 获得所有的transform 映射表
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="root"></param>
    public static void GetTransformDic(Dictionary<string, Transform> dic, Transform root)
    {
        // Adds root and, recursively, its descendants keyed by name. A repeated name is logged and
        // that transform's whole subtree is skipped, so the first object with a given name wins.
        if (dic.ContainsKey(root.name))
        {
            Debug.LogError(string.Format("same key \"{0}\" in transform", root.name));
            return;

        }
        dic.Add(root.name, root);
        foreach (Transform t in root)
        {
            GetTransformDic(dic, t);
        }

    }
    /// <summary>
    /// Splits data.data into "name:value:code" entries and keeps those whose code, parsed as a
    /// byte, shares a bit with the type mask. Entries with fewer than three parts are skipped. A
    /// value must not contain ',' or ':', since both act as separators here.
    /// </summary>
    static Dictionary<string, string> GetFieldDic(ScriptData data, int type)
    {
        Dictionary<string, string> monoDic = new Dictionary<string, string>();
        string[] arrData = data.data.Split(',');
        foreach (string element in arrData)
        {
            string[] arrDataInfo = element.Split(':');
            if (arrDataInfo.Length > 2 && (byte.Parse(arrDataInfo[2]) & type) != 0)
            {
                monoDic.Add(arrDataInfo[0], arrDataInfo[1]);
            }
        }
        return monoDic;
    }

    /// <summary>
    /// True when test starts with any excluded folder name, so "Sounds/x" matches "Sounds". The
    /// check is a plain string prefix.
    /// </summary>
    public static bool ContainsExclude(string test)
    {
        foreach (string folder in SetFolderExclude)
        {

            if (test.StartsWith(folder.Replace("Assets/Resources/", string.Empty)))
                return true;
        }
        return false;
    }
    /// <summary>
    /// Parses data as the integer id GetDataString wrote, then deserializes the bytes stored under
    /// that id in m_fieldData.
    /// </summary>
    static object GetValue(string data)
    {
        string result = string.Empty;
        object atr = null;

        IFormatter format = new BinaryFormatter();
        using (MemoryStream stream = new MemoryStream())
        {
            byte[] arrData = m_fieldData.m_dicIdForData[int.Parse(data)];
            stream.Write(arrData, 0, arrData.Length);
            stream.Position = 0;
            stream.Seek(0, SeekOrigin.Begin);
            atr = format.Deserialize(stream);
        }
        return atr;
    }
    /// <summary>
    /// Destroys the filtered components of go and all its descendants. Passing true to
    /// DestroyImmediate also permits destroying them on assets such as prefabs.
    /// </summary>
    static void RemoveScript(GameObject go)
    {
        Component[] arrCom = GetAllComponent(go, true, false);
        foreach (Component component in arrCom)
        {
            GameObject.DestroyImmediate(component, true);
        }
    }
    /// <summary>
    /// Forces a full garbage collection before each object's components are removed.
    /// </summary>
    static void RemoveScript(GameObject[] arrGo)
    {

        foreach (GameObject g in arrGo)
        {
            GC.Collect( GC.MaxGeneration, GCCollectionMode.Forced);
            RemoveScript(g);
        }
    }
    /// <summary>
    /// Short type names that Filtrate drops. Static field initializers run before the static
    /// constructor, so the set exists when the constructor fills it.
    /// </summary>
    static HashSet<string> SetComponentExclude = new  HashSet<string>();
    /// <summary>
    /// Fills the exclusion set with fixed names, plus the part before the first '.' of each .cs
    /// file directly inside the two plugin folders. Both folders must exist when the class is first
    /// used, because GetFiles throws on a missing directory and the error surfaces as a type
    /// initialization failure.
    /// </summary>
    static ScriptMgr()
    {
        SetComponentExclude.Add("BorderedTilingSpriteMesh");
        SetComponentExclude.Add("BTButton");
        SetComponentExclude.Add("UIActionBtn");
        SetComponentExclude.Add("UIBtnChangePanel");
        SetComponentExclude.Add("UIBtnLoadScene");
        SetComponentExclude.Add("UIBtnWWW");
        SetComponentExclude.Add("UIButton");
        SetComponentExclude.Add("UIButton3D");
        SetComponentExclude.Add("UIListButton");
        SetComponentExclude.Add("UIListItem");
        SetComponentExclude.Add("UIListItemContainer");
        SetComponentExclude.Add("UIPanelTab");
        SetComponentExclude.Add("UIProgressBar");
        SetComponentExclude.Add("UIRadioBtn");
        SetComponentExclude.Add("UIRadioBtn3D");
        SetComponentExclude.Add("UIScrollList");
        SetComponentExclude.Add("UISlider");
        SetComponentExclude.Add("UIStateToggleBtn");
        SetComponentExclude.Add("UIStateToggleBtn3D");
        SetComponentExclude.Add("UITextField");
        SetComponentExclude.Add("UIVirtualScreen");
        SetComponentExclude.Add("UIBistateInteractivePanel");
        SetComponentExclude.Add("UIInteractivePanel");
        SetComponentExclude.Add("UIManager");
        SetComponentExclude.Add("UIPanel");
        SetComponentExclude.Add("UIPanelManager");
        SetComponentExclude.Add("AutoSpriteControlBase");
        SetComponentExclude.Add("ControlBase");
        SetComponentExclude.Add("EZDragDropHelper");
        SetComponentExclude.Add("IControl");
        SetComponentExclude.Add("IKeyFocusable");
        SetComponentExclude.Add("IPackableControl");
        SetComponentExclude.Add("IUIContainer");
        SetComponentExclude.Add("IUIObject");
        SetComponentExclude.Add("UIPanelBase");
        SetComponentExclude.Add("UIScrollKnob");
        SetComponentExclude.Add("BuildingHeartBeat");
        string[] arrDir = {EXCLUDE_DIR1,EXCLUDE_DIR2};
        foreach (string s in arrDir)
        {
            DirectoryInfo dir = new DirectoryInfo(s);
            FileInfo[] fileInfo = dir.GetFiles();
            foreach (FileInfo file in fileInfo)
            {
                if (file.Extension.Equals(".cs"))
                {
                    SetComponentExclude.Add(file.Name.Split('.')[0]);
                }
            }
        }
    }
    /// <summary>
    /// 过滤掉不需要保存相关数据的组件数据
    /// </summary>
    /// <param name="arr">Arr.</param>
    public static Component[] Filtrate(Component[] arr)
    {
        // Keeps a component only if it is not null, its full type name passes BShouldIgnore, and
        // its short type name is not in SetComponentExclude. Input order is preserved.
        List<Component> listCom = new List<Component>();
        foreach (Component com in arr)
        {
            if (com == null)
            {
                continue;
            }
            string fullNameType = com.GetType().FullName;
            string typeName = com.GetType().Name;
            if (BShouldIgnore(fullNameType)
               )
            {
                continue;
            }
            if (SetComponentExclude.Contains(typeName))
            {
                continue;
            }

            listCom.Add(com);
        }

        return listCom.ToArray();
    }

    /// <summary>
    /// Plain substring test, so it matches engine types such as UnityEngine.Transform and any type
    /// name that contains either word anywhere.
    /// </summary>
    public static bool BShouldIgnore(string fullName)
    {
        return fullName.Contains("UnityEngine") || fullName.Contains("UnityEditor");
    }

}
