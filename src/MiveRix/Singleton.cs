using UnityEngine;

namespace MiveRix
{
	/// <summary>
	/// A MonoBehaviour of which one instance is in use; the first one to awake registers itself.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		protected static T _instance;

		/// <summary>
		/// The registered instance; before it has awoken, the one in the scene; null when there is none.
		/// </summary>
		public static T Instance
		{
			get
			{
				if (_instance == null)
					_instance = FindObjectOfType<T>();
				return _instance;
			}
		}

		protected virtual void Awake()
		{
			if (_instance == null)
				_instance = (T)(object)this;
		}

		protected virtual void OnDestroy()
		{
			if (_instance == (Object)this)
				_instance = null;
		}
	}

	/// <summary>
	/// A singleton that creates its own GameObject the first time it is asked for.
	/// </summary>
	public class SingletonAutoInstance<T> : Singleton<T> where T : MonoBehaviour
	{
		public new static T Instance
		{
			get
			{
				if (Singleton<T>.Instance == null)
				{
					var go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<T>();
				}
				return _instance;
			}
		}
	}

	/// <summary>
	/// A settings asset of which one instance is in use: loaded once from Resources under its type's
	/// name, or made with the fields' defaults when no asset is shipped.
	/// </summary>
	public class ScriptableSingleton<T> : ScriptableObject where T : ScriptableObject
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Resources.Load<T>(typeof(T).Name);
					if (_instance == null)
						_instance = CreateInstance<T>();
				}
				return _instance;
			}
		}
	}
}
