/*
 * Receives incoming Proud messages for the HSChannelC2C remote calls, decodes each call's
 * arguments and hands them to a handler delegate that other code assigns. ProcessReceivedMessage
 * reads the RMI ID at the message's current read offset and switches on it. For a known ID it
 * builds a fresh RmiContext from the received message and reads the arguments in a fixed order. It
 * then runs optional call notification, optional before and after profiling hooks around the
 * handler, and a warning when the handler returns false. Every recognized ID returns true even
 * when its handler reports false, while an unreadable or unknown ID rewinds the read offset and
 * returns false.
 */
namespace HSChannelC2C
{
	/// <summary>
	/// Dispatches one set of remote calls by overriding the Proud RmiStub's message entry point.
	/// Each call has one public delegate field that receives the decoded arguments. Each field
	/// starts as a lambda returning false, so a call that nobody has wired up still decodes but
	/// triggers the not-implemented warning.
	/// </summary>
	internal class Stub : Nettention.Proud.RmiStub
	{
		/// <summary>
		/// One name constant per handled call. The same constant is passed to PostCheckReadMessage,
		/// NotifyCallFromStub, the not-implemented warning and both profiling summaries, so
		/// renaming one changes the name in every one of those reports.
		/// </summary>
		private const string RmiName_ChannelChat = "ChannelChat";
		private const string RmiName_HeroInfo = "HeroInfo";
		private const string RmiName_HeroChangeState = "HeroChangeState";
		private const string RmiName_HeroChangeEquipedItem = "HeroChangeEquipedItem";
		private const string RmiName_HeroChangeEquipedCostume = "HeroChangeEquipedCostume";
		private const string RmiName_HeroChangeVisibleCostume = "HeroChangeVisibleCostume";
		private const string RmiName_HeroLevelUp = "HeroLevelUp";
		private const string RmiName_HeroChangeName = "HeroChangeName";
		private const string RmiName_HeroChangeGuild = "HeroChangeGuild";
		private const string RmiName_HeroDash = "HeroDash";
		private const string RmiName_RequestPVP = "RequestPVP";
		private const string RmiName_CancelPVP = "CancelPVP";
		private const string RmiName_DenyPVP = "DenyPVP";
		private const string RmiName_FailedPVP = "FailedPVP";
		/// <summary>
		/// Holds the same text as RmiName_ChannelChat, which is also the first case in the dispatch
		/// switch.
		/// </summary>
		private const string RmiName_First = "ChannelChat";

