// Small working replacement for PathologicalGames' PoolManager: Pools["Name"] is the SpawnPool on the
// GameObject of that name; a pool reuses despawned (inactive) instances of a prefab or clones the prefab.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames {

	public static class PoolManager {
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict ();
	}

	public class SpawnPoolsDict {
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool> ();

		public SpawnPool this [string poolName] { get { return pools [poolName]; } }

		internal void Add (SpawnPool pool) {
			pools [pool.gameObject.name] = pool;
		}

		internal void Clear () {
			pools.Clear ();
		}
	}

	public class SpawnPool : MonoBehaviour {
		readonly Dictionary<Transform, Transform> prefabOfInstance = new Dictionary<Transform, Transform> ();

		void Awake () {
			PoolManager.Pools.Add (this);
		}

		public Transform Spawn (Transform prefab) {
			return Spawn (prefab, prefab.position, Quaternion.identity);
		}

		public Transform Spawn (Transform prefab, Vector3 position, Quaternion rotation) {
			Transform instance = prefabOfInstance.FirstOrDefault (pair => pair.Value == prefab && !pair.Key.gameObject.activeSelf).Key;
			if (instance == null) {
				instance = Instantiate (prefab);
				instance.parent = transform;
				prefabOfInstance [instance] = prefab;
			}
			// The rotation argument goes unused here, where PoolManager applies it to the
			// instance.
			instance.position = position;
			instance.gameObject.SetActive (true);
			instance.gameObject.BroadcastMessage ("OnSpawned");
			return instance;
		}

		/// <summary>
		/// This only deactivates the instance; no OnDespawned message is sent, as PoolManager's
		/// Despawn does.
		/// </summary>
		public void Despawn (Transform instance) {
			instance.gameObject.SetActive (false);
		}

		public void DespawnAll () {
			foreach (Transform instance in prefabOfInstance.Keys)
				instance.gameObject.SetActive (false);
		}
	}
}
