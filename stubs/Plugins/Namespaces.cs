// Stand-in for the namespaces of outside libraries that game files name in a `using` but take nothing
// from (the libraries are absent): each is declared empty, with no types, so those lines compile.
namespace AnimationOrTween { }                       // NGUI
namespace AssetBundles { }                           // Unity's AssetBundle manager sample
namespace BehaviourMachine { }
namespace BestHTTP { }
namespace CodeStage.AntiCheat.ObscuredTypes { }      // Anti-Cheat Toolkit
namespace Coffee.UIExtensions { }
namespace ExitGames.Client.Photon.LoadBalancing { }  // Photon
namespace Fabric { }
namespace Facebook.Unity { }                         // Facebook SDK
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
