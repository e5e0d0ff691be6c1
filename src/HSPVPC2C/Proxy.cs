/******************************************************
                         주의
    본 파일은 Proud 예하의 IDLCompiler에 의해 자동으로 생성된
    Proxy/Stub 소스 파일입니다.
    이 파일을 임의로 수정하면 IDL 컴파일러로 새로 파일을 생성했을
    때 수정한 코드가 사라집니다.
 ******************************************************/
using Nettention.Proud;
using HSPVPC2C;
using System;
using UnityEngine;
using System.Collections.Generic;

namespace HSPVPC2C
{
	#region Proxy
	/// <summary>
	/// Turns calls to its named send methods into network messages and hands them to the RmiSend of
	/// its RmiProxy base. Every send method builds a fresh Message, copies the simple-packet
	/// setting from base.core, writes a fixed numeric RmiID from 4001 to 4038, marshals its
	/// arguments in declaration order, and sends to the given hosts with the caller's RmiContext.
	/// Each operation comes as a pair of overloads: one takes a single HostID and wraps it in a
	/// one-element array, the other takes an array, and both write identical bytes. A receiver must
	/// read the fields in the same order under the same ID, and GetRmiIDList exposes the ID set
	/// held in HSPVPC2C.Common.
	/// </summary>
	class Proxy : RmiProxy
	{
/// <summary>
/// These 38 names match the send operations one for one, in the same order as their IDs 4001 to
/// 4038, and each is passed to RmiSend beside its ID; renaming one changes only the text handed
/// over, not the ID written into the message.
/// </summary>
const string RmiName_SystemInfo = "SystemInfo";
const string RmiName_MapInfo = "MapInfo";
const string RmiName_SystemPVPInfo = "SystemPVPInfo";
const string RmiName_SystemLoadComplete = "SystemLoadComplete";
const string RmiName_HeroCompleteRegisterInfo = "HeroCompleteRegisterInfo";
const string RmiName_HeroCompletePuppet = "HeroCompletePuppet";
const string RmiName_HeroReadySkills = "HeroReadySkills";
const string RmiName_HeroCompleteReadySkills = "HeroCompleteReadySkills";
const string RmiName_SystemLoadingComplete = "SystemLoadingComplete";
const string RmiName_SystemStart = "SystemStart";
const string RmiName_SystemQuit = "SystemQuit";
const string RmiName_SpawnBuff = "SpawnBuff";
const string RmiName_HeroEatBuff = "HeroEatBuff";
const string RmiName_DeleteBuff = "DeleteBuff";
const string RmiName_RemoteSetBuff = "RemoteSetBuff";
const string RmiName_ObjectSpawn = "ObjectSpawn";
const string RmiName_ObjectState = "ObjectState";
const string RmiName_ObjectAddHp = "ObjectAddHp";
const string RmiName_ObjectPosition = "ObjectPosition";
const string RmiName_ObjectDirection = "ObjectDirection";
const string RmiName_ObjectTakeBuff = "ObjectTakeBuff";
const string RmiName_ObjectTakeDamage = "ObjectTakeDamage";
const string RmiName_PlayerAttack = "PlayerAttack";
const string RmiName_PlayerSkill = "PlayerSkill";
const string RmiName_PlayerLinkedSkill = "PlayerLinkedSkill";
const string RmiName_PlayerAddMp = "PlayerAddMp";
const string RmiName_PlayerLevelUp = "PlayerLevelUp";
const string RmiName_PlayerBless = "PlayerBless";
const string RmiName_PlayerSmoothMove = "PlayerSmoothMove";
const string RmiName_PlayerRunDash = "PlayerRunDash";
const string RmiName_PlayerFever = "PlayerFever";
const string RmiName_PlayerInvokePassive = "PlayerInvokePassive";
const string RmiName_PlayerSpawnPet = "PlayerSpawnPet";
const string RmiName_PlayerFury = "PlayerFury";
const string RmiName_MonsterSpawn = "MonsterSpawn";
const string RmiName_MonsterTarget = "MonsterTarget";
const string RmiName_ProjectileCreate = "ProjectileCreate";
const string RmiName_ProjectileTarget = "ProjectileTarget";

