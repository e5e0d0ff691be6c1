// Stand-in for the namespaces of outside libraries that game files name in a `using` but take nothing
// from (the libraries are absent), so those lines compile. An empty namespace is seen only inside its own
// assembly, so this file is compiled into the game (Assembly-CSharp.csproj), not into Plugins.
namespace AnimationOrTween { }                       // NGUI
namespace AssetBundles { }                           // Unity's AssetBundle manager sample
namespace BehaviourMachine { }
namespace BestHTTP { }
namespace CodeStage.AntiCheat.ObscuredTypes { }      // Anti-Cheat Toolkit
namespace Coffee.UIExtensions { }
namespace ExitGames.Client.Photon.LoadBalancing { }  // Photon
namespace Fabric { }
namespace IFacebook { }                              // Facebook SDK (older)
namespace FlatBuffers { }
namespace HutongGames.PlayMaker { }
namespace JsonFx.Json { }
namespace MadLevelManagement { }
namespace PathologicalGames { }                      // PoolManager
namespace Pathfinding { }                            // A* Pathfinding Project
namespace ProtocolBuffers.LuaProtocol { }
namespace Proto.LuaProtocol { }
namespace SimpleJson { }
namespace UnityForms { }
namespace Vectrosity { }
