// Stand-in for the namespaces of outside libraries that game files name in a `using` but take nothing
// from (the libraries are absent), so those lines compile. A namespace exists in another assembly only
// through a public type, so each holds one empty marker, PluginNamespace, that nothing uses.
namespace AnimationOrTween { public static class PluginNamespace { } }                       // NGUI
namespace AssetBundles { public static class PluginNamespace { } }                           // Unity's AssetBundle manager sample
namespace BehaviourMachine { public static class PluginNamespace { } }
namespace BestHTTP { public static class PluginNamespace { } }
namespace CodeStage.AntiCheat.ObscuredTypes { public static class PluginNamespace { } }      // Anti-Cheat Toolkit
namespace Coffee.UIExtensions { public static class PluginNamespace { } }
namespace ExitGames.Client.Photon.LoadBalancing { public static class PluginNamespace { } }  // Photon
namespace Fabric { public static class PluginNamespace { } }
namespace Facebook.Unity { public static class PluginNamespace { } }                         // Facebook SDK
namespace IFacebook { public static class PluginNamespace { } }                              // Facebook SDK (older)
namespace FlatBuffers { public static class PluginNamespace { } }
namespace HutongGames.PlayMaker { public static class PluginNamespace { } }
namespace JsonFx.Json { public static class PluginNamespace { } }
namespace MadLevelManagement { public static class PluginNamespace { } }
namespace PathologicalGames { public static class PluginNamespace { } }                      // PoolManager
namespace Pathfinding { public static class PluginNamespace { } }                            // A* Pathfinding Project
namespace ProtocolBuffers.LuaProtocol { public static class PluginNamespace { } }
namespace Proto.LuaProtocol { public static class PluginNamespace { } }
namespace SimpleJson { public static class PluginNamespace { } }
namespace UnityForms { public static class PluginNamespace { } }
namespace Vectrosity { public static class PluginNamespace { } }
