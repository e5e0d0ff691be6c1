/*
 * Decodes incoming network messages for a PVP session protocol and hands each one to a replaceable
 * handler delegate. ProcessReceivedMessage reads an RMI ID, picks one of 38 cases (IDs 4001 to
 * 4038), reads that call's arguments in a fixed order, and invokes the matching public delegate
 * field with the sender's HostID and a fresh RmiContext. Every handler field starts as a lambda
 * that returns false, so the stub reports a not-implemented warning until game code assigns a real
 * handler. Optional tracing and profiling hooks wrap each call, and unrecognised IDs rewind the
 * read offset and return false so the message is left for someone else.
 */
using System;
using System.Collections.Generic;
using Nettention.Proud;

namespace HSPVPC2C
{
#region Stub
/// <summary>
/// Members such as core, enableNotifyCallFromStub, enableStubProfiling, NotifyCallFromStub and
/// ShowUnknownHostIDWarning are not declared in this non-partial class, so they are inherited from
/// RmiStub; the base class calls ProcessReceivedMessage and GetRmiIDList.
/// </summary>
internal class Stub : Nettention.Proud.RmiStub
{
	#region Common
	#region RmiName declaration

	/// <summary>
	/// Each name is passed to the not-implemented warning, the call trace and the profiling
	/// summaries; the Nth constant in this list pairs with ID 4000 plus N, so RmiName_SpawnBuff,
	/// the twelfth, belongs to case 4012.
	/// </summary>
	private const string RmiName_SystemInfo = "SystemInfo";
	private const string RmiName_MapInfo = "MapInfo";
	private const string RmiName_SystemPVPInfo = "SystemPVPInfo";
	private const string RmiName_SystemLoadComplete = "SystemLoadComplete";
	private const string RmiName_HeroCompleteRegisterInfo = "HeroCompleteRegisterInfo";
	private const string RmiName_HeroCompletePuppet = "HeroCompletePuppet";
	private const string RmiName_HeroReadySkills = "HeroReadySkills";
	private const string RmiName_HeroCompleteReadySkills = "HeroCompleteReadySkills";
	private const string RmiName_SystemLoadingComplete = "SystemLoadingComplete";
	private const string RmiName_SystemStart = "SystemStart";
	private const string RmiName_SystemQuit = "SystemQuit";
	/// <summary>
	/// IDs 4012 to 4015 are the buff messages; the first three carry plain ints plus a position,
	/// while RemoteSetBuff carries a single BuffEvent.
	/// </summary>
	private const string RmiName_SpawnBuff = "SpawnBuff";
	private const string RmiName_HeroEatBuff = "HeroEatBuff";
	private const string RmiName_DeleteBuff = "DeleteBuff";
	private const string RmiName_RemoteSetBuff = "RemoteSetBuff";
	/// <summary>
	/// IDs 4016 to 4022 address objects, mostly keyed by a uniqCode int that comes first on the
	/// wire.
	/// </summary>
	private const string RmiName_ObjectSpawn = "ObjectSpawn";
	private const string RmiName_ObjectState = "ObjectState";
	private const string RmiName_ObjectAddHp = "ObjectAddHp";
	private const string RmiName_ObjectPosition = "ObjectPosition";
	private const string RmiName_ObjectDirection = "ObjectDirection";
	private const string RmiName_ObjectTakeBuff = "ObjectTakeBuff";
	private const string RmiName_ObjectTakeDamage = "ObjectTakeDamage";
	/// <summary>
	/// IDs 4023 to 4034 are player messages, and every one of them starts with a charSeq int.
	/// </summary>
	private const string RmiName_PlayerAttack = "PlayerAttack";
	private const string RmiName_PlayerSkill = "PlayerSkill";
	private const string RmiName_PlayerLinkedSkill = "PlayerLinkedSkill";
	private const string RmiName_PlayerAddMp = "PlayerAddMp";
	private const string RmiName_PlayerLevelUp = "PlayerLevelUp";
	private const string RmiName_PlayerBless = "PlayerBless";
	private const string RmiName_PlayerSmoothMove = "PlayerSmoothMove";
	private const string RmiName_PlayerRunDash = "PlayerRunDash";
	private const string RmiName_PlayerFever = "PlayerFever";
	private const string RmiName_PlayerInvokePassive = "PlayerInvokePassive";
	private const string RmiName_PlayerSpawnPet = "PlayerSpawnPet";
	private const string RmiName_PlayerFury = "PlayerFury";
	/// <summary>
	/// IDs 4035 to 4036 are monster messages and 4037 to 4038 are projectile messages; all four key
	/// the affected object by uniqCode.
	/// </summary>
	private const string RmiName_MonsterSpawn = "MonsterSpawn";
	private const string RmiName_MonsterTarget = "MonsterTarget";
	private const string RmiName_ProjectileCreate = "ProjectileCreate";
	private const string RmiName_ProjectileTarget = "ProjectileTarget";
	/// <summary>
	/// Holds the same text as RmiName_SystemInfo, the name of the lowest ID in the set, 4001.
	/// </summary>
	private const string RmiName_First = "SystemInfo";

	#endregion RmiName declaration

	#region Delegates' declaration