		/// <summary>
		/// Aliases the first name in the list, SystemInfo, whose ID 4001 is the lowest used here;
		/// no method in this class reads it.
		/// </summary>
		const string RmiName_First = RmiName_SystemInfo;

		/// <summary>
		/// The proxy holds no state of its own; every send reads base.core at call time, so a core
		/// must be present in the base before any method below runs.
		/// </summary>
		public Proxy(){}

		/// <summary>
		/// Sends ID 4001 to one host, followed by the marshaled info and then the response flag,
		/// and returns whatever RmiSend reports for that send.
		/// </summary>
		public bool SystemInfo(HostID remote, RmiContext rmiContext , PVPNetManager.PVPUserInfo info,bool response)
		{
			// A new Message per call means nothing written for one send carries over into the
			// next.
			Message __msg = new Message();
			// The packet mode is read from the core on every call rather than cached, so each
			// message matches the core's setting at the moment it is built.
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			// The ID has to be written before any argument, because the receiving side reads it
			// first to decide how to parse the remaining fields; 4001 must stay paired with this
			// info-then-response layout.
			__msg.Write((RmiID)4001);
			// The order of these writes is the wire layout: info first, then response. Swapping
			// the two lines would make a receiver that expects info first misread the bytes.
			Proud.Marshaler.Write( __msg , info );
			Proud.Marshaler.Write( __msg , response );

			// The single host becomes a one-element array so this overload goes through the same
			// RmiSend path as the array form; a call for host H sends the same bytes as the array
			// overload given {H}.
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemInfo, (RmiID)4001);
		}

