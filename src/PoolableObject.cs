/*
 * The pool's record of one object: its state, its node in the manager's linked list and the prefab
 * it came from. IsPrefab holds only while the state is still the default WILL_BE_ALLOCATED. Taking
 * and freeing go through ObjectPool, and the notify methods reach every FunBehaviour below,
 * inactive ones included.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolableObject : FunBehaviour
{
	public enum STATE_IN_POOL
	{
		WILL_BE_ALLOCATED,
		USED,
		NOT_USED,
		MARKED_AS_FREE
	}

	[HideInInspector]
	public STATE_IN_POOL StateInPool = STATE_IN_POOL.WILL_BE_ALLOCATED;

	[HideInInspector]
	public LinkedListNode<PoolableObject> nodeInPoolManager;

	[HideInInspector]
	public PoolableObject Prefab;

	public bool IsPrefab
	{
		get { return StateInPool == STATE_IN_POOL.WILL_BE_ALLOCATED; }
	}

	/// <summary>
	/// Works on a copy too, since ObjectPool.GetInstance then goes to its Prefab.
	/// </summary>
	public PoolableObject PoolInstantiate()
	{
		return FunSingleton<ObjectPool>.Instance.GetInstance(this);
	}

	public PoolableObject InstantiateAsChildAtLocal(Vector3 localPosition, Quaternion localRotation, Transform parent)
	{
		PoolableObject instance = PoolInstantiate();
		// The parent is set first, so the local values below are taken relative to it.
		instance.transform.parent = parent;
		instance.transform.localPosition = localPosition;
		instance.transform.localRotation = localRotation;
		return instance;
	}

	public void MarkAsPoolFree()
	{
		// Freed for real only by ObjectPool.LateUpdate at the frame's end, if not taken again.
		FunSingleton<ObjectPool>.Instance.MarkAsFree(this);
	}

	public void NotifyAllFunBehavioursAboutInstatiating()
	{
		gameObject.SetActive(true);
		foreach (FunBehaviour behaviour in GetComponentsInChildren<FunBehaviour>(true))
		{
			behaviour.InitialiseObject();
		}
	}

	public void NotifyAllFunBehavioursAboutFreeing()
	{
		foreach (FunBehaviour behaviour in GetComponentsInChildren<FunBehaviour>(true))
		{
			behaviour.FreeResources();
		}
	}
}
