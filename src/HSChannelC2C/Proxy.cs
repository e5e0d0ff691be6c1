/*
 * Turns calls to a fixed set of remote methods into Nettention.Proud messages and hands them to
 * RmiSend. The methods cover channel chat, hero info and hero changes, a dash, and a PVP request,
 * cancel, deny and fail exchange. Every method takes the same path: create a Message, copy the
 * core's simple-packet setting into it, write the method's RmiID, write each argument in parameter
 * order, then call RmiSend with the targets, the context, the message, the matching name constant
 * and the ID. Each method has a single-host and a multi-host overload that write the same bytes.
 * The class keeps no state of its own beyond constants, so it depends only on RmiProxy and
 * base.core.
 */
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;

namespace HSChannelC2C
{
	/// <summary>
	/// Sending half of the HSChannelC2C method set. Every public method returns RmiSend's bool
	/// unchanged, and GetRmiIDList reports which IDs the set covers.
	/// </summary>
	class Proxy : RmiProxy
	{
		public Proxy () {}
		/// <summary>
		/// One name per method pair, passed to RmiSend next to that method's RmiID. A method must
		/// use the constant that matches its ID, because RmiSend receives both together.
		/// </summary>
		const string RmiName_ChannelChat = "ChannelChat";
		const string RmiName_HeroInfo = "HeroInfo";
		const string RmiName_HeroChangeState = "HeroChangeState";
		const string RmiName_HeroChangeEquipedItem = "HeroChangeEquipedItem";
		const string RmiName_HeroChangeEquipedCostume = "HeroChangeEquipedCostume";
		const string RmiName_HeroChangeVisibleCostume = "HeroChangeVisibleCostume";
		const string RmiName_HeroLevelUp = "HeroLevelUp";
		const string RmiName_HeroChangeName = "HeroChangeName";
		const string RmiName_HeroChangeGuild = "HeroChangeGuild";
		const string RmiName_HeroDash = "HeroDash";
		const string RmiName_RequestPVP = "RequestPVP";
		const string RmiName_CancelPVP = "CancelPVP";
		const string RmiName_DenyPVP = "DenyPVP";
		const string RmiName_FailedPVP = "FailedPVP";
		const string RmiName_First = RmiName_ChannelChat;
		
		/// <summary>
		/// Writes name and then msg after the ChannelChat ID. Swapping the two writes would change
		/// which string a reader takes as name and which as msg.
		/// </summary>
		public bool ChannelChat(HostID remote, RmiContext rmiContext ,string name, string msg)
		{
			Message __msg = new Message();
			// Read from base.core on every call, before anything is written, so each message
			// follows the core's setting at the moment it is built.
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			// Casts the namespace's own RmiID value to the library's RmiID type. That one value is
			// both written as the message header and passed to RmiSend.
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.ChannelChat;
			// The ID goes first, ahead of every argument, so the receiving side can tell which
			// method the following bytes belong to.
			__msg.Write(rmiID);
			Marshaler.Write(__msg, name);
			Marshaler.Write(__msg, msg);

			// Wraps the lone target in a one-element array, so the single-host and multi-host
			// overloads reach RmiSend the same way.
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			// Returns RmiSend's result as is. This method does no failure handling of its own.
			return RmiSend(__remotes, rmiContext, __msg, RmiName_ChannelChat, rmiID);
		}

		/// <summary>
		/// Multi-host form. It builds the same bytes as the overload above and passes the caller's
		/// array straight to RmiSend, so one message is built once for all listed hosts.
		/// </summary>
		public bool ChannelChat(HostID[] remotes, RmiContext rmiContext ,string name, string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.ChannelChat;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, name);
			Marshaler.Write(__msg, msg);

