/*
 * Receives peer-to-peer game messages and turns each one into a call on a replaceable handler
 * field. ProcessReceivedMessage reads an RmiID from the front of a message and picks the matching
 * case among IDs 4001 to 4030. That case reads the message's parameters in a fixed order and
 * invokes the delegate field of the same name, passing the sender's HostID and a fresh RmiContext.
 * Optional logging through NotifyCallFromStub and timing through the BeforeRmiInvocation and
 * AfterRmiInvocation hooks wrap the handler call when the base class flags enable them.
 * Application code assigns the handler fields before messages arrive. Any field left at its
 * default returns false, which triggers a not-implemented warning carrying the RMI's name.
 */
using System.Collections.Generic;
using Nettention.Proud;
using UnityEngine;

namespace HSPartyC2C
{
	/// <summary>
	/// Subclass of the library's RmiStub that overrides ProcessReceivedMessage to do the decoding
	/// and GetRmiIDList to report its IDs. All per-message state lives in locals of
	/// ProcessReceivedMessage. The only instance state declared here is the set of public delegate
	/// fields, which callers overwrite to install behaviour.
	/// </summary>
	internal class Stub : RmiStub
	{
		/// <summary>
		/// Names used in log lines, profiling summaries and not-implemented warnings. Each constant
		/// pairs with one case label below, for example RmiName_SystemInfo with 4001 and
		/// RmiName_StageReadyWakeUp with 4030. Dispatch goes by the numeric ID only, so changing a
		/// constant's text changes what those outputs show, not which handler runs.
		/// </summary>
		private const string RmiName_SystemInfo  = "SystemInfo";
		private const string RmiName_SystemReady  = "SystemReady";
		private const string RmiName_SystemLoadComplete  = "SystemLoadComplete";
		private const string RmiName_HeroCompleteRegisterInfo  = "HeroCompleteRegisterInfo";
		private const string RmiName_ObjectSpawn  = "ObjectSpawn";
		private const string RmiName_ObjectState  = "ObjectState";
		private const string RmiName_ObjectAddHp  = "ObjectAddHp";
		private const string RmiName_ObjectPosition  = "ObjectPosition";
		private const string RmiName_ObjectDirection  = "ObjectDirection";
		private const string RmiName_ObjectTakeBuff  = "ObjectTakeBuff";
		private const string RmiName_ObjectTakeDamage  = "ObjectTakeDamage";
		private const string RmiName_PlayerAttack  = "PlayerAttack";
		private const string RmiName_PlayerSkill  = "PlayerSkill";
		private const string RmiName_PlayerLinkedSkill  = "PlayerLinkedSkill";
		private const string RmiName_PlayerAddMp  = "PlayerAddMp";
		private const string RmiName_PlayerLevelUp  = "PlayerLevelUp";
		private const string RmiName_PlayerBless  = "PlayerBless";
		private const string RmiName_PlayerSmoothMove  = "PlayerSmoothMove";
		private const string RmiName_PlayerRunDash  = "PlayerRunDash";
		private const string RmiName_PlayerFever  = "PlayerFever";
		private const string RmiName_PlayerInvokePassive  = "PlayerInvokePassive";
		private const string RmiName_PlayerSpawnPet  = "PlayerSpawnPet";
		private const string RmiName_MonsterSpawn  = "MonsterSpawn";
		private const string RmiName_MonsterTarget  = "MonsterTarget";
		private const string RmiName_MonsterTakeBuff  = "MonsterTakeBuff";
		private const string RmiName_MonsterSuperArmor  = "MonsterSuperArmor";
		private const string RmiName_ProjectileCreate  = "ProjectileCreate";
		private const string RmiName_ProjectileTarget  = "ProjectileTarget";
		private const string RmiName_StageCommand  = "StageCommand";
		private const string RmiName_StageReadyWakeUp  = "StageReadyWakeUp";
		/// <summary>
		/// Holds the same text as RmiName_SystemInfo, the name attached to 4001, which is the
		/// lowest ID the switch below handles.
		/// </summary>
		private const string RmiName_First  = "SystemInfo";
		
		// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
		public AfterRmiInvocationDelegate AfterRmiInvocation = new AfterRmiInvocationDelegate((AfterRmiSummary summary) => { return; });
		/// <summary>
		/// Both profiling hooks default to empty lambdas, so assigning them is optional. They run
		/// only while enableStubProfiling is set. Before runs right ahead of a handler. After runs
		/// once the handler and any not-implemented warning have finished, and it receives the
		/// elapsed milliseconds.
		/// </summary>
		public BeforeRmiInvocationDelegate BeforeRmiInvocation = new BeforeRmiInvocationDelegate((BeforeRmiSummary summary) => { return; });

