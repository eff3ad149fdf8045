using UnityEngine;

namespace WelbeVel
{
	/// <summary>
	/// MonoBehaviour that keeps one instance across scene loads. A later copy, such as the one in a
	/// reloaded scene, destroys itself in Awake, so Instance always points at the first.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		protected static T _instance;

		public static T Instance
		{
			get
			{
				// Found lazily, so callers work before the instance's Awake has run.
				if(_instance == null)
				{
					_instance = FindObjectOfType<T>();
				}
				return _instance;
			}
		}

		protected virtual void Awake()
		{
			if(_instance != null && _instance != this)
			{
				Destroy(gameObject);
				return;
			}

			_instance = this as T;
			DontDestroyOnLoad(gameObject);
			Ini();
		}

		/// <summary>
		/// Runs once, from the Awake of the instance that is kept.
		/// </summary>
		protected virtual void Ini()
		{
		}
	}
}
