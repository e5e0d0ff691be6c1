/*
 * Sends peer-to-peer remote calls for a party game session by packing their arguments into
 * ProudNet messages. Each method builds a new Message and copies the simple-packet setting from
 * the bound core. It then writes a fixed numeric RMI ID, followed by the arguments in parameter
 * order. The result goes to the base class RmiSend together with the target hosts, a readable call
 * name and the same ID. Every call has two overloads, one taking a single HostID and one taking an
 * array of hosts, and both write the same fields in the same order. The receiving side must read
 * fields back in exactly the order written here, so adding, removing or reordering a Write changes
 * the wire format for every peer.
 */
namespace HSPartyC2C
{
	/// <summary>
	/// Inherits RmiSend and the core field from the ProudNet RmiProxy base. Every method here
	/// dereferences base.core, so that field has to be set before any send is made. The class keeps
	/// no state of its own beyond its string constants.
	/// </summary>
	internal class Proxy : Nettention.Proud.RmiProxy
	{
		/// <summary>
		/// Readable call names handed to RmiSend next to each numeric ID. Names and IDs pair one to
		/// one in declaration order, running from SystemInfo at 4001 to StageReadyWakeUp at 4030,
		/// thirty calls in all.
		/// </summary>
		private const string RmiName_SystemInfo = "SystemInfo";
		private const string RmiName_SystemReady = "SystemReady";
		private const string RmiName_SystemLoadComplete = "SystemLoadComplete";
		private const string RmiName_HeroCompleteRegisterInfo = "HeroCompleteRegisterInfo";
		private const string RmiName_ObjectSpawn = "ObjectSpawn";
		private const string RmiName_ObjectState = "ObjectState";
		private const string RmiName_ObjectAddHp = "ObjectAddHp";
		private const string RmiName_ObjectPosition = "ObjectPosition";
		private const string RmiName_ObjectDirection = "ObjectDirection";
		private const string RmiName_ObjectTakeBuff = "ObjectTakeBuff";
		private const string RmiName_ObjectTakeDamage = "ObjectTakeDamage";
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
		private const string RmiName_MonsterSpawn = "MonsterSpawn";
		private const string RmiName_MonsterTarget = "MonsterTarget";
		private const string RmiName_MonsterTakeBuff = "MonsterTakeBuff";
		private const string RmiName_MonsterSuperArmor = "MonsterSuperArmor";
		private const string RmiName_ProjectileCreate = "ProjectileCreate";
		private const string RmiName_ProjectileTarget = "ProjectileTarget";
		private const string RmiName_StageCommand = "StageCommand";
		private const string RmiName_StageReadyWakeUp = "StageReadyWakeUp";
		/// <summary>
		/// Holds the same text as RmiName_SystemInfo, the call with the lowest ID, 4001.
		/// </summary>
		private const string RmiName_First = "SystemInfo";
		
		/// <summary>
		/// Nothing is set up here; the core that every send method reads comes from the base class.
		/// </summary>
		public Proxy() { }

		/// <summary>
		/// Sends one P2PUserInfo and a response flag to a single host. The message is laid out as
		/// ID 4001, then info, then response.
		/// </summary>
		public bool SystemInfo(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, P2PUserInfo info, bool response)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			// Matches the message's packet format to the core's current simple-packet mode, so the
			// bytes agree with how that core frames its other traffic.
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4001);
			// The ID must be written before any argument, because the receiver reads it first to
			// pick the handler and then decodes the rest.
			__msg.Write(__rmiID);
			// P2PUserInfo is written through the Proud.Marshaler overloads rather than the
			// Nettention.Proud ones, since it is a game type and not a built-in primitive.
			Proud.Marshaler.Write(__msg,info);
			Nettention.Proud.Marshaler.Write(__msg,response);

