using System.Collections.Generic;
using UnityEngine;

// Owns one PooledObjectManager per prefab. Instances marked free during a frame stay in the free
// queue as they are and are deactivated at the end of the frame unless taken again meanwhile.
public class ObjectPool : FunSingleton<ObjectPool>
{
	public int InstatiatedTotal;
	public int UsedTotal;
	public int FreeTotal;
	public int MarkedAsFreeTotal;

	private Dictionary<PoolableObject, PooledObjectManager> managers = new Dictionary<PoolableObject, PooledObjectManager>();
	private List<PoolableObject> marked = new List<PoolableObject>();

	public PooledObjectManager GetManager(PoolableObject prefab, int preAlloc = 0)
	{
		PooledObjectManager manager;
		if (!managers.TryGetValue(prefab, out manager))
		{
			manager = new PooledObjectManager(this, prefab, preAlloc);
			managers[prefab] = manager;
		}
		return manager;
	}

	public PoolableObject GetInstance(PoolableObject prefab)
	{
		return GetManager(prefab.IsPrefab ? prefab : prefab.Prefab).GetInstance();
	}

	public void MarkAsFree(PoolableObject instance)
	{
		if (instance.Prefab == null)
		{
			return;
		}
		GetManager(instance.Prefab).MarkInstanceAsFree(instance);
		marked.Add(instance);
	}

	void LateUpdate()
	{
		List<PoolableObject> markedThisFrame = marked;
		marked = new List<PoolableObject>();
		foreach (PoolableObject instance in markedThisFrame)
		{
			if (instance != null && instance.StateInPool == PoolableObject.STATE_IN_POOL.MARKED_AS_FREE)
			{
				GetManager(instance.Prefab).FreeInstance(instance);
			}
		}
	}
}