		/// <summary>
		/// Multicast form of SystemInfo: the message is built once and handed to RmiSend with the
		/// whole remotes array, so every listed host gets the same ID 4001 payload.
		/// </summary>
		public bool SystemInfo(HostID[] remotes, RmiContext rmiContext , PVPNetManager.PVPUserInfo info,bool response)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4001);
			Proud.Marshaler.Write( __msg , info );
			Proud.Marshaler.Write( __msg , response );

			// The name constant and the ID travel together; passing a mismatched pair would attach
			// the wrong name to this ID in whatever RmiSend does with the name.
			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemInfo, (RmiID)4001);
		}

		/// <summary>
		/// Carries a single Int32 after ID 4002. For mapIdx 7 the message holds the ID 4002
		/// followed by the marshaled 7, and nothing else.
		/// </summary>
		public bool MapInfo(HostID remote, RmiContext rmiContext , Int32 mapIdx)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4002);
			Proud.Marshaler.Write( __msg , mapIdx );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_MapInfo, (RmiID)4002);
		}

		/// <summary>
		/// Writes the same two values as the single-host form; both overloads must stay in step,
		/// because a receiver cannot tell which one produced the message.
		/// </summary>
		public bool MapInfo(HostID[] remotes, RmiContext rmiContext , Int32 mapIdx)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4002);
			Proud.Marshaler.Write( __msg , mapIdx );

			return RmiSend(remotes, rmiContext, __msg, RmiName_MapInfo, (RmiID)4002);
		}

		/// <summary>
		/// ID 4003 with three fields in order: offense, defense, then the PvpRewardInfo. Both Int32
		/// values come before the structured one, so a receiver reads the two integers before
		/// decoding modeInfo.
		/// </summary>
		public bool SystemPVPInfo(HostID remote, RmiContext rmiContext , Int32 offense,Int32 defense,PvpRewardInfo modeInfo)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4003);
			Proud.Marshaler.Write( __msg , offense );
			Proud.Marshaler.Write( __msg , defense );
			Proud.Marshaler.Write( __msg , modeInfo );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemPVPInfo, (RmiID)4003);
		}

		/// <summary>
		/// Array form of SystemPVPInfo; any change to the field list has to be made here and in the
		/// single-host version together.
		/// </summary>
		public bool SystemPVPInfo(HostID[] remotes, RmiContext rmiContext , Int32 offense,Int32 defense,PvpRewardInfo modeInfo)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4003);
			Proud.Marshaler.Write( __msg , offense );
			Proud.Marshaler.Write( __msg , defense );
			Proud.Marshaler.Write( __msg , modeInfo );

			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemPVPInfo, (RmiID)4003);
		}

		/// <summary>
		/// ID 4004 with charSeq as the only field. For charSeq 12 the message is ID 4004 followed
		/// by the marshaled 12.
		/// </summary>
		public bool SystemLoadComplete(HostID remote, RmiContext rmiContext , Int32 charSeq)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4004);
			Proud.Marshaler.Write( __msg , charSeq );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemLoadComplete, (RmiID)4004);
		}

		public bool SystemLoadComplete(HostID[] remotes, RmiContext rmiContext , Int32 charSeq)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4004);
			Proud.Marshaler.Write( __msg , charSeq );

			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemLoadComplete, (RmiID)4004);
		}

		/// <summary>
		/// Takes no arguments, so the message is just ID 4005, and the ID alone is what the
		/// receiver acts on.
		/// </summary>
		public bool HeroCompleteRegisterInfo(HostID remote, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4005);

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroCompleteRegisterInfo, (RmiID)4005);
		}

		public bool HeroCompleteRegisterInfo(HostID[] remotes, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4005);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroCompleteRegisterInfo, (RmiID)4005);
		}

		/// <summary>
		/// Another ID-only message, 4006; its meaning comes entirely from which ID arrives, so
		/// changing the number would route it to a different handler on the receiving side.
		/// </summary>
		public bool HeroCompletePuppet(HostID remote, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4006);

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroCompletePuppet, (RmiID)4006);
		}

		public bool HeroCompletePuppet(HostID[] remotes, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4006);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroCompletePuppet, (RmiID)4006);
		}

		/// <summary>
		/// ID 4007 followed by the whole skillCodes list, written as one marshaled field, so the
		/// receiver reads it back as a list rather than as separate integers.
		/// </summary>
		public bool HeroReadySkills(HostID remote, RmiContext rmiContext , List<Int32> skillCodes)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4007);
			Proud.Marshaler.Write( __msg , skillCodes );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroReadySkills, (RmiID)4007);
		}

		public bool HeroReadySkills(HostID[] remotes, RmiContext rmiContext , List<Int32> skillCodes)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4007);
			Proud.Marshaler.Write( __msg , skillCodes );

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroReadySkills, (RmiID)4007);
		}

		/// <summary>
		/// ID 4008 with no payload. It is kept apart from 4007, which carries the skill list,
		/// purely by its ID.
		/// </summary>
		public bool HeroCompleteReadySkills(HostID remote, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4008);

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroCompleteReadySkills, (RmiID)4008);
		}

		public bool HeroCompleteReadySkills(HostID[] remotes, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4008);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroCompleteReadySkills, (RmiID)4008);
		}

		/// <summary>
		/// ID 4009 with no payload; both overloads write only the ID before sending.
		/// </summary>
		public bool SystemLoadingComplete(HostID remote, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4009);

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemLoadingComplete, (RmiID)4009);
		}

		public bool SystemLoadingComplete(HostID[] remotes, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4009);

			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemLoadingComplete, (RmiID)4009);
		}

		/// <summary>
		/// ID 4010 with serverTimeMs. The value is declared Int64, so the receiver must read a
		/// 64-bit field here, not an Int32.
		/// </summary>
		public bool SystemStart(HostID remote, RmiContext rmiContext , Int64 serverTimeMs)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4010);
			Proud.Marshaler.Write( __msg , serverTimeMs );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemStart, (RmiID)4010);
		}

		public bool SystemStart(HostID[] remotes, RmiContext rmiContext , Int64 serverTimeMs)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4010);
			Proud.Marshaler.Write( __msg , serverTimeMs );

			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemStart, (RmiID)4010);
		}

		/// <summary>
		/// ID 4011 with no payload; like the other ID-only sends, it still goes through RmiSend
		/// with the caller's RmiContext.
		/// </summary>
		public bool SystemQuit(HostID remote, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4011);

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SystemQuit, (RmiID)4011);
		}

		public bool SystemQuit(HostID[] remotes, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4011);

			return RmiSend(remotes, rmiContext, __msg, RmiName_SystemQuit, (RmiID)4011);
		}

		/// <summary>
		/// ID 4012 with objCode, buffCode and a UnityEngine Vector3 position, in that order. The
		/// Vector3 is passed to Proud.Marshaler.Write like any other field, so the receiving side
		/// needs a matching Vector3 read after the two integers.
		/// </summary>
		public bool SpawnBuff(HostID remote, RmiContext rmiContext , Int32 objCode,Int32 buffCode,Vector3 position)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4012);
			Proud.Marshaler.Write( __msg , objCode );
			Proud.Marshaler.Write( __msg , buffCode );
			Proud.Marshaler.Write( __msg , position );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_SpawnBuff, (RmiID)4012);
		}

		public bool SpawnBuff(HostID[] remotes, RmiContext rmiContext , Int32 objCode,Int32 buffCode,Vector3 position)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4012);
			Proud.Marshaler.Write( __msg , objCode );
			Proud.Marshaler.Write( __msg , buffCode );
			Proud.Marshaler.Write( __msg , position );

			return RmiSend(remotes, rmiContext, __msg, RmiName_SpawnBuff, (RmiID)4012);
		}

		/// <summary>
		/// ID 4013 with objCode, then buffCode. HeroEatBuff and DeleteBuff write the same two Int32
		/// fields, so only the ID, 4013 versus 4014, tells them apart.
		/// </summary>
		public bool HeroEatBuff(HostID remote, RmiContext rmiContext , Int32 objCode,Int32 buffCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4013);
			Proud.Marshaler.Write( __msg , objCode );
			Proud.Marshaler.Write( __msg , buffCode );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_HeroEatBuff, (RmiID)4013);
		}

		public bool HeroEatBuff(HostID[] remotes, RmiContext rmiContext , Int32 objCode,Int32 buffCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4013);
			Proud.Marshaler.Write( __msg , objCode );
			Proud.Marshaler.Write( __msg , buffCode );

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroEatBuff, (RmiID)4013);
		}

		/// <summary>
		/// Same layout as HeroEatBuff under ID 4014; for objCode 3 and buffCode 9 the message is
		/// 4014, 3, 9.
		/// </summary>
		public bool DeleteBuff(HostID remote, RmiContext rmiContext , Int32 objCode,Int32 buffCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4014);
			Proud.Marshaler.Write( __msg , objCode );
			Proud.Marshaler.Write( __msg , buffCode );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_DeleteBuff, (RmiID)4014);
		}

		public bool DeleteBuff(HostID[] remotes, RmiContext rmiContext , Int32 objCode,Int32 buffCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4014);
			Proud.Marshaler.Write( __msg , objCode );
			Proud.Marshaler.Write( __msg , buffCode );

			return RmiSend(remotes, rmiContext, __msg, RmiName_DeleteBuff, (RmiID)4014);
		}

		/// <summary>
		/// ID 4015 with a single BuffEvent marshaled as one field; the layout inside that field is
		/// decided by the marshaler for that type, not here.
		/// </summary>
		public bool RemoteSetBuff(HostID remote, RmiContext rmiContext , BuffEvent buff)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4015);
			Proud.Marshaler.Write( __msg , buff );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_RemoteSetBuff, (RmiID)4015);
		}

		public bool RemoteSetBuff(HostID[] remotes, RmiContext rmiContext , BuffEvent buff)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4015);
			Proud.Marshaler.Write( __msg , buff );

			return RmiSend(remotes, rmiContext, __msg, RmiName_RemoteSetBuff, (RmiID)4015);
		}

		/// <summary>
		/// ID 4016 with five fields: uniqCode, pathKey, pos, dir, and the spawnByStageController
		/// flag last. The two Vector3 values go position first, then direction, so the receiver
		/// must read them in that order.
		/// </summary>
		public bool ObjectSpawn(HostID remote, RmiContext rmiContext , Int32 uniqCode,Int32 pathKey,Vector3 pos,Vector3 dir,bool spawnByStageController)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4016);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , pathKey );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , dir );
			Proud.Marshaler.Write( __msg , spawnByStageController );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectSpawn, (RmiID)4016);
		}

		public bool ObjectSpawn(HostID[] remotes, RmiContext rmiContext , Int32 uniqCode,Int32 pathKey,Vector3 pos,Vector3 dir,bool spawnByStageController)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4016);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , pathKey );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , dir );
			Proud.Marshaler.Write( __msg , spawnByStageController );

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectSpawn, (RmiID)4016);
		}

		/// <summary>
		/// ID 4017 with uniqCode, stateKey, pos and dir. It shares the pos-then-dir order with
		/// ObjectSpawn but has no trailing flag.
		/// </summary>
		public bool ObjectState(HostID remote, RmiContext rmiContext , Int32 uniqCode,Int32 stateKey,Vector3 pos,Vector3 dir)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4017);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , stateKey );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , dir );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectState, (RmiID)4017);
		}

		public bool ObjectState(HostID[] remotes, RmiContext rmiContext , Int32 uniqCode,Int32 stateKey,Vector3 pos,Vector3 dir)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4017);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , stateKey );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , dir );

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectState, (RmiID)4017);
		}

		/// <summary>
		/// ID 4018 with uniqCode and a signed Int32 delta. The delta is written as given: for
		/// uniqCode 4 and delta -25 the message is 4018, 4, -25, with no clamping before sending.
		/// </summary>
		public bool ObjectAddHp(HostID remote, RmiContext rmiContext , Int32 uniqCode,Int32 delta)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4018);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , delta );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectAddHp, (RmiID)4018);
		}

		public bool ObjectAddHp(HostID[] remotes, RmiContext rmiContext , Int32 uniqCode,Int32 delta)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4018);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , delta );

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectAddHp, (RmiID)4018);
		}

		/// <summary>
		/// ID 4019 with uniqCode and one Vector3. ObjectDirection under 4020 has the same shape, so
		/// the ID alone separates a position update from a direction update.
		/// </summary>
		public bool ObjectPosition(HostID remote, RmiContext rmiContext , Int32 uniqCode,Vector3 pos)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4019);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , pos );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectPosition, (RmiID)4019);
		}

		public bool ObjectPosition(HostID[] remotes, RmiContext rmiContext , Int32 uniqCode,Vector3 pos)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4019);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , pos );

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectPosition, (RmiID)4019);
		}

		/// <summary>
		/// ID 4020 with uniqCode and dir, the same two-field layout as ObjectPosition under 4019.
		/// </summary>
		public bool ObjectDirection(HostID remote, RmiContext rmiContext , Int32 uniqCode,Vector3 dir)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4020);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , dir );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectDirection, (RmiID)4020);
		}

		public bool ObjectDirection(HostID[] remotes, RmiContext rmiContext , Int32 uniqCode,Vector3 dir)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4020);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , dir );

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectDirection, (RmiID)4020);
		}

		/// <summary>
		/// ID 4021 with one NetBuffEvent. It differs from RemoteSetBuff, 4015, in both ID and
		/// payload type, so the two messages are parsed differently.
		/// </summary>
		public bool ObjectTakeBuff(HostID remote, RmiContext rmiContext , NetBuffEvent netevt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4021);
			Proud.Marshaler.Write( __msg , netevt );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectTakeBuff, (RmiID)4021);
		}

		public bool ObjectTakeBuff(HostID[] remotes, RmiContext rmiContext , NetBuffEvent netevt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4021);
			Proud.Marshaler.Write( __msg , netevt );

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectTakeBuff, (RmiID)4021);
		}

		/// <summary>
		/// ID 4022 writes the Single damage, then the critical flag, then the NetDamageEvent. The
		/// damage is a float, unlike the Int32 delta of ObjectAddHp, so the receiver must read it
		/// as a Single.
		/// </summary>
		public bool ObjectTakeDamage(HostID remote, RmiContext rmiContext , Single damage,bool critical,NetDamageEvent netevt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4022);
			Proud.Marshaler.Write( __msg , damage );
			Proud.Marshaler.Write( __msg , critical );
			Proud.Marshaler.Write( __msg , netevt );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ObjectTakeDamage, (RmiID)4022);
		}

		public bool ObjectTakeDamage(HostID[] remotes, RmiContext rmiContext , Single damage,bool critical,NetDamageEvent netevt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4022);
			Proud.Marshaler.Write( __msg , damage );
			Proud.Marshaler.Write( __msg , critical );
			Proud.Marshaler.Write( __msg , netevt );

			return RmiSend(remotes, rmiContext, __msg, RmiName_ObjectTakeDamage, (RmiID)4022);
		}

		/// <summary>
		/// ID 4023 with charSeq, atkCount, pos and dir. For charSeq 5 and atkCount 2 the message
		/// starts 4023, 5, 2, followed by the two vectors.
		/// </summary>
		public bool PlayerAttack(HostID remote, RmiContext rmiContext , Int32 charSeq,Int32 atkCount,Vector3 pos,Vector3 dir)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4023);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , atkCount );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , dir );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerAttack, (RmiID)4023);
		}

		public bool PlayerAttack(HostID[] remotes, RmiContext rmiContext , Int32 charSeq,Int32 atkCount,Vector3 pos,Vector3 dir)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4023);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , atkCount );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , dir );

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerAttack, (RmiID)4023);
		}

		/// <summary>
		/// ID 4024 with charSeq, skillCode, pos, dir and an Int32 named etc, which is written last,
		/// after both vectors.
		/// </summary>
		public bool PlayerSkill(HostID remote, RmiContext rmiContext , Int32 charSeq,Int32 skillCode,Vector3 pos,Vector3 dir,Int32 etc)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4024);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , skillCode );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , dir );
			Proud.Marshaler.Write( __msg , etc );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerSkill, (RmiID)4024);
		}

		public bool PlayerSkill(HostID[] remotes, RmiContext rmiContext , Int32 charSeq,Int32 skillCode,Vector3 pos,Vector3 dir,Int32 etc)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4024);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , skillCode );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , dir );
			Proud.Marshaler.Write( __msg , etc );

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerSkill, (RmiID)4024);
		}

		/// <summary>
		/// ID 4025 with charSeq and skillCode only, without the position, direction and etc fields
		/// that PlayerSkill carries under 4024.
		/// </summary>
		public bool PlayerLinkedSkill(HostID remote, RmiContext rmiContext , Int32 charSeq,Int32 skillCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4025);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , skillCode );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerLinkedSkill, (RmiID)4025);
		}

		public bool PlayerLinkedSkill(HostID[] remotes, RmiContext rmiContext , Int32 charSeq,Int32 skillCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4025);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , skillCode );

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerLinkedSkill, (RmiID)4025);
		}

		/// <summary>
		/// ID 4026 with charSeq and a signed Int32 delta, written unchanged, so a negative delta
		/// goes out as it is.
		/// </summary>
		public bool PlayerAddMp(HostID remote, RmiContext rmiContext , Int32 charSeq,Int32 delta)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4026);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , delta );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerAddMp, (RmiID)4026);
		}

		public bool PlayerAddMp(HostID[] remotes, RmiContext rmiContext , Int32 charSeq,Int32 delta)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4026);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , delta );

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerAddMp, (RmiID)4026);
		}

		/// <summary>
		/// ID 4027 with charSeq, levelType and level, three Int32 values in that order; a receiver
		/// that read levelType and level the other way round would swap them.
		/// </summary>
		public bool PlayerLevelUp(HostID remote, RmiContext rmiContext , Int32 charSeq,Int32 levelType,Int32 level)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4027);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , levelType );
			Proud.Marshaler.Write( __msg , level );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerLevelUp, (RmiID)4027);
		}

		public bool PlayerLevelUp(HostID[] remotes, RmiContext rmiContext , Int32 charSeq,Int32 levelType,Int32 level)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4027);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , levelType );
			Proud.Marshaler.Write( __msg , level );

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerLevelUp, (RmiID)4027);
		}

		/// <summary>
		/// ID 4028 with charSeq, code, the Single value and id. The float sits between Int32
		/// fields, so the receiver must read Int32, Int32, Single, Int32 in that sequence.
		/// </summary>
		public bool PlayerBless(HostID remote, RmiContext rmiContext , Int32 charSeq,Int32 code,Single value,Int32 id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4028);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , code );
			Proud.Marshaler.Write( __msg , value );
			Proud.Marshaler.Write( __msg , id );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerBless, (RmiID)4028);
		}

		public bool PlayerBless(HostID[] remotes, RmiContext rmiContext , Int32 charSeq,Int32 code,Single value,Int32 id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4028);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , code );
			Proud.Marshaler.Write( __msg , value );
			Proud.Marshaler.Write( __msg , id );

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerBless, (RmiID)4028);
		}

		/// <summary>
		/// ID 4029 with charSeq, pos and dir. Every call builds and sends a complete message; the
		/// RmiContext passed in is the only per-call control over how it is sent.
		/// </summary>
		public bool PlayerSmoothMove(HostID remote, RmiContext rmiContext , Int32 charSeq,Vector3 pos,Vector3 dir)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4029);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , dir );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerSmoothMove, (RmiID)4029);
		}

		public bool PlayerSmoothMove(HostID[] remotes, RmiContext rmiContext , Int32 charSeq,Vector3 pos,Vector3 dir)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4029);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , dir );

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerSmoothMove, (RmiID)4029);
		}

		/// <summary>
		/// ID 4030 with charSeq as the only field; PlayerRunDash and PlayerFever share this
		/// single-field layout and differ only by ID, 4030 versus 4031.
		/// </summary>
		public bool PlayerRunDash(HostID remote, RmiContext rmiContext , Int32 charSeq)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4030);
			Proud.Marshaler.Write( __msg , charSeq );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerRunDash, (RmiID)4030);
		}

		public bool PlayerRunDash(HostID[] remotes, RmiContext rmiContext , Int32 charSeq)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4030);
			Proud.Marshaler.Write( __msg , charSeq );

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerRunDash, (RmiID)4030);
		}

		/// <summary>
		/// ID 4031 with charSeq as the only field.
		/// </summary>
		public bool PlayerFever(HostID remote, RmiContext rmiContext , Int32 charSeq)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4031);
			Proud.Marshaler.Write( __msg , charSeq );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerFever, (RmiID)4031);
		}

		public bool PlayerFever(HostID[] remotes, RmiContext rmiContext , Int32 charSeq)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4031);
			Proud.Marshaler.Write( __msg , charSeq );

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerFever, (RmiID)4031);
		}

		/// <summary>
		/// ID 4032 with charSeq, key and code, then the args list as one trailing field, so the
		/// variable-length part comes after all fixed-size integers.
		/// </summary>
		public bool PlayerInvokePassive(HostID remote, RmiContext rmiContext , Int32 charSeq,Int32 key,Int32 code,List<Int32> args)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4032);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , key );
			Proud.Marshaler.Write( __msg , code );
			Proud.Marshaler.Write( __msg , args );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerInvokePassive, (RmiID)4032);
		}

		public bool PlayerInvokePassive(HostID[] remotes, RmiContext rmiContext , Int32 charSeq,Int32 key,Int32 code,List<Int32> args)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4032);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , key );
			Proud.Marshaler.Write( __msg , code );
			Proud.Marshaler.Write( __msg , args );

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerInvokePassive, (RmiID)4032);
		}

		/// <summary>
		/// ID 4033 with charSeq, pos, petSeq and uniqCode. The Vector3 sits second, so a receiver
		/// must read an Int32, a Vector3, then two Int32 values.
		/// </summary>
		public bool PlayerSpawnPet(HostID remote, RmiContext rmiContext , Int32 charSeq,Vector3 pos,Int32 petSeq,Int32 uniqCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4033);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , petSeq );
			Proud.Marshaler.Write( __msg , uniqCode );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerSpawnPet, (RmiID)4033);
		}

		public bool PlayerSpawnPet(HostID[] remotes, RmiContext rmiContext , Int32 charSeq,Vector3 pos,Int32 petSeq,Int32 uniqCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4033);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , petSeq );
			Proud.Marshaler.Write( __msg , uniqCode );

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerSpawnPet, (RmiID)4033);
		}

		/// <summary>
		/// ID 4034 with charSeq, then a Single value.
		/// </summary>
		public bool PlayerFury(HostID remote, RmiContext rmiContext , Int32 charSeq,Single value)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4034);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , value );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_PlayerFury, (RmiID)4034);
		}

		public bool PlayerFury(HostID[] remotes, RmiContext rmiContext , Int32 charSeq,Single value)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4034);
			Proud.Marshaler.Write( __msg , charSeq );
			Proud.Marshaler.Write( __msg , value );

			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerFury, (RmiID)4034);
		}

		/// <summary>
		/// ID 4035 with six fields: monCode, uniqCode, pos, dir, the minion flag and buffCode. For
		/// monCode 100 and uniqCode 7 the message begins 4035, 100, 7, then the two vectors, the
		/// flag and buffCode.
		/// </summary>
		public bool MonsterSpawn(HostID remote, RmiContext rmiContext , Int32 monCode,Int32 uniqCode,Vector3 pos,Vector3 dir,bool minion,Int32 buffCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4035);
			Proud.Marshaler.Write( __msg , monCode );
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , dir );
			Proud.Marshaler.Write( __msg , minion );
			Proud.Marshaler.Write( __msg , buffCode );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_MonsterSpawn, (RmiID)4035);
		}

		public bool MonsterSpawn(HostID[] remotes, RmiContext rmiContext , Int32 monCode,Int32 uniqCode,Vector3 pos,Vector3 dir,bool minion,Int32 buffCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4035);
			Proud.Marshaler.Write( __msg , monCode );
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , pos );
			Proud.Marshaler.Write( __msg , dir );
			Proud.Marshaler.Write( __msg , minion );
			Proud.Marshaler.Write( __msg , buffCode );

			return RmiSend(remotes, rmiContext, __msg, RmiName_MonsterSpawn, (RmiID)4035);
		}

		/// <summary>
		/// ID 4036 with uniqCode, then targetUniqCode; ProjectileTarget under 4038 has the same
		/// two-Int32 layout, so only the ID separates them.
		/// </summary>
		public bool MonsterTarget(HostID remote, RmiContext rmiContext , Int32 uniqCode,Int32 targetUniqCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4036);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , targetUniqCode );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_MonsterTarget, (RmiID)4036);
		}

		public bool MonsterTarget(HostID[] remotes, RmiContext rmiContext , Int32 uniqCode,Int32 targetUniqCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4036);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , targetUniqCode );

			return RmiSend(remotes, rmiContext, __msg, RmiName_MonsterTarget, (RmiID)4036);
		}

		/// <summary>
		/// ID 4037 with ownerUniqCode, ctlIndex and uniqCode, with the owner first and the
		/// projectile's own uniqCode last.
		/// </summary>
		public bool ProjectileCreate(HostID remote, RmiContext rmiContext , Int32 ownerUniqCode,Int32 ctlIndex,Int32 uniqCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4037);
			Proud.Marshaler.Write( __msg , ownerUniqCode );
			Proud.Marshaler.Write( __msg , ctlIndex );
			Proud.Marshaler.Write( __msg , uniqCode );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ProjectileCreate, (RmiID)4037);
		}

		public bool ProjectileCreate(HostID[] remotes, RmiContext rmiContext , Int32 ownerUniqCode,Int32 ctlIndex,Int32 uniqCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4037);
			Proud.Marshaler.Write( __msg , ownerUniqCode );
			Proud.Marshaler.Write( __msg , ctlIndex );
			Proud.Marshaler.Write( __msg , uniqCode );

			return RmiSend(remotes, rmiContext, __msg, RmiName_ProjectileCreate, (RmiID)4037);
		}

		/// <summary>
		/// ID 4038, the highest ID written in this class, with uniqCode and then targetUniqCode.
		/// </summary>
		public bool ProjectileTarget(HostID remote, RmiContext rmiContext , Int32 uniqCode,Int32 targetUniqCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4038);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , targetUniqCode );

			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_ProjectileTarget, (RmiID)4038);
		}

		public bool ProjectileTarget(HostID[] remotes, RmiContext rmiContext , Int32 uniqCode,Int32 targetUniqCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			__msg.Write((RmiID)4038);
			Proud.Marshaler.Write( __msg , uniqCode );
			Proud.Marshaler.Write( __msg , targetUniqCode );

			return RmiSend(remotes, rmiContext, __msg, RmiName_ProjectileTarget, (RmiID)4038);
		}

		/// <summary>
		/// Reports the IDs this proxy covers by returning the shared array from HSPVPC2C.Common
		/// rather than building one from the IDs written above, so nothing here checks that it
		/// matches 4001 to 4038.
		/// </summary>
		public override RmiID[] GetRmiIDList () 
		{ 
			// The array reference itself is returned with no copy made here, so a caller that
			// changes its elements changes the shared list.
			return HSPVPC2C.Common.RmiIDList;
		}
	}
	#endregion
}
