/*
 * Lets one web request run at a time: Get, Post and Download start a request only while unlocked
 * and otherwise return null. Update, run each frame, clears the lock when the request reports an
 * error or has been dropped. A caller must call ReleaseLock after finishing with a successful
 * response, or the lock stays held.
 */
using UnityEngine;
using Constants.Networks;
using static UI;

namespace OBTARIX
{
	public class WWW : SingletonGameObjectBase<WWW>
	{
		# region Transmit Lock  

		private bool _lock = false;
		private bool _releaseLock;
		
		public bool IsLocked()
		{
			return this._lock;
		}
		
		public void GetLock()
		{
			_lock = true;
			_releaseLock = false;
		}

		public void ReleaseLock()
		{
			// Nulling the request lets the next Update clear the lock through its null branch.
			_www = null;
			_releaseLock = true;
		}
		
		public UnityEngine.WWW _www { get; private set; }
		
		private void Update()
		{
			if (_lock)
			{
				if (_www != null)
				{
					if (_www.error == null)
					{
						if (_www.isDone && _releaseLock)
						{
							// Thread safety implementation
							_lock = false;
						}
					}
					else
					{
						_lock = false;
					}
				}
				else
				{
					_lock = false;
				}
			}
		}

		public UnityEngine.WWW Get (string url)
		{
			if (!_lock)
			{
				GetLock();
				_www = new UnityEngine.WWW(url);
				return _www;
			}
			return null;
		}

		public UnityEngine.WWW Post(string url, string field, string value)
		{
			if (!_lock)
			{
				GetLock();
				WWWForm form = new WWWForm();
				form.AddField(field, value);
				_www = new UnityEngine.WWW(url, form);
				return _www;
			}
			return null; 
		}

		public UnityEngine.WWW Download(string url)
		{
			if (!_lock)
			{
				GetLock();
				_www = new UnityEngine.WWW(url);
				return _www;
			}
			return null;
		}
		# endregion
	}
}
