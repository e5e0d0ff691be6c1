/*
 * In edit mode, turning on IsGenerate makes the next Update run one generation pass. The pass uses
 * reflection to collect the public top-level non-generic types of the Assembly-CSharp assembly
 * that are neither enums nor interfaces, removes those rejected by the name filter, and writes a
 * C# source file. That file declares TypesConstants.GetType, a switch from each full type name
 * string to its typeof. Names that are not in the list give an error log and null at run time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// TypesConstants.cs 생성기   
/// 이름으로 판단하여 사용중인 클래스가 아닌 경우 생성에서 제외
/// </summary>
[ExecuteInEditMode]//에디터모드에서 실행할 수 있다.
public class TypesConstantsGenerator : MonoBehaviour
{
    /// <summary>
    /// Set this in the Inspector to request generation.
    /// </summary>
    public bool IsGenerate = false;
    static Dictionary<string, int> typeHash = new Dictionary<string, int>();

          
    void Update()
    {
        // The flag is cleared after Generate returns, so each toggle produces exactly one pass and
        // one file write.
        if (IsGenerate == true)
        {
            Generate();
            IsGenerate = false;
        }
    }

    public void Generate()
    {
        List<string> result = GetTypeList();
        CreateFile(result);
    }

    List<string> GetTypeList()
    {

        List<string> typeList = new List<string>();
        System.Reflection.Assembly[] assemblyArray = AppDomain.CurrentDomain.GetAssemblies();

        for (int i = 0; i < assemblyArray.Length; i++)
        {
            // Only the assembly named Assembly-CSharp is scanned; types in every other loaded
            // assembly are ignored.
            if (assemblyArray[i].GetName().Name == "Assembly-CSharp")
            {
                Type[] exportedTypeArray = assemblyArray[i].GetExportedTypes();
                for (int j = 0; j < exportedTypeArray.Length; j++)
                {
                    //일반화된 타입은 제외
                    if (exportedTypeArray[j].IsGenericType == true) continue;
                    //인라인 클래스는 제외
                    if (exportedTypeArray[j].DeclaringType != null) continue;
                    //pulic클래스만, enum,인터페이스는 제외
                    if (exportedTypeArray[j].IsNotPublic == true || exportedTypeArray[j].IsEnum == true || exportedTypeArray[j].IsInterface == true) continue;
                    //필터걸리는 것 제외
                    if (CheckNameFilter(exportedTypeArray[j].Name) == true) continue;

                    // FullName includes the namespace, for example UIConstants.UIInventoryInfo, so
                    // the generated case label and the typeof both use the qualified name.
                    typeList.Add(exportedTypeArray[j].FullName);

                }
            }
        }

        return typeList;
    }

    /// <summary>
    /// Returns true to exclude a type. Explicit names are checked first, then the prefix rules,
    /// then the keywords. UIConst is excluded because it is listed, even though it starts with
    /// "UI". UIInventoryManager is kept by the "UI" prefix, but ItemManager is excluded by
    /// "Manager". LItemInfo is excluded by "Info", TypesConstantsGenerator by "Constants", and
    /// DFont is kept.
    /// </summary>
    bool CheckNameFilter(string name)
    {
        switch (name)
        {
            // Breaks out of the switch to the final return false, so this type is always kept.
            case "SmoothVector3":
                break;
            case "DestroyThisTimed":
            case "HotweenTest":
            case "MonsterTest":
            case "Assets":
            case "PartyTest":
            case "TestUI":
            case "TestViewer":
            case "InputActionEvnet":
            case "CameraFade":
            case "CoroutineHandler":
            case "DataTable":
            case "HUDFPS":
            case "ReinitializeShader":
            case "SmoothCalculator":
            case "Step":
            case "TransmuteAlpha":
            case "TransSelector":
            case "TransparentSelector":
            case "BuildingConst":
            case "CreaturePrefabPath":
            case "ItemConst":
            case "TagConst":
            case "ResourcePrePath":
            case "SoundPath":
            case "Constans":
            case "AIRespawnPoint":
            case "GameCamera":
            case "StringReplace":
            case "FontReplace":
            case "Moneny":
            case "MultiDictionaryException":
            case "POINT":
            case "AssetBundleTag":
            case "P2PNetworkConst":
            case "ProtectedIntVal":
            case "ProtectedfloatVal":
            case "StringConst":
            case "UIConst":
            case "UIInventoryInfo":
            case "FpsText":
            case "InTimeChecker":
            case "ParticleTimeCheker":
            case "Product":
            case "TacticTerms":
            case "MonsterTactic":
            case "TacticSet":
            case "TimedUpdater":
            case "VillageOnGUI":
            case "CameraStartMoving":
            case "PositionChecker":
            case "ActorValueDetector":
            case "ActorDamageCalculateValue":
            case "MapCulling":
            case "P2PInvokePassive":
            case "P2PAreaSmash":
            case "P2PAreaSuperSmash":
            case "P2PShield":
            case "P2PDrain":
            case "P2PShockWave":
            case "P2PTornado":
            case "RootParticle":
            case "SimpleParticle":
            case "Passive":
            case "InvokePassive":
            case "AreaSmash":
            case "AreaSuperSmash":
            case "SimpleEffect":
            case "TraceObject":
            case "MentConditionOperator":
            case "MentCondition_Base":
            case "MentCondition_ObjectHp":
            case "FollowCameraPointer":
            case "CollisionTrigger":
            case "AppSecureListener":
            case "CPQListener":
            case "AssetBundleData":
            case "AsyncActionBase":
            case "AsyncActionManger":
            case "AuctionEmploySearchOption":
            case "AuctionItemSearchOption":
            case "BlackMarketRegulator":
            case "ChatColor":
            case "ChatChecker":
            case "ChatParsser":
            case "ChatLogList":
            case "ChatUtil":
            case "CommunicationTimeStamp":
            case "ExceptionHandler":
            case "InterectionObjectSelecter":
            case "DropItemCode":
            case "MaterialItemAppearanceLocator":
            case "MaterialItemAppearanceLocationSearcher":
            case "BossRelayPocket":
            case "PickChecker":
            case "FriendPartyProcess":
            case "ResourcePathGenerator":
            case "RuneConstantValue":
            case "Audio":
            case "TimeManipulator":
            case "UniqueCodeGenerater":
            case "NPCoupon":
            case "NPCouponItem":
            case "NPFriend":
            case "DataTransmuter":
            case "WebConstant":
            case "NetworkError":
            case "ChannelNetClient":
            case "Marshaler":
            case "PVPNetClient":
            case "WorldChatNetClient":
            case "WWW":
            case "WebCommunicator":
            case "BackgroundTextureMaximizer":
            case "CharacterSelectMain":
            case "CharacterSelectNew":
            case "CharacterSelector":
            case "IntroEntry":
            case "IntroMain":
            case "LoginMain":
            case "CheckNetworkConnection":
            case "SceneMainBase":
            case "IntroScene":
            case "LoginScene":
            case "CharacterSelectScene":
            case "MyVillageScene":
            case "FieldScene":
            case "RestartFieldScene":
            case "SquareScene":
            case "PvpFieldScene":
            case "TutorialFieldScene":
            case "SquareMain":
            case "CloudeRotateSystem":
            case "VillageMain":
            case "UGUIDirectLogin":
            case "BossRaidTest":
                {
                    return true;
                }
            // The keyword rules apply only to names that are not in the explicit list.
            default:
                // Keeps names whose first two characters are "UI", or whose first 16 characters
                // contain "DirectionObject", before the keyword test can exclude them.
                if ((name.Length >= 2 && name.Substring(0, 2).Contains("UI")) || (name.Length >= 16 && name.Substring(0, 16).Contains("DirectionObject"))) return false;

                // Contains is an ordinal, case-sensitive match anywhere in the name, so "Info"
                // excludes "LItemInfo" but not a name with "info" in lower case.
                if (name.Contains("C5") || name.Contains("Manager") || name.Contains("Controller") || name.Contains("State") || name.Contains("Constants") ||
                    name.Contains("Info") || name.Contains("Mode") || name.Contains("Quest") || name.Contains("Direction") || name.Contains("Protocol") ||
                    name.Contains("Event")) return true;
                break;
        }
        return false;
    }


    void CreateFile(List<string> typeList)
    {
        // FileMode.Create replaces any existing file at this path.
        string path = Application.persistentDataPath + "\\TypesConstants.cs";
        FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
        StreamWriter writer = new StreamWriter(fs, Encoding.UTF8);
        StringBuilder sb = new StringBuilder();

        sb.AppendLine("using System;");
        sb.AppendLine("public class TypesConstants{");
        sb.AppendLine("public static Type GetType(string typeName){");
        sb.AppendLine("switch(typeName){");
        // Each type adds one case label with its matching typeof, so two types with the same
        // FullName would produce a duplicate label.
        foreach (string type in typeList)
        {
            sb.AppendLine("case \"" + type + "\":");
            sb.AppendLine("return typeof(" + type + ");");
        }
        // Type names that are not in the list fall through to an error log and null.
        sb.AppendLine("default:");
        sb.AppendLine("UnityEngine.Debug.LogError(\"TypesConstants No Match Type at \" + typeName);");
        sb.AppendLine("return null;");

        sb.AppendLine("}");
        sb.AppendLine("}");
        sb.AppendLine("}");

        // 파일경로의 파일을 쓰고 닫는다.
        writer.Write(sb.ToString());
        writer.Close();
    }
    
}
