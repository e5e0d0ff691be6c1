/*
 * Static relay for stage commands and the ready-wake-up signal, forwarding to handlers installed
 * through write-only properties.
 */
using NetProxy;

namespace NetProxy
{
	/// <summary>
	/// 스테이지에게 전달될 proxy.
	/// </summary>
	public static class StageProxy
    {
		//---Replicate-----------------------------------------------
		#region Replicate

		static System.Action<int, int>  _command;
		static System.Action            _readyWakeUp;




		public static System.Action<int, int> _Command
		{
			set { _command = value; }
		}

		public static System.Action           _ReadyWakeUp
		{
			set { _readyWakeUp = value; }
		}
		
		
		public static void Clear()
		{
			_command        = null;
			_readyWakeUp    = null;
		}

		#endregion Replicate

		///---Proxy Methods------------------------------------------
		#region Proxy Methods

		public static void Command(int command, int type)
		{ 
			// Both arguments go through without validation. Only a missing handler stops the call.
			if (_command == null) return;

			_command(command, type);
		}

		public static void ReadyWakeUp()
		{ 
			// With no handler set, the signal is simply lost rather than queued.
			if (_readyWakeUp == null) return;

			_readyWakeUp();
		}

		#endregion
    }
}