			// The single target is wrapped in a one-element array, so both overloads end in the
			// same RmiSend call.
			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			// Whatever RmiSend reports is passed straight back to the caller; this method adds no
			// check of its own.
			return RmiSend(__remote, rmiContext, __msg, RmiName_SystemInfo, (Nettention.Proud.RmiID)(4001));
		}

		/// <summary>
		/// Multi-host form of SystemInfo. The message is built once and the whole remotes array is
		/// handed to RmiSend, so every listed host gets the same ID 4001 payload.
		/// </summary>
		public bool SystemInfo(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, P2PUserInfo info, bool response)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4001);
			__msg.Write(__rmiID);
			Proud.Marshaler.Write(__msg,info);
			Nettention.Proud.Marshaler.Write(__msg,response);

			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemInfo, (Nettention.Proud.RmiID)(4001));
		}

		/// <summary>
		/// Sends ID 4002 with charSeq then ready. For example, charSeq 12 and ready true give the
		/// layout [4002][12][true].
		/// </summary>
		public bool SystemReady(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, bool ready)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4002);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,ready);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_SystemReady, (Nettention.Proud.RmiID)(4002));
		}

		/// <summary>
		/// Array form of SystemReady, writing the same [4002][charSeq][ready] layout to all hosts
		/// in remotes.
		/// </summary>
		public bool SystemReady(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq, bool ready)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4002);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,ready);

			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemReady, (Nettention.Proud.RmiID)(4002));
		}

		/// <summary>
		/// Sends ID 4003 carrying only charSeq; the layout is the ID followed by one int.
		/// </summary>
		public bool SystemLoadComplete(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4003);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_SystemLoadComplete, (Nettention.Proud.RmiID)(4003));
		}

		/// <summary>
		/// Array form of SystemLoadComplete, with one charSeq after ID 4003 for every target.
		/// </summary>
		public bool SystemLoadComplete(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4003);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);

			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemLoadComplete, (Nettention.Proud.RmiID)(4003));
		}

		/// <summary>
		/// Sends ID 4004 with no arguments at all. The message consists of the RMI ID alone, so the
		/// call works only as a signal.
		/// </summary>
		public bool HeroCompleteRegisterInfo(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4004);
			__msg.Write(__rmiID);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_HeroCompleteRegisterInfo, (Nettention.Proud.RmiID)(4004));
		}

		/// <summary>
		/// Array form of HeroCompleteRegisterInfo; the message holds only ID 4004.
		/// </summary>
		public bool HeroCompleteRegisterInfo(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4004);
			__msg.Write(__rmiID);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroCompleteRegisterInfo, (Nettention.Proud.RmiID)(4004));
		}

		/// <summary>
		/// Sends ID 4005 to spawn an object. The layout is uniqCode, pathKey, pos, dir and
		/// spawnByStageController in that order. For instance, uniqCode 7 and pathKey 2 are written
		/// as two ints after the ID, followed by the two vectors and the bool.
		/// </summary>
		public bool ObjectSpawn(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uniqCode, int pathKey, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir, bool spawnByStageController)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4005);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Nettention.Proud.Marshaler.Write(__msg,pathKey);
			// Vector3 values go through the Proud.Marshaler overloads; pos is written before dir,
			// and the reader must take them in that order.
			Proud.Marshaler.Write(__msg,pos);
			Proud.Marshaler.Write(__msg,dir);
			Nettention.Proud.Marshaler.Write(__msg,spawnByStageController);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_ObjectSpawn, (Nettention.Proud.RmiID)(4005));
		}

		/// <summary>
		/// Array form of ObjectSpawn with the identical ID 4005 field order.
		/// </summary>
		public bool ObjectSpawn(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int uniqCode, int pathKey, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir, bool spawnByStageController)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4005);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Nettention.Proud.Marshaler.Write(__msg,pathKey);
			Proud.Marshaler.Write(__msg,pos);
			Proud.Marshaler.Write(__msg,dir);
			Nettention.Proud.Marshaler.Write(__msg,spawnByStageController);

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectSpawn, (Nettention.Proud.RmiID)(4005));
		}

		/// <summary>
		/// Sends ID 4006 with uniqCode, stateKey, pos and dir. It differs from ObjectSpawn in
		/// having stateKey where that call has pathKey, and in having no trailing bool.
		/// </summary>
		public bool ObjectState(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uniqCode, int stateKey, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4006);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Nettention.Proud.Marshaler.Write(__msg,stateKey);
			Proud.Marshaler.Write(__msg,pos);
			Proud.Marshaler.Write(__msg,dir);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_ObjectState, (Nettention.Proud.RmiID)(4006));
		}

		/// <summary>
		/// Array form of ObjectState, sharing the ID 4006 layout.
		/// </summary>
		public bool ObjectState(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int uniqCode, int stateKey, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4006);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Nettention.Proud.Marshaler.Write(__msg,stateKey);
			Proud.Marshaler.Write(__msg,pos);
			Proud.Marshaler.Write(__msg,dir);

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectState, (Nettention.Proud.RmiID)(4006));
		}

		/// <summary>
		/// Sends ID 4007 with uniqCode and an int delta. The sign of delta is written unchanged,
		/// and nothing here limits its range.
		/// </summary>
		public bool ObjectAddHp(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uniqCode, int delta)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4007);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Nettention.Proud.Marshaler.Write(__msg,delta);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_ObjectAddHp, (Nettention.Proud.RmiID)(4007));
		}

		/// <summary>
		/// Array form of ObjectAddHp; every target receives the same uniqCode and delta.
		/// </summary>
		public bool ObjectAddHp(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int uniqCode, int delta)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4007);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Nettention.Proud.Marshaler.Write(__msg,delta);

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectAddHp, (Nettention.Proud.RmiID)(4007));
		}

		/// <summary>
		/// Sends ID 4008 with uniqCode followed by one position vector.
		/// </summary>
		public bool ObjectPosition(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uniqCode, UnityEngine.Vector3 pos)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4008);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Proud.Marshaler.Write(__msg,pos);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_ObjectPosition, (Nettention.Proud.RmiID)(4008));
		}

		/// <summary>
		/// Array form of ObjectPosition, writing uniqCode then pos after ID 4008.
		/// </summary>
		public bool ObjectPosition(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int uniqCode, UnityEngine.Vector3 pos)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4008);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Proud.Marshaler.Write(__msg,pos);

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectPosition, (Nettention.Proud.RmiID)(4008));
		}

		/// <summary>
		/// Sends ID 4009 with uniqCode followed by one direction vector. Its layout matches
		/// ObjectPosition and only the ID tells the two apart, so the IDs must stay distinct.
		/// </summary>
		public bool ObjectDirection(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uniqCode, UnityEngine.Vector3 dir)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4009);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Proud.Marshaler.Write(__msg,dir);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_ObjectDirection, (Nettention.Proud.RmiID)(4009));
		}

		/// <summary>
		/// Array form of ObjectDirection, with ID 4009 then uniqCode and dir.
		/// </summary>
		public bool ObjectDirection(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int uniqCode, UnityEngine.Vector3 dir)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4009);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Proud.Marshaler.Write(__msg,dir);

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectDirection, (Nettention.Proud.RmiID)(4009));
		}

		/// <summary>
		/// Sends ID 4010 with a single NetBuffEvent. All of its fields are written by the
		/// Proud.Marshaler overload for that type.
		/// </summary>
		public bool ObjectTakeBuff(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, NetBuffEvent netevt)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4010);
			__msg.Write(__rmiID);
			// The buff event is serialized as one unit; any change to how NetBuffEvent is
			// marshaled also changes this message and MonsterTakeBuff.
			Proud.Marshaler.Write(__msg,netevt);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_ObjectTakeBuff, (Nettention.Proud.RmiID)(4010));
		}

		/// <summary>
		/// Array form of ObjectTakeBuff, with ID 4010 and one NetBuffEvent.
		/// </summary>
		public bool ObjectTakeBuff(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, NetBuffEvent netevt)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4010);
			__msg.Write(__rmiID);
			Proud.Marshaler.Write(__msg,netevt);

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectTakeBuff, (Nettention.Proud.RmiID)(4010));
		}

		/// <summary>
		/// Sends ID 4011 with a float damage, a bool critical and a NetDamageEvent. The two
		/// primitives come before the event object on the wire.
		/// </summary>
		public bool ObjectTakeDamage(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4011);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,damage);
			Nettention.Proud.Marshaler.Write(__msg,critical);
			Proud.Marshaler.Write(__msg,netevt);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_ObjectTakeDamage, (Nettention.Proud.RmiID)(4011));
		}

		/// <summary>
		/// Array form of ObjectTakeDamage; the damage, critical and netevt order is the same as in
		/// the single-host overload.
		/// </summary>
		public bool ObjectTakeDamage(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4011);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,damage);
			Nettention.Proud.Marshaler.Write(__msg,critical);
			Proud.Marshaler.Write(__msg,netevt);

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectTakeDamage, (Nettention.Proud.RmiID)(4011));
		}

		/// <summary>
		/// Sends ID 4012 with charSeq, atkCount, pos and dir. For example, charSeq 3 and atkCount 2
		/// become two ints ahead of the vectors.
		/// </summary>
		public bool PlayerAttack(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int atkCount, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4012);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,atkCount);
			Proud.Marshaler.Write(__msg,pos);
			Proud.Marshaler.Write(__msg,dir);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_PlayerAttack, (Nettention.Proud.RmiID)(4012));
		}

		/// <summary>
		/// Array form of PlayerAttack under ID 4012.
		/// </summary>
		public bool PlayerAttack(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq, int atkCount, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4012);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,atkCount);
			Proud.Marshaler.Write(__msg,pos);
			Proud.Marshaler.Write(__msg,dir);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerAttack, (Nettention.Proud.RmiID)(4012));
		}

		/// <summary>
		/// Sends ID 4013 with charSeq, skillCode, pos, dir and a trailing int etc. Because etc
		/// comes after the vectors, the reader must decode both vectors before it reaches it.
		/// </summary>
		public bool PlayerSkill(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int skillCode, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir, int etc)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4013);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,skillCode);
			Proud.Marshaler.Write(__msg,pos);
			Proud.Marshaler.Write(__msg,dir);
			Nettention.Proud.Marshaler.Write(__msg,etc);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_PlayerSkill, (Nettention.Proud.RmiID)(4013));
		}

		/// <summary>
		/// Array form of PlayerSkill, writing the same five fields after ID 4013.
		/// </summary>
		public bool PlayerSkill(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq, int skillCode, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir, int etc)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4013);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,skillCode);
			Proud.Marshaler.Write(__msg,pos);
			Proud.Marshaler.Write(__msg,dir);
			Nettention.Proud.Marshaler.Write(__msg,etc);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerSkill, (Nettention.Proud.RmiID)(4013));
		}

		/// <summary>
		/// Sends ID 4014 with charSeq and skillCode as two ints.
		/// </summary>
		public bool PlayerLinkedSkill(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int skillCode)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4014);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,skillCode);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_PlayerLinkedSkill, (Nettention.Proud.RmiID)(4014));
		}

		/// <summary>
		/// Array form of PlayerLinkedSkill with ID 4014.
		/// </summary>
		public bool PlayerLinkedSkill(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq, int skillCode)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4014);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,skillCode);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerLinkedSkill, (Nettention.Proud.RmiID)(4014));
		}

		/// <summary>
		/// Sends ID 4015 with charSeq and an int delta. It has the same two-int shape as
		/// PlayerLinkedSkill, so only the ID separates the two on receipt.
		/// </summary>
		public bool PlayerAddMp(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int delta)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4015);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,delta);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_PlayerAddMp, (Nettention.Proud.RmiID)(4015));
		}

		/// <summary>
		/// Array form of PlayerAddMp, with ID 4015 then charSeq and delta.
		/// </summary>
		public bool PlayerAddMp(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq, int delta)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4015);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,delta);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerAddMp, (Nettention.Proud.RmiID)(4015));
		}

		/// <summary>
		/// Sends ID 4016 with three ints: charSeq, levelType, then level.
		/// </summary>
		public bool PlayerLevelUp(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int levelType, int level)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4016);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,levelType);
			Nettention.Proud.Marshaler.Write(__msg,level);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_PlayerLevelUp, (Nettention.Proud.RmiID)(4016));
		}

		/// <summary>
		/// Array form of PlayerLevelUp under ID 4016.
		/// </summary>
		public bool PlayerLevelUp(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq, int levelType, int level)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4016);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,levelType);
			Nettention.Proud.Marshaler.Write(__msg,level);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerLevelUp, (Nettention.Proud.RmiID)(4016));
		}

		/// <summary>
		/// Sends ID 4017 with charSeq, code, a float value and id. Three ints surround one float,
		/// so the reader must switch to a float read at the third field.
		/// </summary>
		public bool PlayerBless(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int code, float value, int id)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4017);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,code);
			Nettention.Proud.Marshaler.Write(__msg,value);
			Nettention.Proud.Marshaler.Write(__msg,id);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_PlayerBless, (Nettention.Proud.RmiID)(4017));
		}

		/// <summary>
		/// Array form of PlayerBless with the ID 4017 field order.
		/// </summary>
		public bool PlayerBless(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq, int code, float value, int id)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4017);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,code);
			Nettention.Proud.Marshaler.Write(__msg,value);
			Nettention.Proud.Marshaler.Write(__msg,id);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerBless, (Nettention.Proud.RmiID)(4017));
		}

		/// <summary>
		/// Sends ID 4018 with charSeq, then pos, then dir.
		/// </summary>
		public bool PlayerSmoothMove(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4018);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Proud.Marshaler.Write(__msg,pos);
			Proud.Marshaler.Write(__msg,dir);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_PlayerSmoothMove, (Nettention.Proud.RmiID)(4018));
		}

		/// <summary>
		/// Array form of PlayerSmoothMove, with the same three fields after ID 4018.
		/// </summary>
		public bool PlayerSmoothMove(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4018);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Proud.Marshaler.Write(__msg,pos);
			Proud.Marshaler.Write(__msg,dir);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerSmoothMove, (Nettention.Proud.RmiID)(4018));
		}

		/// <summary>
		/// Sends ID 4019 with only charSeq after it.
		/// </summary>
		public bool PlayerRunDash(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4019);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_PlayerRunDash, (Nettention.Proud.RmiID)(4019));
		}

		/// <summary>
		/// Array form of PlayerRunDash with ID 4019.
		/// </summary>
		public bool PlayerRunDash(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4019);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerRunDash, (Nettention.Proud.RmiID)(4019));
		}

		/// <summary>
		/// Sends ID 4020 with only charSeq. It has the same shape as PlayerRunDash and is told
		/// apart only by its ID.
		/// </summary>
		public bool PlayerFever(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4020);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_PlayerFever, (Nettention.Proud.RmiID)(4020));
		}

		/// <summary>
		/// Array form of PlayerFever with ID 4020.
		/// </summary>
		public bool PlayerFever(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4020);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerFever, (Nettention.Proud.RmiID)(4020));
		}

		/// <summary>
		/// Sends ID 4021 with charSeq, key, code and a List of int args, which is written last. The
		/// list goes through the Proud.Marshaler overload, so its encoding, including how an empty
		/// or null list is handled, is decided there.
		/// </summary>
		public bool PlayerInvokePassive(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int key, int code, System.Collections.Generic.List<int> args)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4021);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,key);
			Nettention.Proud.Marshaler.Write(__msg,code);
			Proud.Marshaler.Write(__msg,args);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_PlayerInvokePassive, (Nettention.Proud.RmiID)(4021));
		}

		/// <summary>
		/// Array form of PlayerInvokePassive; args stays the final field after ID 4021.
		/// </summary>
		public bool PlayerInvokePassive(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq, int key, int code, System.Collections.Generic.List<int> args)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4021);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Nettention.Proud.Marshaler.Write(__msg,key);
			Nettention.Proud.Marshaler.Write(__msg,code);
			Proud.Marshaler.Write(__msg,args);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerInvokePassive, (Nettention.Proud.RmiID)(4021));
		}

		/// <summary>
		/// Sends ID 4022 with charSeq, pos, petSeq and uniqCode. Unlike most calls here, a vector
		/// sits between the ints, second in the list.
		/// </summary>
		public bool PlayerSpawnPet(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, UnityEngine.Vector3 pos, int petSeq, int uniqCode)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4022);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Proud.Marshaler.Write(__msg,pos);
			Nettention.Proud.Marshaler.Write(__msg,petSeq);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_PlayerSpawnPet, (Nettention.Proud.RmiID)(4022));
		}

		/// <summary>
		/// Array form of PlayerSpawnPet, writing charSeq, pos, petSeq and uniqCode after ID 4022.
		/// </summary>
		public bool PlayerSpawnPet(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int charSeq, UnityEngine.Vector3 pos, int petSeq, int uniqCode)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4022);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,charSeq);
			Proud.Marshaler.Write(__msg,pos);
			Nettention.Proud.Marshaler.Write(__msg,petSeq);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerSpawnPet, (Nettention.Proud.RmiID)(4022));
		}

		/// <summary>
		/// Sends ID 4023 with monCode, uniqCode, pos, dir, a bool minion and an int buffCode. This
		/// is the longest argument list in the class, six fields after the ID.
		/// </summary>
		public bool MonsterSpawn(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int monCode, int uniqCode, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir, bool minion, int buffCode)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4023);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,monCode);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Proud.Marshaler.Write(__msg,pos);
			Proud.Marshaler.Write(__msg,dir);
			Nettention.Proud.Marshaler.Write(__msg,minion);
			Nettention.Proud.Marshaler.Write(__msg,buffCode);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_MonsterSpawn, (Nettention.Proud.RmiID)(4023));
		}

		/// <summary>
		/// Array form of MonsterSpawn with the same six-field layout under ID 4023.
		/// </summary>
		public bool MonsterSpawn(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int monCode, int uniqCode, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir, bool minion, int buffCode)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4023);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,monCode);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Proud.Marshaler.Write(__msg,pos);
			Proud.Marshaler.Write(__msg,dir);
			Nettention.Proud.Marshaler.Write(__msg,minion);
			Nettention.Proud.Marshaler.Write(__msg,buffCode);

			return RmiSend(remotes, rmiContext, __msg, RmiName_MonsterSpawn, (Nettention.Proud.RmiID)(4023));
		}

		/// <summary>
		/// Sends ID 4024 with uniqCode and targetUniqCode, both ints.
		/// </summary>
		public bool MonsterTarget(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uniqCode, int targetUniqCode)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4024);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Nettention.Proud.Marshaler.Write(__msg,targetUniqCode);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_MonsterTarget, (Nettention.Proud.RmiID)(4024));
		}

		/// <summary>
		/// Array form of MonsterTarget with ID 4024.
		/// </summary>
		public bool MonsterTarget(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int uniqCode, int targetUniqCode)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4024);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Nettention.Proud.Marshaler.Write(__msg,targetUniqCode);

			return RmiSend(remotes, rmiContext, __msg, RmiName_MonsterTarget, (Nettention.Proud.RmiID)(4024));
		}

		/// <summary>
		/// Sends ID 4025 with one NetBuffEvent. Its payload is shaped exactly like ObjectTakeBuff,
		/// and the ID is the only difference between them.
		/// </summary>
		public bool MonsterTakeBuff(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, NetBuffEvent netevt)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4025);
			__msg.Write(__rmiID);
			Proud.Marshaler.Write(__msg,netevt);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_MonsterTakeBuff, (Nettention.Proud.RmiID)(4025));
		}

		/// <summary>
		/// Array form of MonsterTakeBuff with ID 4025.
		/// </summary>
		public bool MonsterTakeBuff(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, NetBuffEvent netevt)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4025);
			__msg.Write(__rmiID);
			Proud.Marshaler.Write(__msg,netevt);

			return RmiSend(remotes, rmiContext, __msg, RmiName_MonsterTakeBuff, (Nettention.Proud.RmiID)(4025));
		}

		/// <summary>
		/// Sends ID 4026 with an int targetUniqCode and then two floats, downVal and armorBreak, in
		/// that order.
		/// </summary>
		public bool MonsterSuperArmor(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int targetUniqCode, float downVal, float armorBreak)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4026);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,targetUniqCode);
			Nettention.Proud.Marshaler.Write(__msg,downVal);
			Nettention.Proud.Marshaler.Write(__msg,armorBreak);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_MonsterSuperArmor, (Nettention.Proud.RmiID)(4026));
		}

		/// <summary>
		/// Array form of MonsterSuperArmor under ID 4026.
		/// </summary>
		public bool MonsterSuperArmor(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int targetUniqCode, float downVal, float armorBreak)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4026);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,targetUniqCode);
			Nettention.Proud.Marshaler.Write(__msg,downVal);
			Nettention.Proud.Marshaler.Write(__msg,armorBreak);

			return RmiSend(remotes, rmiContext, __msg, RmiName_MonsterSuperArmor, (Nettention.Proud.RmiID)(4026));
		}

		/// <summary>
		/// Sends ID 4027 with three ints: ownerUniqCode, ctlIndex and uniqCode. The owner comes
		/// first and the new object's uniqCode comes last.
		/// </summary>
		public bool ProjectileCreate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int ownerUniqCode, int ctlIndex, int uniqCode)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4027);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,ownerUniqCode);
			Nettention.Proud.Marshaler.Write(__msg,ctlIndex);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_ProjectileCreate, (Nettention.Proud.RmiID)(4027));
		}

		/// <summary>
		/// Array form of ProjectileCreate with ID 4027.
		/// </summary>
		public bool ProjectileCreate(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int ownerUniqCode, int ctlIndex, int uniqCode)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4027);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,ownerUniqCode);
			Nettention.Proud.Marshaler.Write(__msg,ctlIndex);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);

			return RmiSend(remotes, rmiContext, __msg, RmiName_ProjectileCreate, (Nettention.Proud.RmiID)(4027));
		}

		/// <summary>
		/// Sends ID 4028 with uniqCode and targetUniqCode. It has the same two-int shape as
		/// MonsterTarget but carries its own ID.
		/// </summary>
		public bool ProjectileTarget(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int uniqCode, int targetUniqCode)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4028);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Nettention.Proud.Marshaler.Write(__msg,targetUniqCode);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_ProjectileTarget, (Nettention.Proud.RmiID)(4028));
		}

		/// <summary>
		/// Array form of ProjectileTarget with ID 4028.
		/// </summary>
		public bool ProjectileTarget(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int uniqCode, int targetUniqCode)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4028);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,uniqCode);
			Nettention.Proud.Marshaler.Write(__msg,targetUniqCode);

			return RmiSend(remotes, rmiContext, __msg, RmiName_ProjectileTarget, (Nettention.Proud.RmiID)(4028));
		}

		/// <summary>
		/// Sends ID 4029 with two ints, command and then type.
		/// </summary>
		public bool StageCommand(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int command, int type)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4029);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,command);
			Nettention.Proud.Marshaler.Write(__msg,type);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_StageCommand, (Nettention.Proud.RmiID)(4029));
		}

		/// <summary>
		/// Array form of StageCommand under ID 4029.
		/// </summary>
		public bool StageCommand(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int command, int type)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4029);
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,command);
			Nettention.Proud.Marshaler.Write(__msg,type);

			return RmiSend(remotes, rmiContext, __msg, RmiName_StageCommand, (Nettention.Proud.RmiID)(4029));
		}

		/// <summary>
		/// Sends ID 4030, the highest ID in this class, with no arguments; the message holds only
		/// the ID.
		/// </summary>
		public bool StageReadyWakeUp(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4030);
			__msg.Write(__rmiID);

			Nettention.Proud.HostID[] __remote = new Nettention.Proud.HostID[1];
			__remote[0] = remote;
			return RmiSend(__remote, rmiContext, __msg, RmiName_StageReadyWakeUp, (Nettention.Proud.RmiID)(4030));
		}

		/// <summary>
		/// Array form of StageReadyWakeUp, which also writes just ID 4030.
		/// </summary>
		public bool StageReadyWakeUp(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();;
			
			Nettention.Proud.RmiID __rmiID = (Nettention.Proud.RmiID)(4030);
			__msg.Write(__rmiID);

			return RmiSend(remotes, rmiContext, __msg, RmiName_StageReadyWakeUp, (Nettention.Proud.RmiID)(4030));
		}

		/// <summary>
		/// Supplies the base class with the list of RMI IDs from Common.RmiIDList. The IDs written
		/// by this class run from 4001 to 4030.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList() { return Common.RmiIDList; }
	}
}
