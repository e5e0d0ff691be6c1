using System;

/// <summary>
/// Singleton for a plain class. The first read of Instance constructs T, also through a private
/// constructor; ReleaseInstance runs Release and drops it.
/// </summary>
public class SingletonBase<T> : ISingletonBase where T : class
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
				_instance = (T)Activator.CreateInstance(typeof(T), true);

			return _instance;
		}
	}

	public static bool IsRelease()
	{
		return _instance == null;
	}

	public static void ReleaseInstance()
	{
		if (_instance == null)
			return;

		SingletonBase<T> instance = _instance as SingletonBase<T>;
		_instance = null;

		if (instance != null)
			instance.Release();
	}

	/// <summary>
	/// Frees what the singleton holds; ReleaseInstance calls it before the instance is dropped.
	/// </summary>
	public virtual void Release()
	{
	}

	/// <summary>
	/// Does nothing: reading Instance to call it is how callers create the singleton ahead of use.
	/// </summary>
	public void DoNothing()
	{
	}
}