		/// <summary>
		/// Each RMI has a delegate type plus a public field of that type named after it, and the
		/// field is what ProcessReceivedMessage calls. Every default body returns false, which
		/// makes the dispatcher pass the RMI's name to core.ShowNotImplementedRmiWarning, so an
		/// unassigned handler is reported rather than skipped silently. Parameters after rmiContext
		/// appear in the order their values are read from the message.
		/// </summary>
		public delegate bool SystemInfoDelegate(HostID remote, RmiContext rmiContext, P2PUserInfo info, bool response);
		/// <summary>
		/// Assigning this field, for example stub.SystemInfo = MyHandler, installs the handler. It
		/// should return true once it has dealt with the call; returning false fires the
		/// not-implemented warning even if the work was done.
		/// </summary>
		public SystemInfoDelegate SystemInfo = new SystemInfoDelegate(delegate(HostID remote, RmiContext rmiContext, P2PUserInfo info, bool response) { return false; });
		/// <summary>
		/// charSeq and ready arrive as the message's only two values, an int then a bool, and reach
		/// the handler unchanged.
		/// </summary>
		public delegate bool SystemReadyDelegate(HostID remote, RmiContext rmiContext, int charSeq, bool ready);
		public SystemReadyDelegate SystemReady = new SystemReadyDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq, bool ready) { return false; });
		public delegate bool SystemLoadCompleteDelegate(HostID remote, RmiContext rmiContext, int charSeq);
		public SystemLoadCompleteDelegate SystemLoadComplete = new SystemLoadCompleteDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq) { return false; });
		public delegate bool HeroCompleteRegisterInfoDelegate(HostID remote, RmiContext rmiContext);
		public HeroCompleteRegisterInfoDelegate HeroCompleteRegisterInfo = new HeroCompleteRegisterInfoDelegate(delegate(HostID remote, RmiContext rmiContext) { return false; });
		/// <summary>
		/// pos and dir share the Vector3 type, so only their position in the read sequence of case
		/// 4005, pos first, tells them apart.
		/// </summary>
		public delegate bool ObjectSpawnDelegate(HostID remote, RmiContext rmiContext, int uniqCode, int pathKey, Vector3 pos, Vector3 dir, bool spawnByStageController);
		public ObjectSpawnDelegate ObjectSpawn = new ObjectSpawnDelegate(delegate(HostID remote, RmiContext rmiContext, int uniqCode, int pathKey, Vector3 pos, Vector3 dir, bool spawnByStageController) { return false; });
		/// <summary>
		/// Same arguments as ObjectSpawn minus the trailing bool, with stateKey in the slot where
		/// ObjectSpawn has pathKey.
		/// </summary>
		public delegate bool ObjectStateDelegate(HostID remote, RmiContext rmiContext, int uniqCode, int stateKey, Vector3 pos, Vector3 dir);
		public ObjectStateDelegate ObjectState = new ObjectStateDelegate(delegate(HostID remote, RmiContext rmiContext, int uniqCode, int stateKey, Vector3 pos, Vector3 dir) { return false; });
		/// <summary>
		/// delta is handed over exactly as read, sign included, so any bounds on the resulting
		/// value are up to the handler.
		/// </summary>
		public delegate bool ObjectAddHpDelegate(HostID remote, RmiContext rmiContext, int uniqCode, int delta);
		public ObjectAddHpDelegate ObjectAddHp = new ObjectAddHpDelegate(delegate(HostID remote, RmiContext rmiContext, int uniqCode, int delta) { return false; });
		public delegate bool ObjectPositionDelegate(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 pos);
		public ObjectPositionDelegate ObjectPosition = new ObjectPositionDelegate(delegate(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 pos) { return false; });
		/// <summary>
		/// Shares its argument shape with ObjectPositionDelegate, an int plus one Vector3; only the
		/// RMI ID decides which of the two handlers is called.
		/// </summary>
		public delegate bool ObjectDirectionDelegate(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 dir);
		public ObjectDirectionDelegate ObjectDirection = new ObjectDirectionDelegate(delegate(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 dir) { return false; });
		/// <summary>
		/// The whole buff description arrives as one NetBuffEvent. MonsterTakeBuffDelegate has the
		/// identical signature, so the same method could be assigned to both fields.
		/// </summary>
		public delegate bool ObjectTakeBuffDelegate(HostID remote, RmiContext rmiContext, NetBuffEvent netevt);
		public ObjectTakeBuffDelegate ObjectTakeBuff = new ObjectTakeBuffDelegate(delegate(HostID remote, RmiContext rmiContext, NetBuffEvent netevt) { return false; });
		/// <summary>
		/// damage and critical arrive as separate values read ahead of the NetDamageEvent, so the
		/// handler receives them alongside the event object.
		/// </summary>
		public delegate bool ObjectTakeDamageDelegate(HostID remote, RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt);
		public ObjectTakeDamageDelegate ObjectTakeDamage = new ObjectTakeDamageDelegate(delegate(HostID remote, RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt) { return false; });
		public delegate bool PlayerAttackDelegate(HostID remote, RmiContext rmiContext, int charSeq, int atkCount, Vector3 pos, Vector3 dir);
		public PlayerAttackDelegate PlayerAttack = new PlayerAttackDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq, int atkCount, Vector3 pos, Vector3 dir) { return false; });
		/// <summary>
		/// etc is read last, after both vectors. Reordering these parameters without changing case
		/// 4013's reads would hand the handler misplaced values.
		/// </summary>
		public delegate bool PlayerSkillDelegate(HostID remote, RmiContext rmiContext, int charSeq, int skillCode, Vector3 pos, Vector3 dir, int etc);
		public PlayerSkillDelegate PlayerSkill = new PlayerSkillDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq, int skillCode, Vector3 pos, Vector3 dir, int etc) { return false; });
		public delegate bool PlayerLinkedSkillDelegate(HostID remote, RmiContext rmiContext, int charSeq, int skillCode);
		public PlayerLinkedSkillDelegate PlayerLinkedSkill = new PlayerLinkedSkillDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq, int skillCode) { return false; });
		public delegate bool PlayerAddMpDelegate(HostID remote, RmiContext rmiContext, int charSeq, int delta);
		public PlayerAddMpDelegate PlayerAddMp = new PlayerAddMpDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq, int delta) { return false; });
		public delegate bool PlayerLevelUpDelegate(HostID remote, RmiContext rmiContext, int charSeq, int levelType, int level);
		public PlayerLevelUpDelegate PlayerLevelUp = new PlayerLevelUpDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq, int levelType, int level) { return false; });
		public delegate bool PlayerBlessDelegate(HostID remote, RmiContext rmiContext, int charSeq, int code, float value, int id);
		public PlayerBlessDelegate PlayerBless = new PlayerBlessDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq, int code, float value, int id) { return false; });
		public delegate bool PlayerSmoothMoveDelegate(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, Vector3 dir);
		public PlayerSmoothMoveDelegate PlayerSmoothMove = new PlayerSmoothMoveDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, Vector3 dir) { return false; });
		public delegate bool PlayerRunDashDelegate(HostID remote, RmiContext rmiContext, int charSeq);
		public PlayerRunDashDelegate PlayerRunDash = new PlayerRunDashDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq) { return false; });
		public delegate bool PlayerFeverDelegate(HostID remote, RmiContext rmiContext, int charSeq);
		public PlayerFeverDelegate PlayerFever = new PlayerFeverDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq) { return false; });
		/// <summary>
		/// args arrives as a List&lt;int&gt; produced by the marshaler, holding as many elements as
		/// the message carried. This stub passes it on without looking at its length.
		/// </summary>
		public delegate bool PlayerInvokePassiveDelegate(HostID remote, RmiContext rmiContext, int charSeq, int key, int code, List<int> args);
		public PlayerInvokePassiveDelegate PlayerInvokePassive = new PlayerInvokePassiveDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq, int key, int code, List<int> args) { return false; });
		/// <summary>
		/// The Vector3 sits between charSeq and petSeq here, matching the read order in case 4022,
		/// not at the end as in the other spawn signatures.
		/// </summary>
		public delegate bool PlayerSpawnPetDelegate(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, int petSeq, int uniqCode);
		public PlayerSpawnPetDelegate PlayerSpawnPet = new PlayerSpawnPetDelegate(delegate(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, int petSeq, int uniqCode) { return false; });
		/// <summary>
		/// Widest signature in this stub: six message values (monCode, uniqCode, pos, dir, minion,
		/// buffCode) on top of the sender and context.
		/// </summary>
		public delegate bool MonsterSpawnDelegate(HostID remote, RmiContext rmiContext, int monCode, int uniqCode, Vector3 pos, Vector3 dir, bool minion, int buffCode);
		public MonsterSpawnDelegate MonsterSpawn = new MonsterSpawnDelegate(delegate(HostID remote, RmiContext rmiContext, int monCode, int uniqCode, Vector3 pos, Vector3 dir, bool minion, int buffCode) { return false; });
		public delegate bool MonsterTargetDelegate(HostID remote, RmiContext rmiContext, int uniqCode, int targetUniqCode);
		public MonsterTargetDelegate MonsterTarget = new MonsterTargetDelegate(delegate(HostID remote, RmiContext rmiContext, int uniqCode, int targetUniqCode) { return false; });
		public delegate bool MonsterTakeBuffDelegate(HostID remote, RmiContext rmiContext, NetBuffEvent netevt);
		public MonsterTakeBuffDelegate MonsterTakeBuff = new MonsterTakeBuffDelegate(delegate(HostID remote, RmiContext rmiContext, NetBuffEvent netevt) { return false; });
		/// <summary>
		/// The first value is the target's uniqCode, while MonsterTarget and ProjectileTarget put
		/// the acting object's code first and the target second.
		/// </summary>
		public delegate bool MonsterSuperArmorDelegate(HostID remote, RmiContext rmiContext, int targetUniqCode, float downVal, float armorBreak);
		public MonsterSuperArmorDelegate MonsterSuperArmor = new MonsterSuperArmorDelegate(delegate(HostID remote, RmiContext rmiContext, int targetUniqCode, float downVal, float armorBreak) { return false; });
		/// <summary>
		/// Three ints whose meaning rests only on order: owner first, then ctlIndex, then the new
		/// object's uniqCode.
		/// </summary>
		public delegate bool ProjectileCreateDelegate(HostID remote, RmiContext rmiContext, int ownerUniqCode, int ctlIndex, int uniqCode);
		public ProjectileCreateDelegate ProjectileCreate = new ProjectileCreateDelegate(delegate(HostID remote, RmiContext rmiContext, int ownerUniqCode, int ctlIndex, int uniqCode) { return false; });
		public delegate bool ProjectileTargetDelegate(HostID remote, RmiContext rmiContext, int uniqCode, int targetUniqCode);
		public ProjectileTargetDelegate ProjectileTarget = new ProjectileTargetDelegate(delegate(HostID remote, RmiContext rmiContext, int uniqCode, int targetUniqCode) { return false; });
		public delegate bool StageCommandDelegate(HostID remote, RmiContext rmiContext, int command, int type);
		public StageCommandDelegate StageCommand = new StageCommandDelegate(delegate(HostID remote, RmiContext rmiContext, int command, int type) { return false; });
		/// <summary>
		/// Takes nothing beyond the sender and context, like HeroCompleteRegisterInfoDelegate; the
		/// call itself is the whole message.
		/// </summary>
		public delegate bool StageReadyWakeUpDelegate(HostID remote, RmiContext rmiContext);
		public StageReadyWakeUpDelegate StageReadyWakeUp = new StageReadyWakeUpDelegate(delegate(HostID remote, RmiContext rmiContext) { return false; });

		/// <summary>
		/// Decodes one received message and runs its handler. It returns false, with the read
		/// position restored, when no RmiID can be read or the ID is outside 4001 through 4030. It
		/// returns true for every ID it recognises, whatever the handler returned. hostTag is
		/// copied into the RmiContext and the profiling summaries without being interpreted.
		/// </summary>
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			// remote is captured once and used as the handler's first argument and in profiling
			// summaries. Each RmiContext.sentFrom reads pa.RemoteHostID again, so both hold the
			// value of the same property.
			HostID remote = pa.RemoteHostID;
			// A message with no sender ID only produces a warning. Decoding and dispatch continue
			// afterwards, so a handler can still receive HostID_None as remote.
			if (remote == HostID.HostID_None)
			{
				ShowUnknownHostIDWarning(remote);
			}
			
			// Every parameter read below advances this message's read offset. That offset is the
			// only thing about the message this method changes.
			Message message = pa.ReadOnlyMessage;
			// Saved so both failure paths, an unreadable RmiID and an unknown one, can rewind to
			// where this stub began reading and leave the message as it was handed in.
			int START_OFFSET = message.ReadOffset;
			// The zero is only a placeholder for the out argument. On success Read overwrites it,
			// and on failure the method returns before using it.
			RmiID rmiID = (RmiID)(0);
			// The RmiID is the first value of every message this stub decodes. If it cannot be
			// read, nothing is dispatched and no handler or hook runs.
			if (message.Read(out rmiID) == false)
			{
				message.ReadOffset = START_OFFSET;
				return false;
			}
			
			// Case labels are the numeric IDs 4001 to 4030, one per handler field, in the same
			// order as the name constants and delegate fields above.
			switch (rmiID)
			{
				// ID 4001 (SystemInfo): reads a P2PUserInfo, then a bool. The same sequence recurs
				// in every case: build the context, read parameters in message order, post-check,
				// optionally log, optionally run the Before hook, call and time the handler, warn
				// on false, optionally run the After hook.
				case (RmiID)(4001):
				{
					// Each message gets a new context describing how it was delivered: sender,
					// whether it came through a relay, the host tag, and its encryption and
					// compression modes. A handler that keeps the object does not see it reused by
					// later messages.
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					// relayed copies pa.IsRelayed, letting a handler distinguish a message that
					// came through a relay from one that did not.
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					// encryptMode and compressMode are copied from the received message, so
					// handlers see the modes this particular delivery used.
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					// Reads happen strictly in declaration order. A sender must write the
					// P2PUserInfo before the bool, or every value after the first mismatch is
					// misread.
					P2PUserInfo info;
					Proud.Marshaler.Read(message, out info);
					bool response;
					// Primitive values go through Marshaler. P2PUserInfo, Vector3, List<int> and
					// the event types go through the Proud.Marshaler overloads.
					Marshaler.Read(message, out response);
					
					// Runs after the last parameter read and before logging or the handler. It
					// receives the message at the offset where decoding ended, together with this
					// RMI's name.
					core.PostCheckReadMessage(message, RmiName_SystemInfo);

					// Logging is opt-in through the base class flag. While the flag is off, no log
					// string is built at all.
					if (enableNotifyCallFromStub)
					{
						// Each value is appended with a trailing comma. If response is false, the
						// string is info's ToString text, a comma, then "False,".
						string strLog = "";
						strLog += info.ToString() + ",";
						strLog += response.ToString() + ",";
						NotifyCallFromStub((RmiID)(4001), RmiName_SystemInfo, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						// The Before summary has no elapsed time. It identifies the call by ID,
						// name, sender and tag only.
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4001);
						summary.rmiName = RmiName_SystemInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					// Despite its name, this holds the start timestamp in milliseconds; the After
					// summary subtracts it from a second reading.
					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					// The handler runs synchronously inside this method. An exception it throws
					// propagates out of ProcessReceivedMessage before the warning check or the
					// After hook.
					bool ret = SystemInfo(remote, rmiContext, info, response);
					// False means either the default handler is still installed or a custom
					// handler declined the call; in both cases the warning receives the RMI name.
					// The method still returns true afterwards.
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_SystemInfo);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4001);
						summary.rmiName = RmiName_SystemInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						// Worked example: a start of 1000 ms and an end of 1012 ms give an
						// elapsedTime of 12. The span covers the handler and, when it returned
						// false, the warning call as well.
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4002 (SystemReady): an int charSeq, then a bool ready. With charSeq 7 and
				// ready true, the log string is "7,True,".
				case (RmiID)(4002):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					bool ready;
					Marshaler.Read(message, out ready);
					
					core.PostCheckReadMessage(message, RmiName_SystemReady);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						strLog += ready.ToString() + ",";
						NotifyCallFromStub((RmiID)(4002), RmiName_SystemReady, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4002);
						summary.rmiName = RmiName_SystemReady;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					// charSeq and ready go to the handler in the order they were read, matching
					// SystemReadyDelegate's parameter order.
					bool ret = SystemReady(remote, rmiContext, charSeq, ready);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_SystemReady);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4002);
						summary.rmiName = RmiName_SystemReady;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4003 (SystemLoadComplete): a single int charSeq. With charSeq 3, the log
				// string is "3,".
				case (RmiID)(4003):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					
					core.PostCheckReadMessage(message, RmiName_SystemLoadComplete);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						NotifyCallFromStub((RmiID)(4003), RmiName_SystemLoadComplete, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4003);
						summary.rmiName = RmiName_SystemLoadComplete;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = SystemLoadComplete(remote, rmiContext, charSeq);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_SystemLoadComplete);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4003);
						summary.rmiName = RmiName_SystemLoadComplete;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4004 (HeroCompleteRegisterInfo) carries no parameters, so the post-check runs
				// with the offset just past the RmiID.
				case (RmiID)(4004):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					
					core.PostCheckReadMessage(message, RmiName_HeroCompleteRegisterInfo);

					if (enableNotifyCallFromStub)
					{
						// With no parameters the log text stays empty, but NotifyCallFromStub
						// still runs, so the call is recorded by ID and name.
						string strLog = "";
						NotifyCallFromStub((RmiID)(4004), RmiName_HeroCompleteRegisterInfo, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4004);
						summary.rmiName = RmiName_HeroCompleteRegisterInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					// Only the sender and context reach this handler; the message itself carries
					// nothing else.
					bool ret = HeroCompleteRegisterInfo(remote, rmiContext);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroCompleteRegisterInfo);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4004);
						summary.rmiName = RmiName_HeroCompleteRegisterInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4005 (ObjectSpawn): uniqCode, pathKey, pos, dir, spawnByStageController. The
				// two ints come first, then two Vector3 values, then the bool.
				case (RmiID)(4005):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int uniqCode;
					Marshaler.Read(message, out uniqCode);
					int pathKey;
					Marshaler.Read(message, out pathKey);
					Vector3 pos;
					Proud.Marshaler.Read(message, out pos);
					Vector3 dir;
					Proud.Marshaler.Read(message, out dir);
					bool spawnByStageController;
					// The bool is the last value read; if the message ends before it, the
					// post-check just below is the first step that sees the final offset.
					Marshaler.Read(message, out spawnByStageController);
					
					core.PostCheckReadMessage(message, RmiName_ObjectSpawn);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += uniqCode.ToString() + ",";
						strLog += pathKey.ToString() + ",";
						strLog += pos.ToString() + ",";
						strLog += dir.ToString() + ",";
						strLog += spawnByStageController.ToString() + ",";
						NotifyCallFromStub((RmiID)(4005), RmiName_ObjectSpawn, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4005);
						summary.rmiName = RmiName_ObjectSpawn;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					// Arguments are passed in the exact order they were read, which is also
					// ObjectSpawnDelegate's parameter order.
					bool ret = ObjectSpawn(remote, rmiContext, uniqCode, pathKey, pos, dir, spawnByStageController);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectSpawn);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4005);
						summary.rmiName = RmiName_ObjectSpawn;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4006 (ObjectState): the same leading layout as ObjectSpawn, except that
				// stateKey replaces pathKey and there is no trailing bool.
				case (RmiID)(4006):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int uniqCode;
					Marshaler.Read(message, out uniqCode);
					int stateKey;
					Marshaler.Read(message, out stateKey);
					Vector3 pos;
					Proud.Marshaler.Read(message, out pos);
					Vector3 dir;
					Proud.Marshaler.Read(message, out dir);
					
					core.PostCheckReadMessage(message, RmiName_ObjectState);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += uniqCode.ToString() + ",";
						strLog += stateKey.ToString() + ",";
						strLog += pos.ToString() + ",";
						strLog += dir.ToString() + ",";
						NotifyCallFromStub((RmiID)(4006), RmiName_ObjectState, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4006);
						summary.rmiName = RmiName_ObjectState;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = ObjectState(remote, rmiContext, uniqCode, stateKey, pos, dir);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectState);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4006);
						summary.rmiName = RmiName_ObjectState;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4007 (ObjectAddHp): uniqCode, then delta, both ints. With uniqCode 12 and
				// delta -30, the log string is "12,-30,".
				case (RmiID)(4007):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int uniqCode;
					Marshaler.Read(message, out uniqCode);
					int delta;
					Marshaler.Read(message, out delta);
					
					core.PostCheckReadMessage(message, RmiName_ObjectAddHp);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += uniqCode.ToString() + ",";
						strLog += delta.ToString() + ",";
						NotifyCallFromStub((RmiID)(4007), RmiName_ObjectAddHp, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4007);
						summary.rmiName = RmiName_ObjectAddHp;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = ObjectAddHp(remote, rmiContext, uniqCode, delta);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectAddHp);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4007);
						summary.rmiName = RmiName_ObjectAddHp;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4008 (ObjectPosition): uniqCode followed by one Vector3, pos.
				case (RmiID)(4008):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int uniqCode;
					Marshaler.Read(message, out uniqCode);
					Vector3 pos;
					Proud.Marshaler.Read(message, out pos);
					
					core.PostCheckReadMessage(message, RmiName_ObjectPosition);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += uniqCode.ToString() + ",";
						strLog += pos.ToString() + ",";
						NotifyCallFromStub((RmiID)(4008), RmiName_ObjectPosition, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4008);
						summary.rmiName = RmiName_ObjectPosition;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = ObjectPosition(remote, rmiContext, uniqCode, pos);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectPosition);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4008);
						summary.rmiName = RmiName_ObjectPosition;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4009 (ObjectDirection): the same shape as 4008, an int then a Vector3, so the
				// two messages differ only in the ID that precedes them.
				case (RmiID)(4009):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int uniqCode;
					Marshaler.Read(message, out uniqCode);
					Vector3 dir;
					Proud.Marshaler.Read(message, out dir);
					
					core.PostCheckReadMessage(message, RmiName_ObjectDirection);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += uniqCode.ToString() + ",";
						strLog += dir.ToString() + ",";
						NotifyCallFromStub((RmiID)(4009), RmiName_ObjectDirection, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4009);
						summary.rmiName = RmiName_ObjectDirection;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = ObjectDirection(remote, rmiContext, uniqCode, dir);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectDirection);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4009);
						summary.rmiName = RmiName_ObjectDirection;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4010 (ObjectTakeBuff): a single NetBuffEvent. ID 4025 (MonsterTakeBuff) has
				// the identical layout, so only the ID decides which handler receives the event.
				case (RmiID)(4010):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					NetBuffEvent netevt;
					Proud.Marshaler.Read(message, out netevt);
					
					core.PostCheckReadMessage(message, RmiName_ObjectTakeBuff);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += netevt.ToString() + ",";
						NotifyCallFromStub((RmiID)(4010), RmiName_ObjectTakeBuff, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4010);
						summary.rmiName = RmiName_ObjectTakeBuff;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					// The whole decoded event goes to the handler as one argument; this stub does
					// not inspect any of its fields.
					bool ret = ObjectTakeBuff(remote, rmiContext, netevt);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectTakeBuff);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4010);
						summary.rmiName = RmiName_ObjectTakeBuff;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4011 (ObjectTakeDamage): float damage, bool critical, then a NetDamageEvent,
				// so the message mixes two primitive reads with one Proud.Marshaler read.
				case (RmiID)(4011):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					float damage;
					Marshaler.Read(message, out damage);
					bool critical;
					Marshaler.Read(message, out critical);
					NetDamageEvent netevt;
					Proud.Marshaler.Read(message, out netevt);
					
					core.PostCheckReadMessage(message, RmiName_ObjectTakeDamage);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += damage.ToString() + ",";
						strLog += critical.ToString() + ",";
						strLog += netevt.ToString() + ",";
						NotifyCallFromStub((RmiID)(4011), RmiName_ObjectTakeDamage, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4011);
						summary.rmiName = RmiName_ObjectTakeDamage;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					// damage and critical are passed as read, together with the event, leaving any
					// combination of them to the handler.
					bool ret = ObjectTakeDamage(remote, rmiContext, damage, critical, netevt);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ObjectTakeDamage);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4011);
						summary.rmiName = RmiName_ObjectTakeDamage;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4012 (PlayerAttack): charSeq, atkCount, pos, dir. Player messages lead with
				// charSeq, while the Object, Monster and Projectile messages lead with an int
				// code.
				case (RmiID)(4012):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					int atkCount;
					Marshaler.Read(message, out atkCount);
					Vector3 pos;
					Proud.Marshaler.Read(message, out pos);
					Vector3 dir;
					Proud.Marshaler.Read(message, out dir);
					
					core.PostCheckReadMessage(message, RmiName_PlayerAttack);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						strLog += atkCount.ToString() + ",";
						strLog += pos.ToString() + ",";
						strLog += dir.ToString() + ",";
						NotifyCallFromStub((RmiID)(4012), RmiName_PlayerAttack, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4012);
						summary.rmiName = RmiName_PlayerAttack;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = PlayerAttack(remote, rmiContext, charSeq, atkCount, pos, dir);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerAttack);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4012);
						summary.rmiName = RmiName_PlayerAttack;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4013 (PlayerSkill): charSeq, skillCode, pos, dir, then a trailing int etc
				// that is read after the vectors.
				case (RmiID)(4013):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					int skillCode;
					Marshaler.Read(message, out skillCode);
					Vector3 pos;
					Proud.Marshaler.Read(message, out pos);
					Vector3 dir;
					Proud.Marshaler.Read(message, out dir);
					int etc;
					Marshaler.Read(message, out etc);
					
					core.PostCheckReadMessage(message, RmiName_PlayerSkill);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						strLog += skillCode.ToString() + ",";
						strLog += pos.ToString() + ",";
						strLog += dir.ToString() + ",";
						strLog += etc.ToString() + ",";
						NotifyCallFromStub((RmiID)(4013), RmiName_PlayerSkill, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4013);
						summary.rmiName = RmiName_PlayerSkill;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					// Five decoded values go through unchanged. etc keeps whatever the sender
					// wrote; this stub assigns it no meaning.
					bool ret = PlayerSkill(remote, rmiContext, charSeq, skillCode, pos, dir, etc);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerSkill);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4013);
						summary.rmiName = RmiName_PlayerSkill;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4014 (PlayerLinkedSkill): only charSeq and skillCode, the first two values of
				// PlayerSkill without position, direction or etc.
				case (RmiID)(4014):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					int skillCode;
					Marshaler.Read(message, out skillCode);
					
					core.PostCheckReadMessage(message, RmiName_PlayerLinkedSkill);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						strLog += skillCode.ToString() + ",";
						NotifyCallFromStub((RmiID)(4014), RmiName_PlayerLinkedSkill, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4014);
						summary.rmiName = RmiName_PlayerLinkedSkill;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = PlayerLinkedSkill(remote, rmiContext, charSeq, skillCode);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerLinkedSkill);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4014);
						summary.rmiName = RmiName_PlayerLinkedSkill;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4015 (PlayerAddMp): charSeq, then delta. This is the same two-int layout as
				// ObjectAddHp, with a player key in place of uniqCode.
				case (RmiID)(4015):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					int delta;
					Marshaler.Read(message, out delta);
					
					core.PostCheckReadMessage(message, RmiName_PlayerAddMp);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						strLog += delta.ToString() + ",";
						NotifyCallFromStub((RmiID)(4015), RmiName_PlayerAddMp, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4015);
						summary.rmiName = RmiName_PlayerAddMp;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = PlayerAddMp(remote, rmiContext, charSeq, delta);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerAddMp);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4015);
						summary.rmiName = RmiName_PlayerAddMp;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4016 (PlayerLevelUp): three ints, charSeq, levelType and level; only their
				// order distinguishes them. Values 5, 1 and 20 log as "5,1,20,".
				case (RmiID)(4016):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					int levelType;
					Marshaler.Read(message, out levelType);
					int level;
					Marshaler.Read(message, out level);
					
					core.PostCheckReadMessage(message, RmiName_PlayerLevelUp);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						strLog += levelType.ToString() + ",";
						strLog += level.ToString() + ",";
						NotifyCallFromStub((RmiID)(4016), RmiName_PlayerLevelUp, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4016);
						summary.rmiName = RmiName_PlayerLevelUp;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = PlayerLevelUp(remote, rmiContext, charSeq, levelType, level);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerLevelUp);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4016);
						summary.rmiName = RmiName_PlayerLevelUp;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4017 (PlayerBless): int charSeq, int code, float value, int id. The float is
				// the only non-int value in this message.
				case (RmiID)(4017):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					int code;
					Marshaler.Read(message, out code);
					float value;
					Marshaler.Read(message, out value);
					int id;
					Marshaler.Read(message, out id);
					
					core.PostCheckReadMessage(message, RmiName_PlayerBless);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						strLog += code.ToString() + ",";
						strLog += value.ToString() + ",";
						strLog += id.ToString() + ",";
						NotifyCallFromStub((RmiID)(4017), RmiName_PlayerBless, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4017);
						summary.rmiName = RmiName_PlayerBless;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					// The float value goes to the handler with whatever precision the marshaler
					// produced; no rounding happens here.
					bool ret = PlayerBless(remote, rmiContext, charSeq, code, value, id);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerBless);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4017);
						summary.rmiName = RmiName_PlayerBless;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4018 (PlayerSmoothMove): charSeq, then pos and dir. The layout matches
				// PlayerAttack without atkCount.
				case (RmiID)(4018):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					Vector3 pos;
					Proud.Marshaler.Read(message, out pos);
					Vector3 dir;
					Proud.Marshaler.Read(message, out dir);
					
					core.PostCheckReadMessage(message, RmiName_PlayerSmoothMove);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						strLog += pos.ToString() + ",";
						strLog += dir.ToString() + ",";
						NotifyCallFromStub((RmiID)(4018), RmiName_PlayerSmoothMove, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4018);
						summary.rmiName = RmiName_PlayerSmoothMove;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = PlayerSmoothMove(remote, rmiContext, charSeq, pos, dir);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerSmoothMove);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4018);
						summary.rmiName = RmiName_PlayerSmoothMove;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4019 (PlayerRunDash) carries only charSeq, the same layout as 4020
				// (PlayerFever), so the two are told apart by ID alone.
				case (RmiID)(4019):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					
					core.PostCheckReadMessage(message, RmiName_PlayerRunDash);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						NotifyCallFromStub((RmiID)(4019), RmiName_PlayerRunDash, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4019);
						summary.rmiName = RmiName_PlayerRunDash;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = PlayerRunDash(remote, rmiContext, charSeq);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerRunDash);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4019);
						summary.rmiName = RmiName_PlayerRunDash;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4020 (PlayerFever): a single int charSeq, identical on the wire to 4019 apart
				// from the ID.
				case (RmiID)(4020):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					
					core.PostCheckReadMessage(message, RmiName_PlayerFever);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						NotifyCallFromStub((RmiID)(4020), RmiName_PlayerFever, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4020);
						summary.rmiName = RmiName_PlayerFever;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = PlayerFever(remote, rmiContext, charSeq);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerFever);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4020);
						summary.rmiName = RmiName_PlayerFever;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4021 (PlayerInvokePassive): three ints, charSeq, key and code, then a
				// List<int> args whose element count comes from the message.
				case (RmiID)(4021):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					int key;
					Marshaler.Read(message, out key);
					int code;
					Marshaler.Read(message, out code);
					List<int> args;
					// args is the only collection parameter in this stub. The handler gets the
					// list the marshaler produced, with as many elements as the message held,
					// possibly none.
					Proud.Marshaler.Read(message, out args);
					
					core.PostCheckReadMessage(message, RmiName_PlayerInvokePassive);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						strLog += key.ToString() + ",";
						strLog += code.ToString() + ",";
						strLog += args.ToString() + ",";
						NotifyCallFromStub((RmiID)(4021), RmiName_PlayerInvokePassive, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4021);
						summary.rmiName = RmiName_PlayerInvokePassive;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = PlayerInvokePassive(remote, rmiContext, charSeq, key, code, args);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerInvokePassive);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4021);
						summary.rmiName = RmiName_PlayerInvokePassive;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4022 (PlayerSpawnPet): charSeq, pos, petSeq, uniqCode. Here the Vector3 sits
				// between ints, unlike the other spawn messages, where the vectors follow the
				// leading ints.
				case (RmiID)(4022):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int charSeq;
					Marshaler.Read(message, out charSeq);
					Vector3 pos;
					Proud.Marshaler.Read(message, out pos);
					int petSeq;
					Marshaler.Read(message, out petSeq);
					int uniqCode;
					Marshaler.Read(message, out uniqCode);
					
					core.PostCheckReadMessage(message, RmiName_PlayerSpawnPet);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += charSeq.ToString() + ",";
						strLog += pos.ToString() + ",";
						strLog += petSeq.ToString() + ",";
						strLog += uniqCode.ToString() + ",";
						NotifyCallFromStub((RmiID)(4022), RmiName_PlayerSpawnPet, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4022);
						summary.rmiName = RmiName_PlayerSpawnPet;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = PlayerSpawnPet(remote, rmiContext, charSeq, pos, petSeq, uniqCode);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerSpawnPet);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4022);
						summary.rmiName = RmiName_PlayerSpawnPet;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4023 (MonsterSpawn): monCode, uniqCode, pos, dir, minion, buffCode. Its six
				// reads are the most of any case.
				case (RmiID)(4023):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int monCode;
					Marshaler.Read(message, out monCode);
					int uniqCode;
					Marshaler.Read(message, out uniqCode);
					Vector3 pos;
					Proud.Marshaler.Read(message, out pos);
					Vector3 dir;
					Proud.Marshaler.Read(message, out dir);
					bool minion;
					Marshaler.Read(message, out minion);
					int buffCode;
					Marshaler.Read(message, out buffCode);
					
					core.PostCheckReadMessage(message, RmiName_MonsterSpawn);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += monCode.ToString() + ",";
						strLog += uniqCode.ToString() + ",";
						strLog += pos.ToString() + ",";
						strLog += dir.ToString() + ",";
						strLog += minion.ToString() + ",";
						strLog += buffCode.ToString() + ",";
						NotifyCallFromStub((RmiID)(4023), RmiName_MonsterSpawn, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4023);
						summary.rmiName = RmiName_MonsterSpawn;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					// Six decoded values reach the handler in read order; minion and buffCode
					// arrive after the vectors.
					bool ret = MonsterSpawn(remote, rmiContext, monCode, uniqCode, pos, dir, minion, buffCode);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_MonsterSpawn);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4023);
						summary.rmiName = RmiName_MonsterSpawn;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4024 (MonsterTarget): uniqCode, then targetUniqCode. With 12 and 34, the log
				// string is "12,34,". ID 4028 uses the same two-int layout.
				case (RmiID)(4024):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int uniqCode;
					Marshaler.Read(message, out uniqCode);
					int targetUniqCode;
					Marshaler.Read(message, out targetUniqCode);
					
					core.PostCheckReadMessage(message, RmiName_MonsterTarget);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += uniqCode.ToString() + ",";
						strLog += targetUniqCode.ToString() + ",";
						NotifyCallFromStub((RmiID)(4024), RmiName_MonsterTarget, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4024);
						summary.rmiName = RmiName_MonsterTarget;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = MonsterTarget(remote, rmiContext, uniqCode, targetUniqCode);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_MonsterTarget);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4024);
						summary.rmiName = RmiName_MonsterTarget;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4025 (MonsterTakeBuff): one NetBuffEvent, laid out exactly like 4010.
				case (RmiID)(4025):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					NetBuffEvent netevt;
					Proud.Marshaler.Read(message, out netevt);
					
					core.PostCheckReadMessage(message, RmiName_MonsterTakeBuff);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += netevt.ToString() + ",";
						NotifyCallFromStub((RmiID)(4025), RmiName_MonsterTakeBuff, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4025);
						summary.rmiName = RmiName_MonsterTakeBuff;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = MonsterTakeBuff(remote, rmiContext, netevt);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_MonsterTakeBuff);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4025);
						summary.rmiName = RmiName_MonsterTakeBuff;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4026 (MonsterSuperArmor): int targetUniqCode, then two floats, downVal and
				// armorBreak, read in that order.
				case (RmiID)(4026):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int targetUniqCode;
					Marshaler.Read(message, out targetUniqCode);
					float downVal;
					Marshaler.Read(message, out downVal);
					float armorBreak;
					Marshaler.Read(message, out armorBreak);
					
					core.PostCheckReadMessage(message, RmiName_MonsterSuperArmor);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += targetUniqCode.ToString() + ",";
						strLog += downVal.ToString() + ",";
						strLog += armorBreak.ToString() + ",";
						NotifyCallFromStub((RmiID)(4026), RmiName_MonsterSuperArmor, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4026);
						summary.rmiName = RmiName_MonsterSuperArmor;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					// Both floats are passed as read; any comparison or accumulation against
					// thresholds is the handler's job.
					bool ret = MonsterSuperArmor(remote, rmiContext, targetUniqCode, downVal, armorBreak);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_MonsterSuperArmor);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4026);
						summary.rmiName = RmiName_MonsterSuperArmor;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4027 (ProjectileCreate): ownerUniqCode, ctlIndex, uniqCode, three ints read
				// in that order.
				case (RmiID)(4027):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int ownerUniqCode;
					Marshaler.Read(message, out ownerUniqCode);
					int ctlIndex;
					Marshaler.Read(message, out ctlIndex);
					int uniqCode;
					Marshaler.Read(message, out uniqCode);
					
					core.PostCheckReadMessage(message, RmiName_ProjectileCreate);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += ownerUniqCode.ToString() + ",";
						strLog += ctlIndex.ToString() + ",";
						strLog += uniqCode.ToString() + ",";
						NotifyCallFromStub((RmiID)(4027), RmiName_ProjectileCreate, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4027);
						summary.rmiName = RmiName_ProjectileCreate;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					// The new projectile's uniqCode is the last argument, after the owner's code
					// and ctlIndex, matching ProjectileCreateDelegate.
					bool ret = ProjectileCreate(remote, rmiContext, ownerUniqCode, ctlIndex, uniqCode);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ProjectileCreate);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4027);
						summary.rmiName = RmiName_ProjectileCreate;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4028 (ProjectileTarget): uniqCode, then targetUniqCode, the same shape as
				// MonsterTarget.
				case (RmiID)(4028):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int uniqCode;
					Marshaler.Read(message, out uniqCode);
					int targetUniqCode;
					Marshaler.Read(message, out targetUniqCode);
					
					core.PostCheckReadMessage(message, RmiName_ProjectileTarget);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += uniqCode.ToString() + ",";
						strLog += targetUniqCode.ToString() + ",";
						NotifyCallFromStub((RmiID)(4028), RmiName_ProjectileTarget, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4028);
						summary.rmiName = RmiName_ProjectileTarget;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = ProjectileTarget(remote, rmiContext, uniqCode, targetUniqCode);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ProjectileTarget);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4028);
						summary.rmiName = RmiName_ProjectileTarget;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4029 (StageCommand): command, then type, both plain ints passed on as read.
				// With 2 and 0, the log string is "2,0,".
				case (RmiID)(4029):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int command;
					Marshaler.Read(message, out command);
					int type;
					Marshaler.Read(message, out type);
					
					core.PostCheckReadMessage(message, RmiName_StageCommand);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						strLog += command.ToString() + ",";
						strLog += type.ToString() + ",";
						NotifyCallFromStub((RmiID)(4029), RmiName_StageCommand, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4029);
						summary.rmiName = RmiName_StageCommand;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = StageCommand(remote, rmiContext, command, type);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_StageCommand);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4029);
						summary.rmiName = RmiName_StageCommand;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				// ID 4030 (StageReadyWakeUp): no parameters, like 4004. It is the highest ID this
				// switch handles.
				case (RmiID)(4030):
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					
					core.PostCheckReadMessage(message, RmiName_StageReadyWakeUp);

					if (enableNotifyCallFromStub)
					{
						string strLog = "";
						NotifyCallFromStub((RmiID)(4030), RmiName_StageReadyWakeUp, strLog);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)(4030);
						summary.rmiName = RmiName_StageReadyWakeUp;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = StageReadyWakeUp(remote, rmiContext);
					if (ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_StageReadyWakeUp);
					}

					// For AfterRmiInvocation / BeforeRmiInvocation (RmiProfiling)
					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)(4030);
						summary.rmiName = RmiName_StageReadyWakeUp;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(summary);
					}

				} break;
				
				// Any other ID is not handled here. The read offset goes back to where it began,
				// so the caller sees the message unread, including its RmiID.
				default:
					message.ReadOffset = START_OFFSET;
					// False reports that this stub did not handle the message; no handler, log
					// entry or hook has run on this path.
					return false;
			}

			// Reached after every recognised case, even when its handler returned false; a false
			// result from the handler only leads to the warning above.
			return true;
		}

		/// <summary>
		/// Returns the array held in Common by reference, without copying, so every caller receives
		/// that same array instance.
		/// </summary>
		public override RmiID[] GetRmiIDList
		{
			get
			{
				return Common.RmiIDList;
			}
		}
	}
} // namespace HSPartyC2C
