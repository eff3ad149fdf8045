using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.Weapons
{
	/// <summary>
	/// The projectile pool: answers EventManager's spawn requests with a copy of the prefab asked
	/// for, reusing one that was handed back, and puts away what is despawned, shells and hit effects alike.
	/// </summary>
	public class ProjectilePool : MonoBehaviour
	{
		private readonly Dictionary<GameObject, Stack<GameObject>> free = new Dictionary<GameObject, Stack<GameObject>>();
		private readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

		private void OnEnable()
		{
			EventManager.OnRequestSpawnProjectile += Spawn;
			EventManager.OnDespawnProjectile += Despawn;
		}

		private void OnDisable()
		{
			EventManager.OnRequestSpawnProjectile -= Spawn;
			EventManager.OnDespawnProjectile -= Despawn;
		}

		private GameObject Spawn(GameObject prefab)
		{
			Stack<GameObject> stack;
			if (free.TryGetValue(prefab, out stack))
			{
				while (stack.Count > 0)
				{
					GameObject reused = stack.Pop();
					if (reused != null)
					{
						reused.SetActive(true);
						return reused;
					}
				}
			}
			GameObject go = Instantiate(prefab, transform);
			prefabOf[go] = prefab;
			return go;
		}

		/// <summary>
		/// An object that did not come from the pool is destroyed.
		/// </summary>
		private void Despawn(GameObject go)
		{
			GameObject prefab;
			if (!prefabOf.TryGetValue(go, out prefab))
			{
				Destroy(go);
				return;
			}
			if (!go.activeSelf)
			{
				return;
			}
			go.SetActive(false);
			if (!free.ContainsKey(prefab))
			{
				free[prefab] = new Stack<GameObject>();
			}
			free[prefab].Push(go);
		}
	}
}