	/// <summary>
	/// Every handler signature starts with the sender's HostID and the per-message RmiContext, then
	/// lists the decoded arguments in the same order the matching case reads them; the bool result
	/// tells the stub whether the call was handled.
	/// </summary>
	public delegate bool SystemInfoDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, PVPNetManager.PVPUserInfo info , bool response );
	public delegate bool MapInfoDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int mapIdx );
	public delegate bool SystemPVPInfoDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int offense , int defense , PvpRewardInfo modeInfo );
	public delegate bool SystemLoadCompleteDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq );
	public delegate bool HeroCompleteRegisterInfoDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext);
	public delegate bool HeroCompletePuppetDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext);
	/// <summary>
	/// The list passed to this handler is the instance the marshaler built from the message, handed
	/// over as is.
	/// </summary>
	public delegate bool HeroReadySkillsDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, List<int> skillCodes );
	public delegate bool HeroCompleteReadySkillsDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext);
	public delegate bool SystemLoadingCompleteDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext);
	/// <summary>
	/// The case for 4010 reads this value as Int64, which is the same type as long, so no
	/// conversion happens between the read and the call.
	/// </summary>
	public delegate bool SystemStartDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, long serverTimeMs );
	public delegate bool SystemQuitDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext);
	public delegate bool SpawnBuffDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int objCode , int buffCode , UnityEngine.Vector3 position );
	public delegate bool HeroEatBuffDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int objCode , int buffCode );
	public delegate bool DeleteBuffDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int objCode , int buffCode );
	/// <summary>
	/// BuffEvent, NetBuffEvent and NetDamageEvent arguments are decoded by Proud.Marshaler
	/// overloads for those types rather than by the primitive reads.
	/// </summary>
	public delegate bool RemoteSetBuffDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, BuffEvent buff );
	public delegate bool ObjectSpawnDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int uniqCode , int pathKey , UnityEngine.Vector3 pos , UnityEngine.Vector3 dir , bool spawnByStageController );
	public delegate bool ObjectStateDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int uniqCode , int stateKey , UnityEngine.Vector3 pos , UnityEngine.Vector3 dir );
	public delegate bool ObjectAddHpDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int uniqCode , int delta );
	public delegate bool ObjectPositionDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int uniqCode , UnityEngine.Vector3 pos );
	public delegate bool ObjectDirectionDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int uniqCode , UnityEngine.Vector3 dir );
	public delegate bool ObjectTakeBuffDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, NetBuffEvent netevt );
	/// <summary>
	/// The float damage and bool critical travel ahead of the event object, so the handler receives
	/// them as separate values, not inside it.
	/// </summary>
	public delegate bool ObjectTakeDamageDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, float damage , bool critical , NetDamageEvent netevt );
	public delegate bool PlayerAttackDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq , int atkCount , UnityEngine.Vector3 pos , UnityEngine.Vector3 dir );
	public delegate bool PlayerSkillDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq , int skillCode , UnityEngine.Vector3 pos , UnityEngine.Vector3 dir , int etc );
	public delegate bool PlayerLinkedSkillDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq , int skillCode );
	public delegate bool PlayerAddMpDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq , int delta );
	public delegate bool PlayerLevelUpDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq , int levelType , int level );
	public delegate bool PlayerBlessDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq , int code , float value , int id );
	public delegate bool PlayerSmoothMoveDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq , UnityEngine.Vector3 pos , UnityEngine.Vector3 dir );
	public delegate bool PlayerRunDashDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq );
	public delegate bool PlayerFeverDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq );
	public delegate bool PlayerInvokePassiveDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq , int key , int code , List<int> args );
	public delegate bool PlayerSpawnPetDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq , UnityEngine.Vector3 pos , int petSeq , int uniqCode );
	public delegate bool PlayerFuryDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int charSeq , float value );
	public delegate bool MonsterSpawnDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int monCode , int uniqCode , UnityEngine.Vector3 pos , UnityEngine.Vector3 dir , bool minion , int buffCode );
	public delegate bool MonsterTargetDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int uniqCode , int targetUniqCode );
	public delegate bool ProjectileCreateDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int ownerUniqCode , int ctlIndex , int uniqCode );
	public delegate bool ProjectileTargetDelegate(Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext, int uniqCode , int targetUniqCode );

	#endregion Delegates' declaration

	#region Delegates' instance

	/// <summary>
	/// Both profiling hooks default to empty lambdas, so ProcessReceivedMessage can call them
	/// whenever enableStubProfiling is on without a null check; assign them to collect timings.
	/// </summary>
	public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = (Nettention.Proud.AfterRmiSummary summary) => {};
	public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = (Nettention.Proud.BeforeRmiSummary summary) => {};


	/// <summary>
	/// A handler left at this default returns false, which makes the dispatcher call
	/// core.ShowNotImplementedRmiWarning with the RMI name after every such message; game code
	/// replaces the field with a handler that returns true.
	/// </summary>
	public SystemInfoDelegate SystemInfo = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , PVPNetManager.PVPUserInfo info , bool response ) => false;
	public MapInfoDelegate MapInfo = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int mapIdx ) => false;
	public SystemPVPInfoDelegate SystemPVPInfo = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int offense , int defense , PvpRewardInfo modeInfo ) => false;
	public SystemLoadCompleteDelegate SystemLoadComplete = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq ) => false;
	public HeroCompleteRegisterInfoDelegate HeroCompleteRegisterInfo = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext ) => false;
	public HeroCompletePuppetDelegate HeroCompletePuppet = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext ) => false;
	/// <summary>
	/// Like every default here it ignores its arguments, so a HeroReadySkills message is read and
	/// discarded until a real handler is set.
	/// </summary>
	public HeroReadySkillsDelegate HeroReadySkills = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , List<int> skillCodes ) => false;
	public HeroCompleteReadySkillsDelegate HeroCompleteReadySkills = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext ) => false;
	public SystemLoadingCompleteDelegate SystemLoadingComplete = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext ) => false;
	public SystemStartDelegate SystemStart = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , long serverTimeMs ) => false;
	public SystemQuitDelegate SystemQuit = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext ) => false;
	public SpawnBuffDelegate SpawnBuff = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int objCode , int buffCode , UnityEngine.Vector3 position ) => false;
	public HeroEatBuffDelegate HeroEatBuff = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int objCode , int buffCode ) => false;
	public DeleteBuffDelegate DeleteBuff = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int objCode , int buffCode ) => false;
	/// <summary>
	/// Replacing one field affects only its own ID; each case calls exactly one delegate and no
	/// handler calls another.
	/// </summary>
	public RemoteSetBuffDelegate RemoteSetBuff = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , BuffEvent buff ) => false;
	public ObjectSpawnDelegate ObjectSpawn = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int uniqCode , int pathKey , UnityEngine.Vector3 pos , UnityEngine.Vector3 dir , bool spawnByStageController ) => false;
	public ObjectStateDelegate ObjectState = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int uniqCode , int stateKey , UnityEngine.Vector3 pos , UnityEngine.Vector3 dir ) => false;
	public ObjectAddHpDelegate ObjectAddHp = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int uniqCode , int delta ) => false;
	public ObjectPositionDelegate ObjectPosition = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int uniqCode , UnityEngine.Vector3 pos ) => false;
	public ObjectDirectionDelegate ObjectDirection = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int uniqCode , UnityEngine.Vector3 dir ) => false;
	/// <summary>
	/// Assignment is a plain field store, so the handler in the field when a message arrives is the
	/// one that runs for it.
	/// </summary>
	public ObjectTakeBuffDelegate ObjectTakeBuff = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , NetBuffEvent netevt ) => false;
	public ObjectTakeDamageDelegate ObjectTakeDamage = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , float damage , bool critical , NetDamageEvent netevt ) => false;
	public PlayerAttackDelegate PlayerAttack = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq , int atkCount , UnityEngine.Vector3 pos , UnityEngine.Vector3 dir ) => false;
	public PlayerSkillDelegate PlayerSkill = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq , int skillCode , UnityEngine.Vector3 pos , UnityEngine.Vector3 dir , int etc ) => false;
	public PlayerLinkedSkillDelegate PlayerLinkedSkill = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq , int skillCode ) => false;
	public PlayerAddMpDelegate PlayerAddMp = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq , int delta ) => false;
	public PlayerLevelUpDelegate PlayerLevelUp = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq , int levelType , int level ) => false;
	public PlayerBlessDelegate PlayerBless = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq , int code , float value , int id ) => false;
	public PlayerSmoothMoveDelegate PlayerSmoothMove = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq , UnityEngine.Vector3 pos , UnityEngine.Vector3 dir ) => false;
	public PlayerRunDashDelegate PlayerRunDash = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq ) => false;
	public PlayerFeverDelegate PlayerFever = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq ) => false;
	/// <summary>
	/// This is the only default besides HeroReadySkills that takes a List&lt;int&gt;, matching case
	/// 4032, which reads the list last.
	/// </summary>
	public PlayerInvokePassiveDelegate PlayerInvokePassive = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq , int key , int code , List<int> args ) => false;
	public PlayerSpawnPetDelegate PlayerSpawnPet = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq , UnityEngine.Vector3 pos , int petSeq , int uniqCode ) => false;
	public PlayerFuryDelegate PlayerFury = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int charSeq , float value ) => false;
	public MonsterSpawnDelegate MonsterSpawn = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int monCode , int uniqCode , UnityEngine.Vector3 pos , UnityEngine.Vector3 dir , bool minion , int buffCode ) => false;
	public MonsterTargetDelegate MonsterTarget = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int uniqCode , int targetUniqCode ) => false;
	public ProjectileCreateDelegate ProjectileCreate = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int ownerUniqCode , int ctlIndex , int uniqCode ) => false;
	public ProjectileTargetDelegate ProjectileTarget = ( Nettention.Proud.HostID remote , Nettention.Proud.RmiContext rmiContext , int uniqCode , int targetUniqCode ) => false;

	#endregion Delegates' instance

	#region Constructor

	/// <summary>
	/// Does nothing; all state is set up by the field initializers above.
	/// </summary>
	public Stub()
	{
	}

	#endregion Constructor

	#region ProcessReceivedMessage

	/// <summary>
	/// Returns true when the message carried one of this stub's IDs and was decoded and dispatched,
	/// even if the handler itself returned false; returns false with the read offset restored when
	/// the ID could not be read or is not one of 4001 to 4038.
	/// </summary>
	public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
	{
		// The sender's HostID is passed to every handler and recorded in each profiling summary.
		HostID remote = pa.RemoteHostID;
		// A message with no sender ID only triggers a warning; decoding and dispatch still go
		// ahead with HostID_None as the remote.
		if( remote == HostID.HostID_None )
		{
			ShowUnknownHostIDWarning(remote);
		}

		// All reads in the cases below advance this message's read offset in sequence.
		Message __msg = pa.ReadOnlyMessage;
		// The offset is saved before the ID is read, so both failure paths can put it back and
		// leave the message as it was received.
		int __msgOffset = __msg.ReadOffset;
		RmiID rmiID = RmiID.RmiID_None;
		// If even the ID cannot be read, nothing has been decoded, so the offset is rewound and
		// false is returned.
		if (!__msg.Read( out rmiID ))
		{
			__msg.ReadOffset = __msgOffset;
			return false ;
		}

		// The enum is cast to uint so the cases can be written as plain numbers from 4001 to 4038.
		switch(((uint)(rmiID)))
		{
			// ID 4001 carries a PVPNetManager.PVPUserInfo followed by a bool; the message is a
			// plain sequential byte stream with no field tags, so the reads must stay in the order
			// the sender wrote them.
			case (uint)(4001):
				{
					// A new context is built for every message, copying sender, relay flag, host
					// tag and the encryption and compression modes from the received packet, so
					// each handler sees only the settings of its own message.
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					PVPNetManager.PVPUserInfo info;
					// The Proud.Marshaler overload for this type reads the whole user-info value
					// before the bool that follows it.
					Proud.Marshaler.Read(__msg, out info);
					bool response;
					Marshaler.Read(__msg, out response);

					
					// Called only after every argument is consumed, so it sees the read offset at
					// the end of this call's payload and can report under this RMI's name.
					core.PostCheckReadMessage(__msg, RmiName_SystemInfo);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						// Each argument is appended as its ToString text plus a comma; with
						// response true, the string ends in "True," after the info text and its
						// comma.
						String argsStr = String.Empty;
						argsStr += info.ToString() + ",";
						argsStr += response.ToString() + ",";
						// The literal "SystemInfo" has the same value as RmiName_SystemInfo, so
						// the trace name matches the other cases' constant-based names.
						NotifyCallFromStub((RmiID)4001, "SystemInfo", argsStr);
					}


					if(enableStubProfiling)
					{
						// The before-summary carries only ID, name, host and tag; elapsed time is
						// added only to the after-summary.
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4001;
						____s.rmiName = "SystemInfo";
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					// The start time is taken whether or not profiling is on, so the later
					// subtraction always has a value to use.
					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The handler runs synchronously on the caller's thread, and the stub does not
					// continue until it returns.
					bool __fired = SystemInfo( 
						remote , rmiContext , info , response
					);


					// A false result does not change what ProcessReceivedMessage returns; it only
					// triggers the warning.
					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning("SystemInfo");
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4001;
						____s.rmiName = "SystemInfo";
						____s.hostID = remote;
						____s.hostTag = hostTag;
						// Elapsed time covers the handler call and the optional warning; a start
						// of 1000 ms and an end of 1007 ms record 7.
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				// Breaking out leads to the final return true, marking the message as consumed.
				break;
			// ID 4002 carries one int, mapIdx; with mapIdx 7, the trace argument text is "7,".
			case (uint)(4002):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int mapIdx;
					// A primitive int read; it uses the Marshaler overload, whereas custom types
					// below go through Proud.Marshaler.
					Marshaler.Read(__msg, out mapIdx);

					
					core.PostCheckReadMessage(__msg, RmiName_MapInfo);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += mapIdx.ToString() + ",";
						// From this case on, the trace and profiling names come from the RmiName
						// constants, so renaming a constant renames the reports.
						NotifyCallFromStub((RmiID)4002, RmiName_MapInfo, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4002;
						____s.rmiName = RmiName_MapInfo;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					// The timestamp is taken after the before-hook returns, so time spent in
					// BeforeRmiInvocation is not counted.
					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					bool __fired = MapInfo( 
						remote , rmiContext , mapIdx
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_MapInfo);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4002;
						____s.rmiName = RmiName_MapInfo;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4003 carries offense and defense ints and then a PvpRewardInfo; with offense 3
			// and defense 5, the trace text starts "3,5," before the reward info's own text.
			case (uint)(4003):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int offense;
					Marshaler.Read(__msg, out offense);
					int defense;
					Marshaler.Read(__msg, out defense);
					PvpRewardInfo modeInfo;
					// The reward info is read last, so any change to its layout on the sender side
					// shifts only this final read.
					Proud.Marshaler.Read(__msg, out modeInfo);

					
					core.PostCheckReadMessage(__msg, RmiName_SystemPVPInfo);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += offense.ToString() + ",";
						argsStr += defense.ToString() + ",";
						argsStr += modeInfo.ToString() + ",";
						NotifyCallFromStub((RmiID)4003, RmiName_SystemPVPInfo, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4003;
						____s.rmiName = RmiName_SystemPVPInfo;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The handler receives offense, defense and modeInfo in wire order after the
					// two standard leading parameters.
					bool __fired = SystemPVPInfo( 
						remote , rmiContext , offense , defense , modeInfo
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_SystemPVPInfo);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4003;
						____s.rmiName = RmiName_SystemPVPInfo;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4004 carries a single charSeq int; charSeq 42 gives the trace text "42,".
			case (uint)(4004):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);

					
					core.PostCheckReadMessage(__msg, RmiName_SystemLoadComplete);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						NotifyCallFromStub((RmiID)4004, RmiName_SystemLoadComplete, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4004;
						____s.rmiName = RmiName_SystemLoadComplete;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// Only the decoded charSeq and the context are passed on; the message itself
					// is not available to the handler.
					bool __fired = SystemLoadComplete( 
						remote , rmiContext , charSeq
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_SystemLoadComplete);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4004;
						____s.rmiName = RmiName_SystemLoadComplete;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4005 has no arguments, so nothing is read between building the context and the
			// post-read check.
			case (uint)(4005):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					
					// With no reads before it, this check sees the offset straight after the RMI
					// ID.
					core.PostCheckReadMessage(__msg, RmiName_HeroCompleteRegisterInfo);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						// For argument-free calls no text is appended, so the trace receives the
						// untouched initial string.
						String argsStr = String.Empty;
						NotifyCallFromStub((RmiID)4005, RmiName_HeroCompleteRegisterInfo, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4005;
						____s.rmiName = RmiName_HeroCompleteRegisterInfo;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The handler receives only the remote and the context.
					bool __fired = HeroCompleteRegisterInfo( 
						remote , rmiContext
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroCompleteRegisterInfo);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4005;
						____s.rmiName = RmiName_HeroCompleteRegisterInfo;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4006 also has no arguments and follows the same path as 4005 under its own ID and
			// name.
			case (uint)(4006):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					
					core.PostCheckReadMessage(__msg, RmiName_HeroCompletePuppet);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						NotifyCallFromStub((RmiID)4006, RmiName_HeroCompletePuppet, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4006;
						____s.rmiName = RmiName_HeroCompletePuppet;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The result is checked, like every case, even though there is no payload to
					// report on.
					bool __fired = HeroCompletePuppet( 
						remote , rmiContext
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroCompletePuppet);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4006;
						____s.rmiName = RmiName_HeroCompletePuppet;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4007 carries one List<int> of skill codes, decoded whole by Proud.Marshaler.
			case (uint)(4007):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					List<int> skillCodes;
					// After this read the offset sits past every element of the list, which is
					// where the post-read check expects it.
					Proud.Marshaler.Read(__msg, out skillCodes);

					
					core.PostCheckReadMessage(__msg, RmiName_HeroReadySkills);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += skillCodes.ToString() + ",";
						NotifyCallFromStub((RmiID)4007, RmiName_HeroReadySkills, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4007;
						____s.rmiName = RmiName_HeroReadySkills;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The handler gets the list object produced by the read above.
					bool __fired = HeroReadySkills( 
						remote , rmiContext , skillCodes
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroReadySkills);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4007;
						____s.rmiName = RmiName_HeroReadySkills;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4008 has no arguments and is handled exactly like 4005 apart from ID and name.
			case (uint)(4008):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					
					core.PostCheckReadMessage(__msg, RmiName_HeroCompleteReadySkills);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						NotifyCallFromStub((RmiID)4008, RmiName_HeroCompleteReadySkills, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4008;
						____s.rmiName = RmiName_HeroCompleteReadySkills;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					bool __fired = HeroCompleteReadySkills( 
						remote , rmiContext
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroCompleteReadySkills);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4008;
						____s.rmiName = RmiName_HeroCompleteReadySkills;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4009 has no arguments; its name differs from SystemLoadComplete (4004), which
			// does carry a charSeq, so the two must not be swapped.
			case (uint)(4009):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					
					core.PostCheckReadMessage(__msg, RmiName_SystemLoadingComplete);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						NotifyCallFromStub((RmiID)4009, RmiName_SystemLoadingComplete, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4009;
						____s.rmiName = RmiName_SystemLoadingComplete;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// Like the other argument-free calls, the handler cannot tell messages apart
					// except by remote and context.
					bool __fired = SystemLoadingComplete( 
						remote , rmiContext
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_SystemLoadingComplete);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4009;
						____s.rmiName = RmiName_SystemLoadingComplete;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4010 carries one 64-bit value, serverTimeMs; a value of 1700 gives the trace text
			// "1700,".
			case (uint)(4010):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 serverTimeMs;
					// The Int64 overload reads the whole 64-bit value; reading it as an int would
					// leave bytes behind and shift nothing else, since it is the only argument.
					Marshaler.Read(__msg, out serverTimeMs);

					
					core.PostCheckReadMessage(__msg, RmiName_SystemStart);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += serverTimeMs.ToString() + ",";
						NotifyCallFromStub((RmiID)4010, RmiName_SystemStart, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4010;
						____s.rmiName = RmiName_SystemStart;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The handler receives the value exactly as read, with no adjustment for local
					// time.
					bool __fired = SystemStart( 
						remote , rmiContext , serverTimeMs
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_SystemStart);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4010;
						____s.rmiName = RmiName_SystemStart;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4011 has no arguments.
			case (uint)(4011):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					
					core.PostCheckReadMessage(__msg, RmiName_SystemQuit);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						NotifyCallFromStub((RmiID)4011, RmiName_SystemQuit, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4011;
						____s.rmiName = RmiName_SystemQuit;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The quit handler is dispatched the same way as every other call; the stub
					// itself keeps no session state to tear down.
					bool __fired = SystemQuit( 
						remote , rmiContext
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_SystemQuit);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4011;
						____s.rmiName = RmiName_SystemQuit;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4012 carries objCode, buffCode and a Vector3 position in that order; since both
			// leading values are ints, swapping their reads would silently exchange them rather
			// than fail.
			case (uint)(4012):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int objCode;
					Marshaler.Read(__msg, out objCode);
					int buffCode;
					Marshaler.Read(__msg, out buffCode);
					UnityEngine.Vector3 position;
					// The position is a UnityEngine.Vector3 decoded by its Proud.Marshaler
					// overload.
					Proud.Marshaler.Read(__msg, out position);

					
					core.PostCheckReadMessage(__msg, RmiName_SpawnBuff);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						// With objCode 9 and buffCode 2, the trace text starts "9,2," followed by
						// the vector's ToString text and a comma.
						argsStr += objCode.ToString() + ",";
						argsStr += buffCode.ToString() + ",";
						argsStr += position.ToString() + ",";
						NotifyCallFromStub((RmiID)4012, RmiName_SpawnBuff, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4012;
						____s.rmiName = RmiName_SpawnBuff;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					bool __fired = SpawnBuff( 
						remote , rmiContext , objCode , buffCode , position
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_SpawnBuff);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4012;
						____s.rmiName = RmiName_SpawnBuff;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4013 carries objCode then buffCode, two ints with no position.
			case (uint)(4013):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int objCode;
					Marshaler.Read(__msg, out objCode);
					int buffCode;
					Marshaler.Read(__msg, out buffCode);

					
					core.PostCheckReadMessage(__msg, RmiName_HeroEatBuff);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += objCode.ToString() + ",";
						argsStr += buffCode.ToString() + ",";
						NotifyCallFromStub((RmiID)4013, RmiName_HeroEatBuff, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4013;
						____s.rmiName = RmiName_HeroEatBuff;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// HeroEatBuff and DeleteBuff (4014) have identical argument lists, so only the
					// ID decides which handler runs.
					bool __fired = HeroEatBuff( 
						remote , rmiContext , objCode , buffCode
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroEatBuff);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4013;
						____s.rmiName = RmiName_HeroEatBuff;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4014 carries objCode then buffCode, read in the same layout as 4013.
			case (uint)(4014):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int objCode;
					Marshaler.Read(__msg, out objCode);
					int buffCode;
					Marshaler.Read(__msg, out buffCode);

					
					core.PostCheckReadMessage(__msg, RmiName_DeleteBuff);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += objCode.ToString() + ",";
						argsStr += buffCode.ToString() + ",";
						NotifyCallFromStub((RmiID)4014, RmiName_DeleteBuff, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4014;
						____s.rmiName = RmiName_DeleteBuff;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// Returning false here only raises the warning; the buff data has already been
					// read and is discarded.
					bool __fired = DeleteBuff( 
						remote , rmiContext , objCode , buffCode
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_DeleteBuff);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4014;
						____s.rmiName = RmiName_DeleteBuff;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4015 carries a single BuffEvent decoded as one value.
			case (uint)(4015):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					BuffEvent buff;
					Proud.Marshaler.Read(__msg, out buff);

					
					core.PostCheckReadMessage(__msg, RmiName_RemoteSetBuff);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						// The event's own ToString decides what appears in the trace for this
						// argument.
						argsStr += buff.ToString() + ",";
						NotifyCallFromStub((RmiID)4015, RmiName_RemoteSetBuff, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4015;
						____s.rmiName = RmiName_RemoteSetBuff;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					bool __fired = RemoteSetBuff( 
						remote , rmiContext , buff
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_RemoteSetBuff);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4015;
						____s.rmiName = RmiName_RemoteSetBuff;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4016 carries uniqCode, pathKey, pos, dir and spawnByStageController, the longest
			// argument list among the object messages.
			case (uint)(4016):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int uniqCode;
					Marshaler.Read(__msg, out uniqCode);
					int pathKey;
					Marshaler.Read(__msg, out pathKey);
					UnityEngine.Vector3 pos;
					Proud.Marshaler.Read(__msg, out pos);
					UnityEngine.Vector3 dir;
					Proud.Marshaler.Read(__msg, out dir);
					bool spawnByStageController;
					// The bool is read last; a sender that omits it would leave the read short,
					// and the post-read check runs right after.
					Marshaler.Read(__msg, out spawnByStageController);

					
					core.PostCheckReadMessage(__msg, RmiName_ObjectSpawn);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += uniqCode.ToString() + ",";
						argsStr += pathKey.ToString() + ",";
						argsStr += pos.ToString() + ",";
						argsStr += dir.ToString() + ",";
						// A true flag appears in the trace as "True,"; with uniqCode 5 and pathKey
						// 1 the text starts "5,1,".
						argsStr += spawnByStageController.ToString() + ",";
						NotifyCallFromStub((RmiID)4016, RmiName_ObjectSpawn, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4016;
						____s.rmiName = RmiName_ObjectSpawn;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// All five decoded values are passed in wire order after remote and context.
					bool __fired = ObjectSpawn( 
						remote , rmiContext , uniqCode , pathKey , pos , dir , spawnByStageController
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectSpawn);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4016;
						____s.rmiName = RmiName_ObjectSpawn;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4017 carries uniqCode, stateKey, then position and direction vectors.
			case (uint)(4017):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int uniqCode;
					Marshaler.Read(__msg, out uniqCode);
					int stateKey;
					Marshaler.Read(__msg, out stateKey);
					UnityEngine.Vector3 pos;
					Proud.Marshaler.Read(__msg, out pos);
					UnityEngine.Vector3 dir;
					// Position is read before direction; both are Vector3, so the order alone
					// keeps them apart.
					Proud.Marshaler.Read(__msg, out dir);

					
					core.PostCheckReadMessage(__msg, RmiName_ObjectState);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += uniqCode.ToString() + ",";
						argsStr += stateKey.ToString() + ",";
						argsStr += pos.ToString() + ",";
						argsStr += dir.ToString() + ",";
						NotifyCallFromStub((RmiID)4017, RmiName_ObjectState, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4017;
						____s.rmiName = RmiName_ObjectState;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The handler receives the state key together with the pose, so one message
					// carries both.
					bool __fired = ObjectState( 
						remote , rmiContext , uniqCode , stateKey , pos , dir
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectState);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4017;
						____s.rmiName = RmiName_ObjectState;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4018 carries uniqCode and a signed int delta; a delta of -30 appears in the trace
			// as "-30,".
			case (uint)(4018):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int uniqCode;
					Marshaler.Read(__msg, out uniqCode);
					int delta;
					Marshaler.Read(__msg, out delta);

					
					core.PostCheckReadMessage(__msg, RmiName_ObjectAddHp);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += uniqCode.ToString() + ",";
						argsStr += delta.ToString() + ",";
						NotifyCallFromStub((RmiID)4018, RmiName_ObjectAddHp, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4018;
						____s.rmiName = RmiName_ObjectAddHp;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The stub passes delta through unchanged; any clamping of the result is left
					// to the handler.
					bool __fired = ObjectAddHp( 
						remote , rmiContext , uniqCode , delta
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectAddHp);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4018;
						____s.rmiName = RmiName_ObjectAddHp;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4019 carries uniqCode and a position vector only.
			case (uint)(4019):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int uniqCode;
					Marshaler.Read(__msg, out uniqCode);
					UnityEngine.Vector3 pos;
					Proud.Marshaler.Read(__msg, out pos);

					
					core.PostCheckReadMessage(__msg, RmiName_ObjectPosition);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += uniqCode.ToString() + ",";
						argsStr += pos.ToString() + ",";
						NotifyCallFromStub((RmiID)4019, RmiName_ObjectPosition, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4019;
						____s.rmiName = RmiName_ObjectPosition;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// Position and direction (4020) travel as separate messages, so a handler for
					// one does not receive the other.
					bool __fired = ObjectPosition( 
						remote , rmiContext , uniqCode , pos
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectPosition);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4019;
						____s.rmiName = RmiName_ObjectPosition;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4020 carries uniqCode and a direction vector only.
			case (uint)(4020):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int uniqCode;
					Marshaler.Read(__msg, out uniqCode);
					UnityEngine.Vector3 dir;
					Proud.Marshaler.Read(__msg, out dir);

					
					core.PostCheckReadMessage(__msg, RmiName_ObjectDirection);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += uniqCode.ToString() + ",";
						argsStr += dir.ToString() + ",";
						NotifyCallFromStub((RmiID)4020, RmiName_ObjectDirection, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4020;
						____s.rmiName = RmiName_ObjectDirection;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The vector is handed over as read, without normalisation.
					bool __fired = ObjectDirection( 
						remote , rmiContext , uniqCode , dir
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectDirection);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4020;
						____s.rmiName = RmiName_ObjectDirection;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4021 carries a single NetBuffEvent.
			case (uint)(4021):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					NetBuffEvent netevt;
					Proud.Marshaler.Read(__msg, out netevt);

					
					core.PostCheckReadMessage(__msg, RmiName_ObjectTakeBuff);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						// Its trace text is whatever NetBuffEvent.ToString yields, followed by a
						// comma.
						argsStr += netevt.ToString() + ",";
						NotifyCallFromStub((RmiID)4021, RmiName_ObjectTakeBuff, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4021;
						____s.rmiName = RmiName_ObjectTakeBuff;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					bool __fired = ObjectTakeBuff( 
						remote , rmiContext , netevt
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectTakeBuff);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4021;
						____s.rmiName = RmiName_ObjectTakeBuff;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4022 carries a float damage, a bool critical and then a NetDamageEvent.
			case (uint)(4022):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					float damage;
					// The float read comes first; reading it with any other width would shift the
					// bool and event reads that follow.
					Marshaler.Read(__msg, out damage);
					bool critical;
					Marshaler.Read(__msg, out critical);
					NetDamageEvent netevt;
					Proud.Marshaler.Read(__msg, out netevt);

					
					core.PostCheckReadMessage(__msg, RmiName_ObjectTakeDamage);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						// With damage 12.5 and critical false, the trace text starts with the
						// float's text, then "False,".
						argsStr += damage.ToString() + ",";
						argsStr += critical.ToString() + ",";
						argsStr += netevt.ToString() + ",";
						NotifyCallFromStub((RmiID)4022, RmiName_ObjectTakeDamage, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4022;
						____s.rmiName = RmiName_ObjectTakeDamage;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The handler receives damage and critical alongside the event, in the order
					// they were read.
					bool __fired = ObjectTakeDamage( 
						remote , rmiContext , damage , critical , netevt
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectTakeDamage);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4022;
						____s.rmiName = RmiName_ObjectTakeDamage;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4023 carries charSeq, atkCount, position and direction.
			case (uint)(4023):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);
					int atkCount;
					Marshaler.Read(__msg, out atkCount);
					UnityEngine.Vector3 pos;
					Proud.Marshaler.Read(__msg, out pos);
					UnityEngine.Vector3 dir;
					Proud.Marshaler.Read(__msg, out dir);

					
					core.PostCheckReadMessage(__msg, RmiName_PlayerAttack);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						// With charSeq 3 and atkCount 2, the trace text starts "3,2," before the
						// two vectors.
						argsStr += atkCount.ToString() + ",";
						argsStr += pos.ToString() + ",";
						argsStr += dir.ToString() + ",";
						NotifyCallFromStub((RmiID)4023, RmiName_PlayerAttack, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4023;
						____s.rmiName = RmiName_PlayerAttack;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The stub passes atkCount through as read and keeps no count of its own
					// between messages.
					bool __fired = PlayerAttack( 
						remote , rmiContext , charSeq , atkCount , pos , dir
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerAttack);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4023;
						____s.rmiName = RmiName_PlayerAttack;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4024 carries charSeq, skillCode, position, direction and a trailing int etc.
			case (uint)(4024):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);
					int skillCode;
					Marshaler.Read(__msg, out skillCode);
					UnityEngine.Vector3 pos;
					Proud.Marshaler.Read(__msg, out pos);
					UnityEngine.Vector3 dir;
					Proud.Marshaler.Read(__msg, out dir);
					int etc;
					// etc is read after both vectors, so it is the final field of the payload.
					Marshaler.Read(__msg, out etc);

					
					core.PostCheckReadMessage(__msg, RmiName_PlayerSkill);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						argsStr += skillCode.ToString() + ",";
						argsStr += pos.ToString() + ",";
						argsStr += dir.ToString() + ",";
						argsStr += etc.ToString() + ",";
						NotifyCallFromStub((RmiID)4024, RmiName_PlayerSkill, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4024;
						____s.rmiName = RmiName_PlayerSkill;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// Seven parameters reach the handler: remote, context and the five decoded
					// values.
					bool __fired = PlayerSkill( 
						remote , rmiContext , charSeq , skillCode , pos , dir , etc
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerSkill);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4024;
						____s.rmiName = RmiName_PlayerSkill;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4025 carries charSeq and skillCode only, without the pose that 4024 includes.
			case (uint)(4025):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);
					int skillCode;
					Marshaler.Read(__msg, out skillCode);

					
					core.PostCheckReadMessage(__msg, RmiName_PlayerLinkedSkill);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						argsStr += skillCode.ToString() + ",";
						NotifyCallFromStub((RmiID)4025, RmiName_PlayerLinkedSkill, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4025;
						____s.rmiName = RmiName_PlayerLinkedSkill;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// Because the argument list is shorter, a handler written for PlayerSkill
					// cannot be assigned here; the delegate types differ.
					bool __fired = PlayerLinkedSkill( 
						remote , rmiContext , charSeq , skillCode
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerLinkedSkill);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4025;
						____s.rmiName = RmiName_PlayerLinkedSkill;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4026 carries charSeq and a signed int delta.
			case (uint)(4026):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);
					int delta;
					Marshaler.Read(__msg, out delta);

					
					core.PostCheckReadMessage(__msg, RmiName_PlayerAddMp);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						// A delta of 10 for charSeq 4 gives the trace text "4,10,".
						argsStr += delta.ToString() + ",";
						NotifyCallFromStub((RmiID)4026, RmiName_PlayerAddMp, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4026;
						____s.rmiName = RmiName_PlayerAddMp;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					bool __fired = PlayerAddMp( 
						remote , rmiContext , charSeq , delta
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerAddMp);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4026;
						____s.rmiName = RmiName_PlayerAddMp;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4027 carries charSeq, levelType and level, three ints in that order.
			case (uint)(4027):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);
					int levelType;
					Marshaler.Read(__msg, out levelType);
					int level;
					Marshaler.Read(__msg, out level);

					
					core.PostCheckReadMessage(__msg, RmiName_PlayerLevelUp);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						argsStr += levelType.ToString() + ",";
						argsStr += level.ToString() + ",";
						NotifyCallFromStub((RmiID)4027, RmiName_PlayerLevelUp, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4027;
						____s.rmiName = RmiName_PlayerLevelUp;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The two level values are passed separately, leaving their meaning to the
					// handler.
					bool __fired = PlayerLevelUp( 
						remote , rmiContext , charSeq , levelType , level
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerLevelUp);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4027;
						____s.rmiName = RmiName_PlayerLevelUp;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4028 carries charSeq, code, a float value and id; the float sits between ints, so
			// the read order decides which bytes become which value.
			case (uint)(4028):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);
					int code;
					Marshaler.Read(__msg, out code);
					float value;
					Marshaler.Read(__msg, out value);
					int id;
					Marshaler.Read(__msg, out id);

					
					core.PostCheckReadMessage(__msg, RmiName_PlayerBless);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						argsStr += code.ToString() + ",";
						argsStr += value.ToString() + ",";
						argsStr += id.ToString() + ",";
						NotifyCallFromStub((RmiID)4028, RmiName_PlayerBless, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4028;
						____s.rmiName = RmiName_PlayerBless;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The handler receives all four values in wire order.
					bool __fired = PlayerBless( 
						remote , rmiContext , charSeq , code , value , id
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerBless);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4028;
						____s.rmiName = RmiName_PlayerBless;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4029 carries charSeq, position and direction.
			case (uint)(4029):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);
					UnityEngine.Vector3 pos;
					Proud.Marshaler.Read(__msg, out pos);
					UnityEngine.Vector3 dir;
					Proud.Marshaler.Read(__msg, out dir);

					
					core.PostCheckReadMessage(__msg, RmiName_PlayerSmoothMove);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						argsStr += pos.ToString() + ",";
						argsStr += dir.ToString() + ",";
						NotifyCallFromStub((RmiID)4029, RmiName_PlayerSmoothMove, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4029;
						____s.rmiName = RmiName_PlayerSmoothMove;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// Each smooth-move message is dispatched on its own; the stub does no merging
					// or interpolation of successive positions.
					bool __fired = PlayerSmoothMove( 
						remote , rmiContext , charSeq , pos , dir
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerSmoothMove);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4029;
						____s.rmiName = RmiName_PlayerSmoothMove;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4030 carries only charSeq.
			case (uint)(4030):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);

					
					core.PostCheckReadMessage(__msg, RmiName_PlayerRunDash);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						NotifyCallFromStub((RmiID)4030, RmiName_PlayerRunDash, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4030;
						____s.rmiName = RmiName_PlayerRunDash;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					bool __fired = PlayerRunDash( 
						remote , rmiContext , charSeq
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerRunDash);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4030;
						____s.rmiName = RmiName_PlayerRunDash;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4031 carries only charSeq and shares its layout with 4030.
			case (uint)(4031):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);

					
					core.PostCheckReadMessage(__msg, RmiName_PlayerFever);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						NotifyCallFromStub((RmiID)4031, RmiName_PlayerFever, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4031;
						____s.rmiName = RmiName_PlayerFever;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					bool __fired = PlayerFever( 
						remote , rmiContext , charSeq
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerFever);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4031;
						____s.rmiName = RmiName_PlayerFever;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4032 carries charSeq, key, code and a List<int> args, the list read last.
			case (uint)(4032):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);
					int key;
					Marshaler.Read(__msg, out key);
					int code;
					Marshaler.Read(__msg, out code);
					List<int> args;
					// The list length is part of the encoded list itself, so its reading stops at
					// the end of the list, where the post-read check follows.
					Proud.Marshaler.Read(__msg, out args);

					
					core.PostCheckReadMessage(__msg, RmiName_PlayerInvokePassive);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						argsStr += key.ToString() + ",";
						argsStr += code.ToString() + ",";
						argsStr += args.ToString() + ",";
						NotifyCallFromStub((RmiID)4032, RmiName_PlayerInvokePassive, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4032;
						____s.rmiName = RmiName_PlayerInvokePassive;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The handler gets the three ints and the decoded list.
					bool __fired = PlayerInvokePassive( 
						remote , rmiContext , charSeq , key , code , args
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerInvokePassive);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4032;
						____s.rmiName = RmiName_PlayerInvokePassive;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4033 carries charSeq, a position, petSeq and uniqCode; here the vector sits
			// between the ints, unlike the other player messages where vectors follow the leading
			// ints.
			case (uint)(4033):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);
					UnityEngine.Vector3 pos;
					Proud.Marshaler.Read(__msg, out pos);
					int petSeq;
					// petSeq is read after the position, so moving this read above the vector
					// would misread both.
					Marshaler.Read(__msg, out petSeq);
					int uniqCode;
					Marshaler.Read(__msg, out uniqCode);

					
					core.PostCheckReadMessage(__msg, RmiName_PlayerSpawnPet);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						argsStr += pos.ToString() + ",";
						argsStr += petSeq.ToString() + ",";
						argsStr += uniqCode.ToString() + ",";
						NotifyCallFromStub((RmiID)4033, RmiName_PlayerSpawnPet, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4033;
						____s.rmiName = RmiName_PlayerSpawnPet;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// Handler arguments follow the wire order, with pos second among the decoded
					// values.
					bool __fired = PlayerSpawnPet( 
						remote , rmiContext , charSeq , pos , petSeq , uniqCode
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerSpawnPet);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4033;
						____s.rmiName = RmiName_PlayerSpawnPet;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4034 carries charSeq and a float value.
			case (uint)(4034):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int charSeq;
					Marshaler.Read(__msg, out charSeq);
					float value;
					Marshaler.Read(__msg, out value);

					
					core.PostCheckReadMessage(__msg, RmiName_PlayerFury);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += charSeq.ToString() + ",";
						// The float's text follows the charSeq text; charSeq 6 gives a trace
						// starting "6,".
						argsStr += value.ToString() + ",";
						NotifyCallFromStub((RmiID)4034, RmiName_PlayerFury, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4034;
						____s.rmiName = RmiName_PlayerFury;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					bool __fired = PlayerFury( 
						remote , rmiContext , charSeq , value
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerFury);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4034;
						____s.rmiName = RmiName_PlayerFury;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4035 carries monCode, uniqCode, position, direction, a minion bool and buffCode,
			// six values in all.
			case (uint)(4035):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int monCode;
					Marshaler.Read(__msg, out monCode);
					int uniqCode;
					Marshaler.Read(__msg, out uniqCode);
					UnityEngine.Vector3 pos;
					Proud.Marshaler.Read(__msg, out pos);
					UnityEngine.Vector3 dir;
					Proud.Marshaler.Read(__msg, out dir);
					bool minion;
					Marshaler.Read(__msg, out minion);
					int buffCode;
					// buffCode comes after the bool, so it is the last field of this payload.
					Marshaler.Read(__msg, out buffCode);

					
					core.PostCheckReadMessage(__msg, RmiName_MonsterSpawn);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += monCode.ToString() + ",";
						argsStr += uniqCode.ToString() + ",";
						argsStr += pos.ToString() + ",";
						argsStr += dir.ToString() + ",";
						// A true minion flag appears in the trace as "True," between the vectors
						// and buffCode.
						argsStr += minion.ToString() + ",";
						argsStr += buffCode.ToString() + ",";
						NotifyCallFromStub((RmiID)4035, RmiName_MonsterSpawn, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4035;
						____s.rmiName = RmiName_MonsterSpawn;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// All six decoded values are passed in wire order.
					bool __fired = MonsterSpawn( 
						remote , rmiContext , monCode , uniqCode , pos , dir , minion , buffCode
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_MonsterSpawn);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4035;
						____s.rmiName = RmiName_MonsterSpawn;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4036 carries the monster's uniqCode and the target's uniqCode, both ints.
			case (uint)(4036):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int uniqCode;
					Marshaler.Read(__msg, out uniqCode);
					int targetUniqCode;
					Marshaler.Read(__msg, out targetUniqCode);

					
					core.PostCheckReadMessage(__msg, RmiName_MonsterTarget);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += uniqCode.ToString() + ",";
						argsStr += targetUniqCode.ToString() + ",";
						NotifyCallFromStub((RmiID)4036, RmiName_MonsterTarget, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4036;
						____s.rmiName = RmiName_MonsterTarget;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The two ints are easy to swap; the first is the monster and the second the
					// target, matching the delegate's parameter names.
					bool __fired = MonsterTarget( 
						remote , rmiContext , uniqCode , targetUniqCode
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_MonsterTarget);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4036;
						____s.rmiName = RmiName_MonsterTarget;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4037 carries ownerUniqCode, ctlIndex and the new projectile's uniqCode.
			case (uint)(4037):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int ownerUniqCode;
					Marshaler.Read(__msg, out ownerUniqCode);
					int ctlIndex;
					Marshaler.Read(__msg, out ctlIndex);
					int uniqCode;
					Marshaler.Read(__msg, out uniqCode);

					
					core.PostCheckReadMessage(__msg, RmiName_ProjectileCreate);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += ownerUniqCode.ToString() + ",";
						argsStr += ctlIndex.ToString() + ",";
						argsStr += uniqCode.ToString() + ",";
						NotifyCallFromStub((RmiID)4037, RmiName_ProjectileCreate, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4037;
						____s.rmiName = RmiName_ProjectileCreate;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The projectile's own uniqCode arrives last, after the owner and index.
					bool __fired = ProjectileCreate( 
						remote , rmiContext , ownerUniqCode , ctlIndex , uniqCode
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ProjectileCreate);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4037;
						____s.rmiName = RmiName_ProjectileCreate;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// ID 4038 carries the projectile's uniqCode and its target's uniqCode, the same layout
			// as 4036.
			case (uint)(4038):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int uniqCode;
					Marshaler.Read(__msg, out uniqCode);
					int targetUniqCode;
					Marshaler.Read(__msg, out targetUniqCode);

					
					core.PostCheckReadMessage(__msg, RmiName_ProjectileTarget);


					// NotifyCallFromStub
					if(enableNotifyCallFromStub)
					{
						String argsStr = String.Empty;
						argsStr += uniqCode.ToString() + ",";
						argsStr += targetUniqCode.ToString() + ",";
						NotifyCallFromStub((RmiID)4038, RmiName_ProjectileTarget, argsStr);
					}


					if(enableStubProfiling)
					{
						BeforeRmiSummary ____s = new BeforeRmiSummary();
						____s.rmiID = (RmiID)4038;
						____s.rmiName = RmiName_ProjectileTarget;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						BeforeRmiInvocation(____s);
					}

					long ____beginTime = PreciseCurrentTime.GetTimeMs();
					// The handler receives the two ints in that order; MonsterTarget and
					// ProjectileTarget differ only by ID and name.
					bool __fired = ProjectileTarget( 
						remote , rmiContext , uniqCode , targetUniqCode
					);


					if(!__fired)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ProjectileTarget);
					}

					if(enableStubProfiling)
					{
						AfterRmiSummary ____s = new AfterRmiSummary();
						____s.rmiID = (RmiID)4038;
						____s.rmiName = RmiName_ProjectileTarget;
						____s.hostID = remote;
						____s.hostTag = hostTag;
						____s.elapsedTime = PreciseCurrentTime.GetTimeMs() - ____beginTime;
						AfterRmiInvocation(____s);
					}

				}
				break;
			// Any ID outside 4001 to 4038 lands here, with only the ID consumed so far.
			default:
				{
					// Rewinding undoes the ID read so the message is returned exactly as it
					// arrived.
					__msg.ReadOffset = __msgOffset;
					return false;
				}
		}
		// Reached only through a matched case, after decoding, tracing, dispatch and profiling.
		return true;
	}
	#endregion ProcessReceivedMessage


	/// <summary>
	/// Returns the ID list held by Common; the base class can use it to tell which IDs this stub
	/// handles.
	/// </summary>
	public override RmiID[] GetRmiIDList
	{
		get { return Common.RmiIDList; }
	}
	#endregion Common
}
#endregion Stub
}