			return RmiSend(remotes, rmiContext, __msg, RmiName_ChannelChat, rmiID);
		}

		
		/// <summary>
		/// Sends the full hero snapshot as 15 fields in parameter order. Six are ints about the
		/// user and character, then the name, position, direction, three item and costume lists,
		/// vipLevel, equipEnchant, and the guild name with its emblem code.
		/// </summary>
		public bool HeroInfo(HostID remote, RmiContext rmiContext ,int userSeq, int characterSeq, int level, int paragonLevel, int classCode, string name, Vector3 position, Vector3 direction, List<int> equipedItems, List<int> equipedCostumes, List<int> visibleCostumes, int vipLevel, List<int> equipEnchant, string guildName, int emblemCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroInfo;
			__msg.Write(rmiID);
			// Each field is written straight after the previous one, so this sequence is the
			// layout any reader of a HeroInfo message must follow.
			Marshaler.Write(__msg, userSeq);
			Marshaler.Write(__msg, characterSeq);
			Marshaler.Write(__msg, level);
			Marshaler.Write(__msg, paragonLevel);
			Marshaler.Write(__msg, classCode);
			Marshaler.Write(__msg, name);
			// Vector3 values and List<int> values go through Proud.Marshaler, while ints and
			// strings go through Marshaler. Any new field should follow the same split by type.
			Proud.Marshaler.Write(__msg, position);
			Proud.Marshaler.Write(__msg, direction);
			Proud.Marshaler.Write(__msg, equipedItems);
			Proud.Marshaler.Write(__msg, equipedCostumes);
			Proud.Marshaler.Write(__msg, visibleCostumes);
			// vipLevel sits between the costume lists and equipEnchant rather than with the other
			// ints, so a reader must take it at exactly this position.
			Marshaler.Write(__msg, vipLevel);
			Proud.Marshaler.Write(__msg, equipEnchant);
			Marshaler.Write(__msg, guildName);
			Marshaler.Write(__msg, emblemCode);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_HeroInfo, rmiID);
		}

		/// <summary>
		/// Writes the same field sequence as the single-host HeroInfo. The two bodies have to stay
		/// identical, or the two send paths would produce different layouts under one ID.
		/// </summary>
		public bool HeroInfo(HostID[] remotes, RmiContext rmiContext ,int userSeq, int characterSeq, int level, int paragonLevel, int classCode, string name, Vector3 position, Vector3 direction, List<int> equipedItems, List<int> equipedCostumes, List<int> visibleCostumes, int vipLevel, List<int> equipEnchant, string guildName, int emblemCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroInfo;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, userSeq);
			Marshaler.Write(__msg, characterSeq);
			Marshaler.Write(__msg, level);
			Marshaler.Write(__msg, paragonLevel);
			Marshaler.Write(__msg, classCode);
			Marshaler.Write(__msg, name);
			Proud.Marshaler.Write(__msg, position);
			Proud.Marshaler.Write(__msg, direction);
			Proud.Marshaler.Write(__msg, equipedItems);
			Proud.Marshaler.Write(__msg, equipedCostumes);
			Proud.Marshaler.Write(__msg, visibleCostumes);
			Marshaler.Write(__msg, vipLevel);
			Proud.Marshaler.Write(__msg, equipEnchant);
			Marshaler.Write(__msg, guildName);
			Marshaler.Write(__msg, emblemCode);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroInfo, rmiID);
		}

		
		/// <summary>
		/// Writes position, then direction, each through Proud.Marshaler, followed by state as an
		/// int.
		/// </summary>
		public bool HeroChangeState(HostID remote, RmiContext rmiContext ,Vector3 position, Vector3 direction, int state)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroChangeState;
			__msg.Write(rmiID);
			Proud.Marshaler.Write(__msg, position);
			Proud.Marshaler.Write(__msg, direction);
			Marshaler.Write(__msg, state);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_HeroChangeState, rmiID);
		}

		/// <summary>
		/// Same three fields in the same order as the single-host overload, sent to every host in
		/// remotes.
		/// </summary>
		public bool HeroChangeState(HostID[] remotes, RmiContext rmiContext ,Vector3 position, Vector3 direction, int state)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroChangeState;
			__msg.Write(rmiID);
			Proud.Marshaler.Write(__msg, position);
			Proud.Marshaler.Write(__msg, direction);
			Marshaler.Write(__msg, state);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroChangeState, rmiID);
		}

		
		/// <summary>
		/// The payload is a single int code written after the ID.
		/// </summary>
		public bool HeroChangeEquipedItem(HostID remote, RmiContext rmiContext ,int code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroChangeEquipedItem;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, code);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_HeroChangeEquipedItem, rmiID);
		}

		/// <summary>
		/// Multi-host form carrying the same single int code.
		/// </summary>
		public bool HeroChangeEquipedItem(HostID[] remotes, RmiContext rmiContext ,int code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroChangeEquipedItem;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, code);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroChangeEquipedItem, rmiID);
		}

		
		/// <summary>
		/// Writes codes and then visibles as two separate lists, each through Proud.Marshaler.
		/// Their order is fixed by these two lines.
		/// </summary>
		public bool HeroChangeEquipedCostume(HostID remote, RmiContext rmiContext ,List<int> codes, List<int> visibles)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroChangeEquipedCostume;
			__msg.Write(rmiID);
			Proud.Marshaler.Write(__msg, codes);
			Proud.Marshaler.Write(__msg, visibles);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_HeroChangeEquipedCostume, rmiID);
		}

		public bool HeroChangeEquipedCostume(HostID[] remotes, RmiContext rmiContext ,List<int> codes, List<int> visibles)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroChangeEquipedCostume;
			__msg.Write(rmiID);
			Proud.Marshaler.Write(__msg, codes);
			Proud.Marshaler.Write(__msg, visibles);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroChangeEquipedCostume, rmiID);
		}

		
		/// <summary>
		/// The payload is only the visibles list, the same kind of list that
		/// HeroChangeEquipedCostume writes second.
		/// </summary>
		public bool HeroChangeVisibleCostume(HostID remote, RmiContext rmiContext ,List<int> visibles)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroChangeVisibleCostume;
			__msg.Write(rmiID);
			Proud.Marshaler.Write(__msg, visibles);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_HeroChangeVisibleCostume, rmiID);
		}

		public bool HeroChangeVisibleCostume(HostID[] remotes, RmiContext rmiContext ,List<int> visibles)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroChangeVisibleCostume;
			__msg.Write(rmiID);
			Proud.Marshaler.Write(__msg, visibles);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroChangeVisibleCostume, rmiID);
		}

		
		/// <summary>
		/// Writes two ints, level1 and then level2. Callers must pass them in the order the reader
		/// expects, since the values carry no names on the wire.
		/// </summary>
		public bool HeroLevelUp(HostID remote, RmiContext rmiContext ,int level1, int level2)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroLevelUp;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, level1);
			Marshaler.Write(__msg, level2);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_HeroLevelUp, rmiID);
		}

		public bool HeroLevelUp(HostID[] remotes, RmiContext rmiContext ,int level1, int level2)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroLevelUp;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, level1);
			Marshaler.Write(__msg, level2);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroLevelUp, rmiID);
		}

		
		/// <summary>
		/// The payload is a single string, name.
		/// </summary>
		public bool HeroChangeName(HostID remote, RmiContext rmiContext ,string name)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroChangeName;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, name);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_HeroChangeName, rmiID);
		}

		public bool HeroChangeName(HostID[] remotes, RmiContext rmiContext ,string name)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroChangeName;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, name);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroChangeName, rmiID);
		}

		
		/// <summary>
		/// Writes guildName and then emblemCode, the same pair in the same order that closes a
		/// HeroInfo message.
		/// </summary>
		public bool HeroChangeGuild(HostID remote, RmiContext rmiContext ,string guildName, int emblemCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroChangeGuild;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, guildName);
			Marshaler.Write(__msg, emblemCode);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_HeroChangeGuild, rmiID);
		}

		public bool HeroChangeGuild(HostID[] remotes, RmiContext rmiContext ,string guildName, int emblemCode)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroChangeGuild;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, guildName);
			Marshaler.Write(__msg, emblemCode);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroChangeGuild, rmiID);
		}

		
		/// <summary>
		/// Takes no arguments, so the message holds only the HeroDash ID after the header.
		/// </summary>
		public bool HeroDash(HostID remote, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroDash;
			__msg.Write(rmiID);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_HeroDash, rmiID);
		}

		/// <summary>
		/// Multi-host form of the empty HeroDash message.
		/// </summary>
		public bool HeroDash(HostID[] remotes, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.HeroDash;
			__msg.Write(rmiID);

			return RmiSend(remotes, rmiContext, __msg, RmiName_HeroDash, rmiID);
		}

		
		/// <summary>
		/// Writes ten fields. First come targetName and senderName, then five ints about the sender
		/// (level, paragon level, class code, senderHS, character seq). Last come ip as a string,
		/// port as a ushort and uid as an int.
		/// </summary>
		public bool RequestPVP(HostID remote, RmiContext rmiContext ,string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.RequestPVP;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);
			Marshaler.Write(__msg, senderLevel);
			Marshaler.Write(__msg, senderParagonLevel);
			Marshaler.Write(__msg, senderClassCode);
			Marshaler.Write(__msg, senderHS);
			Marshaler.Write(__msg, senderCharSeq);
			// ip and port are written as separate values, a string followed by the ushort, so a
			// reader takes the address and the port one after the other.
			Marshaler.Write(__msg, ip);
			Marshaler.Write(__msg, port);
			Marshaler.Write(__msg, uid);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_RequestPVP, rmiID);
		}

		/// <summary>
		/// Same ten-field layout as the single-host RequestPVP, sent to every host in remotes.
		/// </summary>
		public bool RequestPVP(HostID[] remotes, RmiContext rmiContext ,string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.RequestPVP;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);
			Marshaler.Write(__msg, senderLevel);
			Marshaler.Write(__msg, senderParagonLevel);
			Marshaler.Write(__msg, senderClassCode);
			Marshaler.Write(__msg, senderHS);
			Marshaler.Write(__msg, senderCharSeq);
			Marshaler.Write(__msg, ip);
			Marshaler.Write(__msg, port);
			Marshaler.Write(__msg, uid);

			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestPVP, rmiID);
		}

		
		/// <summary>
		/// Writes targetName and then senderName. DenyPVP writes the same two strings in the same
		/// order, so only the RmiID header tells the two messages apart.
		/// </summary>
		public bool CancelPVP(HostID remote, RmiContext rmiContext ,string targetName, string senderName)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.CancelPVP;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_CancelPVP, rmiID);
		}

		public bool CancelPVP(HostID[] remotes, RmiContext rmiContext ,string targetName, string senderName)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.CancelPVP;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);

			return RmiSend(remotes, rmiContext, __msg, RmiName_CancelPVP, rmiID);
		}

		
		/// <summary>
		/// Same two-string payload as CancelPVP under the DenyPVP ID and name constant.
		/// </summary>
		public bool DenyPVP(HostID remote, RmiContext rmiContext ,string targetName, string senderName)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.DenyPVP;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_DenyPVP, rmiID);
		}

		public bool DenyPVP(HostID[] remotes, RmiContext rmiContext ,string targetName, string senderName)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.DenyPVP;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);

			return RmiSend(remotes, rmiContext, __msg, RmiName_DenyPVP, rmiID);
		}

		
		/// <summary>
		/// Carries the same two names as CancelPVP, then an int type written last.
		/// </summary>
		public bool FailedPVP(HostID remote, RmiContext rmiContext ,string targetName, string senderName, int type)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.FailedPVP;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);
			Marshaler.Write(__msg, type);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;

			return RmiSend(__remotes, rmiContext, __msg, RmiName_FailedPVP, rmiID);
		}

		/// <summary>
		/// Multi-host form with the same three fields in the same order.
		/// </summary>
		public bool FailedPVP(HostID[] remotes, RmiContext rmiContext ,string targetName, string senderName, int type)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)HSChannelC2C.RmiID.FailedPVP;
			__msg.Write(rmiID);
			Marshaler.Write(__msg, targetName);
			Marshaler.Write(__msg, senderName);
			Marshaler.Write(__msg, type);

			return RmiSend(remotes, rmiContext, __msg, RmiName_FailedPVP, rmiID);
		}

		/// <summary>
		/// Returns Common.RmiIDList as is. The proxy holds no ID list of its own, so which IDs it
		/// reports depends entirely on Common.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		} // GetRmiIDList
	} // Proxy
} // HSChannelC2C