		/// <summary>
		/// Profiling hook that runs after a handler returns, and only when enableStubProfiling is
		/// set. Its summary carries the elapsed milliseconds. The default does nothing, so turning
		/// profiling on without replacing this hook costs little beyond building the summary.
		/// </summary>
		public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = new Nettention.Proud.RmiStub.AfterRmiInvocationDelegate(delegate(Nettention.Proud.AfterRmiSummary summary) { });
		/// <summary>
		/// Profiling hook that runs just before the handler, and only when enableStubProfiling is
		/// set. It fires before the timer starts, so time spent in this hook is not counted in
		/// AfterRmiInvocation's elapsedTime.
		/// </summary>
		public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = new Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate(delegate(Nettention.Proud.BeforeRmiSummary summary) { });
		/// <summary>
		/// Handler for the chat call, with the name and message strings in the order they are read
		/// from the packet. Replace it with a method of the same signature. If the field is set to
		/// null, invoking it during dispatch throws a NullReferenceException.
		/// </summary>
		public ChannelChatDelegate ChannelChat = new ChannelChatDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string name, string msg) { return false; });
		/// <summary>
		/// Handler for the full hero description, with 15 payload arguments after remote and
		/// rmiContext. Their order matches the read order in the HeroInfo case exactly. Adding or
		/// reordering a field means changing this lambda, the delegate type and the reads together.
		/// </summary>
		public HeroInfoDelegate HeroInfo = new HeroInfoDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int userSeq, int characterSeq, int level, int paragonLevel, int classCode, string name, UnityEngine.Vector3 position, UnityEngine.Vector3 direction, System.Collections.Generic.List<int> equipedItems, System.Collections.Generic.List<int> equipedCostumes, System.Collections.Generic.List<int> visibleCostumes, int vipLevel, System.Collections.Generic.List<int> equipEnchant, string guildName, int emblemCode) { return false; });
		/// <summary>
		/// Gets two vectors and an int state. Because the default returns false, every unhandled
		/// state change triggers a not-implemented warning.
		/// </summary>
		public HeroChangeStateDelegate HeroChangeState = new HeroChangeStateDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, UnityEngine.Vector3 position, UnityEngine.Vector3 direction, int state) { return false; });
		public HeroChangeEquipedItemDelegate HeroChangeEquipedItem = new HeroChangeEquipedItemDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int code) { return false; });
		/// <summary>
		/// Gets two separately decoded int lists, codes and visibles. The stub does not check them
		/// against each other.
		/// </summary>
		public HeroChangeEquipedCostumeDelegate HeroChangeEquipedCostume = new HeroChangeEquipedCostumeDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<int> codes, System.Collections.Generic.List<int> visibles) { return false; });
		public HeroChangeVisibleCostumeDelegate HeroChangeVisibleCostume = new HeroChangeVisibleCostumeDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<int> visibles) { return false; });
		public HeroLevelUpDelegate HeroLevelUp = new HeroLevelUpDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int level1, int level2) { return false; });
		public HeroChangeNameDelegate HeroChangeName = new HeroChangeNameDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string name) { return false; });
		public HeroChangeGuildDelegate HeroChangeGuild = new HeroChangeGuildDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string guildName, int emblemCode) { return false; });
		/// <summary>
		/// Handler for a call that carries no payload: only the sender's HostID and the context
		/// reach it.
		/// </summary>
		public HeroDashDelegate HeroDash = new HeroDashDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) { return false; });
		/// <summary>
		/// Handler with 10 payload arguments after remote and rmiContext, including a string ip and
		/// a ushort port (0 to 65535). The order matches the reads in the RequestPVP case.
		/// </summary>
		public RequestPVPDelegate RequestPVP = new RequestPVPDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid) { return false; });
		public CancelPVPDelegate CancelPVP = new CancelPVPDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string targetName, string senderName) { return false; });
		public DenyPVPDelegate DenyPVP = new DenyPVPDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string targetName, string senderName) { return false; });
		/// <summary>
		/// Gets the two names plus an int type, passed through unchanged from the packet.
		/// </summary>
		public FailedPVPDelegate FailedPVP = new FailedPVPDelegate(delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string targetName, string senderName, int type) { return false; });
		/// <summary>
		/// Entry point for every received message offered to this stub. Returns true only when the
		/// ID matches one of the 14 cases, whatever the handler itself returns. hostTag is not
		/// interpreted here: it is copied into the context and into both profiling summaries.
		/// </summary>
		public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
		{
			// The sender's HostID is read once here and reused as the handler's remote argument
			// and as each summary's hostID.
			Nettention.Proud.HostID remote = pa.RemoteHostID;
			// A message without a sender ID only produces a warning. Dispatch still continues,
			// with HostID_None passed to the handler as remote.
			if (remote == Nettention.Proud.HostID.HostID_None)
			{
				ShowUnknownHostIDWarning(remote);
			}
			Nettention.Proud.Message packet = pa.ReadOnlyMessage;
			// The starting offset is saved so that both failure paths, an unreadable ID and an
			// unknown ID, can put the read position back where it was on entry.
			int pos = packet.ReadOffset;
			Nettention.Proud.RmiID rmiID = Nettention.Proud.RmiID.RmiID_None;
			// If even the RMI ID cannot be read, the offset is rewound and false is returned
			// before any context is built or handler run.
			if (!packet.Read(out rmiID))
			{
				packet.ReadOffset = pos;
				return false;
			}
			// The ID is cast to int because each case label is an int constant from Common, not an
			// RmiID value.
			switch ((int)rmiID)
			{
				case Common.RmiID_ChannelChat:
				{
					// A new context is built for every call, so a handler that keeps a reference
					// to it never sees it overwritten by a later message. Encryption and
					// compression modes are copied as received.
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					string name;
					// Arguments are read one after another with no field markers, so the order
					// here (name, then msg) must match the order in which the sender wrote them. A
					// swap would silently hand each value to the other parameter.
					Nettention.Proud.Marshaler.Read(packet, out name);
					string msg;
					Nettention.Proud.Marshaler.Read(packet, out msg);
					// Runs after the last field has been read and before notification or the
					// handler, so it sees the read offset at the end of this call's arguments.
					core.PostCheckReadMessage(packet, RmiName_ChannelChat);
					if (enableNotifyCallFromStub)
					{
						// Each argument's text is followed by a comma, including the last. For
						// example, name "A" and msg "hi" produce "A,hi,".
						string tmpstr = string.Empty;
						tmpstr += name.ToString() + ",";
						tmpstr += msg.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_ChannelChat)), RmiName_ChannelChat, tmpstr);
					}
					// The before hook fires after notification and before beforeTime is taken.
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_ChannelChat);
						summary.rmiName = RmiName_ChannelChat;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					// The start time is taken whether or not profiling is on; it is only used
					// inside the later profiling block.
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The handler gets remote and a context whose sentFrom holds the same HostID,
					// plus the decoded arguments.
					bool __r = ChannelChat(remote, rmiContext, name, msg);
					// A false return only logs the not-implemented warning. The method still
					// returns true below, because the message has been consumed either way.
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ChannelChat);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_ChannelChat);
						summary.rmiName = RmiName_ChannelChat;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						// Elapsed time is the millisecond difference since beforeTime, so a start
						// of 1000 and an end of 1003 gives 3. It includes the not-implemented
						// warning when the handler returned false.
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					// True tells the caller this stub recognized the message. The read offset is
					// left past the arguments, not rewound.
					return true;
				}
				// The largest call: reads 15 fields in a fixed order that must match the sender
				// and the HeroInfo delegate's parameter order.
				case Common.RmiID_HeroInfo:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int userSeq;
					Nettention.Proud.Marshaler.Read(packet, out userSeq);
					int characterSeq;
					Nettention.Proud.Marshaler.Read(packet, out characterSeq);
					int level;
					Nettention.Proud.Marshaler.Read(packet, out level);
					int paragonLevel;
					Nettention.Proud.Marshaler.Read(packet, out paragonLevel);
					int classCode;
					Nettention.Proud.Marshaler.Read(packet, out classCode);
					string name;
					Nettention.Proud.Marshaler.Read(packet, out name);
					UnityEngine.Vector3 position;
					// Vector3 and List<int> values are read through Proud.Marshaler, not
					// Nettention.Proud.Marshaler. The overload used for each argument depends on
					// its declared type.
					Proud.Marshaler.Read(packet, out position);
					UnityEngine.Vector3 direction;
					Proud.Marshaler.Read(packet, out direction);
					System.Collections.Generic.List<int> equipedItems;
					// The three list fields are read back to back. Each read leaves the offset
					// where the next field begins, so the lists must stay in the order items,
					// costumes, visible costumes.
					Proud.Marshaler.Read(packet, out equipedItems);
					System.Collections.Generic.List<int> equipedCostumes;
					Proud.Marshaler.Read(packet, out equipedCostumes);
					System.Collections.Generic.List<int> visibleCostumes;
					Proud.Marshaler.Read(packet, out visibleCostumes);
					int vipLevel;
					// vipLevel sits between the costume lists and equipEnchant, so the reads on
					// either side of it must keep their places.
					Nettention.Proud.Marshaler.Read(packet, out vipLevel);
					System.Collections.Generic.List<int> equipEnchant;
					Proud.Marshaler.Read(packet, out equipEnchant);
					string guildName;
					Nettention.Proud.Marshaler.Read(packet, out guildName);
					int emblemCode;
					Nettention.Proud.Marshaler.Read(packet, out emblemCode);
					// Checked only after all 15 fields, including the trailing guildName and
					// emblemCode, have been consumed.
					core.PostCheckReadMessage(packet, RmiName_HeroInfo);
					if (enableNotifyCallFromStub)
					{
						string tmpstr = string.Empty;
						tmpstr += userSeq.ToString() + ",";
						tmpstr += characterSeq.ToString() + ",";
						tmpstr += level.ToString() + ",";
						tmpstr += paragonLevel.ToString() + ",";
						tmpstr += classCode.ToString() + ",";
						tmpstr += name.ToString() + ",";
						// Vector3 values are added to the notification text through their own
						// ToString.
						tmpstr += position.ToString() + ",";
						tmpstr += direction.ToString() + ",";
						tmpstr += equipedItems.ToString() + ",";
						tmpstr += equipedCostumes.ToString() + ",";
						tmpstr += visibleCostumes.ToString() + ",";
						tmpstr += vipLevel.ToString() + ",";
						tmpstr += equipEnchant.ToString() + ",";
						tmpstr += guildName.ToString() + ",";
						tmpstr += emblemCode.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_HeroInfo)), RmiName_HeroInfo, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroInfo);
						summary.rmiName = RmiName_HeroInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The argument order passed here mirrors the read order above and the
					// HeroInfoDelegate parameter list. All three must change together.
					bool __r = HeroInfo(remote, rmiContext, userSeq, characterSeq, level, paragonLevel, classCode, name, position, direction, equipedItems, equipedCostumes, visibleCostumes, vipLevel, equipEnchant, guildName, emblemCode);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroInfo);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroInfo);
						summary.rmiName = RmiName_HeroInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
				// Reads position, direction and then an int state. Like every case, it returns
				// true even when the handler reports false.
				case Common.RmiID_HeroChangeState:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					UnityEngine.Vector3 position;
					// Both vectors are read through the Vector3 overload before the int, so the
					// sender must write them in that order.
					Proud.Marshaler.Read(packet, out position);
					UnityEngine.Vector3 direction;
					Proud.Marshaler.Read(packet, out direction);
					int state;
					Nettention.Proud.Marshaler.Read(packet, out state);
					core.PostCheckReadMessage(packet, RmiName_HeroChangeState);
					if (enableNotifyCallFromStub)
					{
						string tmpstr = string.Empty;
						tmpstr += position.ToString() + ",";
						tmpstr += direction.ToString() + ",";
						tmpstr += state.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_HeroChangeState)), RmiName_HeroChangeState, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroChangeState);
						summary.rmiName = RmiName_HeroChangeState;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The handler gets both vectors and the state unchanged from the packet. The
					// stub does not check the state value against any range.
					bool __r = HeroChangeState(remote, rmiContext, position, direction, state);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroChangeState);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroChangeState);
						summary.rmiName = RmiName_HeroChangeState;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
				// Carries a single int, the simplest payload apart from HeroDash.
				case Common.RmiID_HeroChangeEquipedItem:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int code;
					// One int is the whole payload, so PostCheckReadMessage runs right after it.
					Nettention.Proud.Marshaler.Read(packet, out code);
					core.PostCheckReadMessage(packet, RmiName_HeroChangeEquipedItem);
					if (enableNotifyCallFromStub)
					{
						string tmpstr = string.Empty;
						tmpstr += code.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_HeroChangeEquipedItem)), RmiName_HeroChangeEquipedItem, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroChangeEquipedItem);
						summary.rmiName = RmiName_HeroChangeEquipedItem;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __r = HeroChangeEquipedItem(remote, rmiContext, code);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroChangeEquipedItem);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroChangeEquipedItem);
						summary.rmiName = RmiName_HeroChangeEquipedItem;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
				// Reads two int lists, codes then visibles.
				case Common.RmiID_HeroChangeEquipedCostume:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					System.Collections.Generic.List<int> codes;
					// Each list is decoded independently. The stub enforces no length relation
					// between codes and visibles, so a handler that pairs them by index must check
					// the counts itself.
					Proud.Marshaler.Read(packet, out codes);
					System.Collections.Generic.List<int> visibles;
					Proud.Marshaler.Read(packet, out visibles);
					core.PostCheckReadMessage(packet, RmiName_HeroChangeEquipedCostume);
					if (enableNotifyCallFromStub)
					{
						string tmpstr = string.Empty;
						tmpstr += codes.ToString() + ",";
						tmpstr += visibles.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_HeroChangeEquipedCostume)), RmiName_HeroChangeEquipedCostume, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroChangeEquipedCostume);
						summary.rmiName = RmiName_HeroChangeEquipedCostume;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// Both lists go to the handler as the instances that were just read, in the
					// same order.
					bool __r = HeroChangeEquipedCostume(remote, rmiContext, codes, visibles);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroChangeEquipedCostume);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroChangeEquipedCostume);
						summary.rmiName = RmiName_HeroChangeEquipedCostume;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
				// Carries only the visibles list, the second list of the costume call sent alone.
				case Common.RmiID_HeroChangeVisibleCostume:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					System.Collections.Generic.List<int> visibles;
					// Uses the same Proud.Marshaler list read as the other list fields.
					Proud.Marshaler.Read(packet, out visibles);
					core.PostCheckReadMessage(packet, RmiName_HeroChangeVisibleCostume);
					if (enableNotifyCallFromStub)
					{
						string tmpstr = string.Empty;
						tmpstr += visibles.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_HeroChangeVisibleCostume)), RmiName_HeroChangeVisibleCostume, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroChangeVisibleCostume);
						summary.rmiName = RmiName_HeroChangeVisibleCostume;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __r = HeroChangeVisibleCostume(remote, rmiContext, visibles);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroChangeVisibleCostume);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroChangeVisibleCostume);
						summary.rmiName = RmiName_HeroChangeVisibleCostume;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
				// Two ints are read in the order level1, level2. Swapping the reads would swap the
				// values the handler receives.
				case Common.RmiID_HeroLevelUp:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int level1;
					Nettention.Proud.Marshaler.Read(packet, out level1);
					int level2;
					Nettention.Proud.Marshaler.Read(packet, out level2);
					core.PostCheckReadMessage(packet, RmiName_HeroLevelUp);
					if (enableNotifyCallFromStub)
					{
						string tmpstr = string.Empty;
						tmpstr += level1.ToString() + ",";
						tmpstr += level2.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_HeroLevelUp)), RmiName_HeroLevelUp, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroLevelUp);
						summary.rmiName = RmiName_HeroLevelUp;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The handler gets level1 and level2 exactly as read, with no comparison
					// between them here.
					bool __r = HeroLevelUp(remote, rmiContext, level1, level2);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroLevelUp);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroLevelUp);
						summary.rmiName = RmiName_HeroLevelUp;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
				// Carries a single string.
				case Common.RmiID_HeroChangeName:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					string name;
					// The string read here is the name; no other field follows it.
					Nettention.Proud.Marshaler.Read(packet, out name);
					core.PostCheckReadMessage(packet, RmiName_HeroChangeName);
					if (enableNotifyCallFromStub)
					{
						string tmpstr = string.Empty;
						tmpstr += name.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_HeroChangeName)), RmiName_HeroChangeName, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroChangeName);
						summary.rmiName = RmiName_HeroChangeName;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __r = HeroChangeName(remote, rmiContext, name);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroChangeName);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroChangeName);
						summary.rmiName = RmiName_HeroChangeName;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
				// Reads a string and then an int, the same two trailing fields that end the
				// HeroInfo payload.
				case Common.RmiID_HeroChangeGuild:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					string guildName;
					Nettention.Proud.Marshaler.Read(packet, out guildName);
					int emblemCode;
					Nettention.Proud.Marshaler.Read(packet, out emblemCode);
					core.PostCheckReadMessage(packet, RmiName_HeroChangeGuild);
					if (enableNotifyCallFromStub)
					{
						string tmpstr = string.Empty;
						tmpstr += guildName.ToString() + ",";
						tmpstr += emblemCode.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_HeroChangeGuild)), RmiName_HeroChangeGuild, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroChangeGuild);
						summary.rmiName = RmiName_HeroChangeGuild;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// guildName and emblemCode reach the handler as read, with no check here on
					// either value.
					bool __r = HeroChangeGuild(remote, rmiContext, guildName, emblemCode);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroChangeGuild);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroChangeGuild);
						summary.rmiName = RmiName_HeroChangeGuild;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
				// The only case with no payload: nothing is read between the RMI ID and
				// PostCheckReadMessage.
				case Common.RmiID_HeroDash:

				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// With no arguments, this runs immediately after the RMI ID, so any bytes
					// after the ID are still unread at this point.
					core.PostCheckReadMessage(packet, RmiName_HeroDash);
					if (enableNotifyCallFromStub)
					{
						// With no arguments, the notification text stays empty rather than holding
						// a trailing comma.
						string tmpstr = string.Empty;
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_HeroDash)), RmiName_HeroDash, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroDash);
						summary.rmiName = RmiName_HeroDash;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The handler gets only the sender and the context.
					bool __r = HeroDash(remote, rmiContext);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeroDash);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_HeroDash);
						summary.rmiName = RmiName_HeroDash;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
				// Ten fields are read in a fixed order: two names, five ints, an ip string, a
				// ushort port and an int uid.
				case Common.RmiID_RequestPVP:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					string targetName;
					Nettention.Proud.Marshaler.Read(packet, out targetName);
					string senderName;
					Nettention.Proud.Marshaler.Read(packet, out senderName);
					int senderLevel;
					Nettention.Proud.Marshaler.Read(packet, out senderLevel);
					int senderParagonLevel;
					Nettention.Proud.Marshaler.Read(packet, out senderParagonLevel);
					int senderClassCode;
					Nettention.Proud.Marshaler.Read(packet, out senderClassCode);
					int senderHS;
					// senderHS is read as a plain int between senderClassCode and senderCharSeq,
					// and the sender must keep that position.
					Nettention.Proud.Marshaler.Read(packet, out senderHS);
					int senderCharSeq;
					Nettention.Proud.Marshaler.Read(packet, out senderCharSeq);
					string ip;
					Nettention.Proud.Marshaler.Read(packet, out ip);
					ushort port;
					// port is declared ushort, so the ushort Marshaler overload runs. Changing its
					// type here changes which read runs and must be matched on the sending side.
					Nettention.Proud.Marshaler.Read(packet, out port);
					int uid;
					Nettention.Proud.Marshaler.Read(packet, out uid);
					// Runs only after uid, the last of the ten fields.
					core.PostCheckReadMessage(packet, RmiName_RequestPVP);
					if (enableNotifyCallFromStub)
					{
						string tmpstr = string.Empty;
						tmpstr += targetName.ToString() + ",";
						tmpstr += senderName.ToString() + ",";
						tmpstr += senderLevel.ToString() + ",";
						tmpstr += senderParagonLevel.ToString() + ",";
						tmpstr += senderClassCode.ToString() + ",";
						tmpstr += senderHS.ToString() + ",";
						tmpstr += senderCharSeq.ToString() + ",";
						tmpstr += ip.ToString() + ",";
						// port is added to the notification text as its decimal value.
						tmpstr += port.ToString() + ",";
						tmpstr += uid.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_RequestPVP)), RmiName_RequestPVP, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_RequestPVP);
						summary.rmiName = RmiName_RequestPVP;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The ten decoded values are passed in read order, which must match the
					// RequestPVPDelegate parameter list.
					bool __r = RequestPVP(remote, rmiContext, targetName, senderName, senderLevel, senderParagonLevel, senderClassCode, senderHS, senderCharSeq, ip, port, uid);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_RequestPVP);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_RequestPVP);
						summary.rmiName = RmiName_RequestPVP;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
				// Reads targetName then senderName. DenyPVP uses the same two-string payload under
				// a different ID.
				case Common.RmiID_CancelPVP:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					string targetName;
					// targetName is read before senderName. Swapping these reads would swap the
					// two names the handler receives.
					Nettention.Proud.Marshaler.Read(packet, out targetName);
					string senderName;
					Nettention.Proud.Marshaler.Read(packet, out senderName);
					core.PostCheckReadMessage(packet, RmiName_CancelPVP);
					if (enableNotifyCallFromStub)
					{
						string tmpstr = string.Empty;
						tmpstr += targetName.ToString() + ",";
						tmpstr += senderName.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_CancelPVP)), RmiName_CancelPVP, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_CancelPVP);
						summary.rmiName = RmiName_CancelPVP;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The handler gets the two names in the same order they were read.
					bool __r = CancelPVP(remote, rmiContext, targetName, senderName);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_CancelPVP);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_CancelPVP);
						summary.rmiName = RmiName_CancelPVP;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
				// Same payload shape as CancelPVP; only the ID, the name constant and the handler
				// differ.
				case Common.RmiID_DenyPVP:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					string targetName;
					// Read order is targetName then senderName, as in CancelPVP.
					Nettention.Proud.Marshaler.Read(packet, out targetName);
					string senderName;
					Nettention.Proud.Marshaler.Read(packet, out senderName);
					core.PostCheckReadMessage(packet, RmiName_DenyPVP);
					if (enableNotifyCallFromStub)
					{
						string tmpstr = string.Empty;
						tmpstr += targetName.ToString() + ",";
						tmpstr += senderName.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_DenyPVP)), RmiName_DenyPVP, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_DenyPVP);
						summary.rmiName = RmiName_DenyPVP;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __r = DenyPVP(remote, rmiContext, targetName, senderName);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_DenyPVP);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_DenyPVP);
						summary.rmiName = RmiName_DenyPVP;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
				// Reads the same two names as CancelPVP and DenyPVP, followed by an int type.
				case Common.RmiID_FailedPVP:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					string targetName;
					Nettention.Proud.Marshaler.Read(packet, out targetName);
					string senderName;
					Nettention.Proud.Marshaler.Read(packet, out senderName);
					int type;
					// type is the last field; the stub does not check its value before passing it
					// on.
					Nettention.Proud.Marshaler.Read(packet, out type);
					core.PostCheckReadMessage(packet, RmiName_FailedPVP);
					if (enableNotifyCallFromStub)
					{
						string tmpstr = string.Empty;
						tmpstr += targetName.ToString() + ",";
						tmpstr += senderName.ToString() + ",";
						tmpstr += type.ToString() + ",";
						NotifyCallFromStub(((Nettention.Proud.RmiID)(Common.RmiID_FailedPVP)), RmiName_FailedPVP, tmpstr);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_FailedPVP);
						summary.rmiName = RmiName_FailedPVP;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// targetName, senderName and type are passed exactly as decoded.
					bool __r = FailedPVP(remote, rmiContext, targetName, senderName, type);
					if (__r == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_FailedPVP);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)(Common.RmiID_FailedPVP);
						summary.rmiName = RmiName_FailedPVP;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
						AfterRmiInvocation(summary);
					}
					return true;
				}
			}
			// Reached only for an ID that matches none of the cases. Rewinding to the saved offset
			// leaves the ID unread, so the message is left as it was when this method was entered.
			packet.ReadOffset = pos;
			return false;
		}
		/// <summary>
		/// Reports the RMI IDs this stub handles, taken from Common. When a case is added to
		/// ProcessReceivedMessage, its ID constant and this list both come from Common.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList
		{
			get
			{
				return Common.RmiIDList;
			}
		}

		/// <summary>
		/// Handler signatures for the calls. Each takes the sender's HostID and the per-call
		/// context, then the payload in read order, and returns true to mean the call was handled.
		/// </summary>
		public delegate bool CancelPVPDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string targetName, string senderName);

		public delegate bool ChannelChatDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string name, string msg);

		public delegate bool DenyPVPDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string targetName, string senderName);

		public delegate bool FailedPVPDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string targetName, string senderName, int type);

		public delegate bool HeroChangeEquipedCostumeDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<int> codes, System.Collections.Generic.List<int> visibles);

		public delegate bool HeroChangeEquipedItemDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int code);

		public delegate bool HeroChangeGuildDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string guildName, int emblemCode);

		public delegate bool HeroChangeNameDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string name);

		public delegate bool HeroChangeStateDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, UnityEngine.Vector3 position, UnityEngine.Vector3 direction, int state);

		public delegate bool HeroChangeVisibleCostumeDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<int> visibles);

		/// <summary>
		/// The only signature with no payload parameters.
		/// </summary>
		public delegate bool HeroDashDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);

		/// <summary>
		/// Its 15 payload parameters must stay in the exact order the HeroInfo case reads and
		/// passes them.
		/// </summary>
		public delegate bool HeroInfoDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int userSeq, int characterSeq, int level, int paragonLevel, int classCode, string name, UnityEngine.Vector3 position, UnityEngine.Vector3 direction, System.Collections.Generic.List<int> equipedItems, System.Collections.Generic.List<int> equipedCostumes, System.Collections.Generic.List<int> visibleCostumes, int vipLevel, System.Collections.Generic.List<int> equipEnchant, string guildName, int emblemCode);

		public delegate bool HeroLevelUpDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int level1, int level2);
		/// <summary>
		/// Declares the ip as a string and the port as a ushort. These types must agree with the
		/// variables read in the RequestPVP case, because they select the Marshaler overloads used.
		/// </summary>
		public delegate bool RequestPVPDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid);
	}
}
