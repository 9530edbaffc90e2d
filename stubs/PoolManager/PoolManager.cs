// Stand-in for PoolManager (PathologicalGames): pools of reusable objects. A SpawnPool registers
// under its poolName when it wakes; Spawn takes a despawned copy of the named prefab, or makes a new
// one from the prefab file (Resources "Pool/NAME", i.e. scenes/Pool/NAME.txt), puts it under the
// pool and switches it on; Despawn switches it off and keeps it for the next Spawn.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

		static PoolManager()
		{
			Engine.OnReset(() => Pools.Clear());
		}
	}

	/// <summary>The pools by name.</summary>
	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string key]
		{
			get
			{
				SpawnPool pool;
				if (pools.TryGetValue(key, out pool)) return pool;
				throw new KeyNotFoundException("A Pool with the name '" + key + "' not found. Pools=" + string.Join(", ", pools.Keys));
			}
		}

		internal void Add(SpawnPool pool)
		{
			if (pools.ContainsKey(pool.poolName))
			{
				Debug.LogError("A pool with the name '" + pool.poolName + "' already exists.");
				return;
			}
			pools.Add(pool.poolName, pool);
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool found;
			if (pools.TryGetValue(pool.poolName, out found) && ReferenceEquals(found, pool)) pools.Remove(pool.poolName);
		}

		internal void Clear() { pools.Clear(); }
	}

	public sealed class SpawnPool : MonoBehaviour
	{
		[SerializeField] internal string poolName = "";

		readonly List<Transform> spawned = new List<Transform>();
		readonly Dictionary<Transform, string> prefabOf = new Dictionary<Transform, string>();
		readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();
		readonly Dictionary<string, int> made = new Dictionary<string, int>();

		void Awake()
		{
			if (poolName == "") poolName = name.Replace("Pool", "").Replace("(Clone)", "");
			PoolManager.Pools.Add(this);
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		/// <summary>An instance of the prefab, active and under the pool, at the world origin; null
		/// (with an error) when there is no such prefab.</summary>
		public Transform Spawn(string prefabName)
		{
			Transform inst = null;
			List<Transform> free;
			if (despawned.TryGetValue(prefabName, out free))
			{
				free.RemoveAll(t => t == null);
				if (free.Count > 0)
				{
					inst = free[0];
					free.RemoveAt(0);
					inst.position = Vector3.zero;
					inst.rotation = Quaternion.identity;
					inst.gameObject.SetActive(true);
				}
			}
			if (inst == null)
			{
				GameObject prefab = Resources.Load("Pool/" + prefabName) as GameObject;
				if (prefab == null)
				{
					Debug.LogError("SpawnPool " + poolName + ": prefab '" + prefabName + "' not found (scenes/Pool/" + prefabName + ".txt)");
					return null;
				}
				int count;
				made.TryGetValue(prefabName, out count);
				made[prefabName] = ++count;
				GameObject go = (GameObject)Instantiate(prefab);
				go.name += count.ToString("000");
				inst = go.transform;
				inst.position = Vector3.zero;
				inst.rotation = Quaternion.identity;
				go.SetActive(true);
				prefabOf[inst] = prefabName;
			}
			if (inst.parent != transform) inst.SetParent(transform, true);
			spawned.Add(inst);
			return inst;
		}

		/// <summary>Switches the instance off and keeps it for reuse.</summary>
		public void Despawn(Transform instance)
		{
			string prefabName;
			if (instance == null || !prefabOf.TryGetValue(instance, out prefabName))
			{
				Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " not found in SpawnPool");
				return;
			}
			if (!spawned.Contains(instance))
			{
				Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " has already been despawned.");
				return;
			}
			spawned.Remove(instance);
			List<Transform> free;
			if (!despawned.TryGetValue(prefabName, out free)) despawned[prefabName] = free = new List<Transform>();
			free.Add(instance);
			instance.gameObject.SetActive(false);
		}

		public bool IsSpawned(Transform instance)
		{
			return instance != null && spawned.Contains(instance);
		}
	}
}
