using UnityEngine;

namespace OBTARIX
{
	/// <summary>
	/// Singleton that lives on its own GameObject. The first read of Instance creates a GameObject
	/// named after T with a T component; that object survives level loads until ReleaseInstance.
	/// Subclasses hook in through _Awake, _Start and Release instead of Awake and Start.
	/// </summary>
	public class SingletonGameObjectBase<T> : MonoBehaviour, ISingletonBase where T : Component, ISingletonBase
	{
		protected static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					// Awake runs inside AddComponent and already registers the component.
					T component = go.AddComponent<T>();
					if (_instance == null)
						_instance = component;
				}

				return _instance;
			}
		}

		/// <summary>
		/// True while no instance exists, so a caller can test for the singleton without creating it.
		/// </summary>
		public static bool IsRelease()
		{
			return _instance == null;
		}

		/// <summary>
		/// Runs Release on the instance and destroys its GameObject; the next read of Instance makes
		/// a new one.
		/// </summary>
		public static void ReleaseInstance()
		{
			if (_instance == null)
				return;

			T instance = _instance;
			_instance = null;

			SingletonGameObjectBase<T> singleton = instance as SingletonGameObjectBase<T>;
			if (singleton != null)
				singleton.Release();

			Destroy(instance.gameObject);
		}

		protected void Awake()
		{
			// An instance placed in a level registers itself unless one already exists; it lives
			// as long as its level.
			if (_instance == null)
				_instance = this as T;

			_Awake();
		}

		protected void Start()
		{
			_Start();
		}

		protected virtual void _Awake()
		{
		}

		protected virtual void _Start()
		{
		}

		/// <summary>
		/// Frees what the singleton holds; ReleaseInstance calls it before the object is destroyed.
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
}
