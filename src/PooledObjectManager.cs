/*
 * Pools the instances of one prefab. Every instance is kept in allInstances, and each instance
 * stores its own node from that list. unusedInstanced is a first-in, first-out queue of those
 * nodes for free instances. GetInstance takes from the front of the queue and allocates when the
 * queue is empty. FreeInstance and MarkInstanceAsFree put instances back at the end. MarkObject
 * keeps the per-state counters in step with the owner's totals.
 */
using UnityEngine;

#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

using System.Collections.Generic;

[System.Serializable]
public class PooledObjectManager
{

    public string Name;

    /// <summary>
    /// Freed instances are handed out again in the order they were returned.
    /// </summary>
    private LinkedList<LinkedListNode<PoolableObject>> unusedInstanced;

    private LinkedList<PoolableObject> allInstances;
    /// <summary>
    /// A List copy of allInstances. Unity serializes a List but not a LinkedList.
    /// </summary>
    public List<PoolableObject> allInstancesList = new List<PoolableObject>();

    public int AllocatedCount;

    public int UsedCount;
    public int NotUsedCount;
    public int MarkedAsFreeCount;

    [HideInInspector]
    public ObjectPool PoolOwner;

    public GameObject DefaultInstancesParent;
    public PoolableObject Prefab;

    public PooledObjectManager(ObjectPool PoolOwner, PoolableObject instancePrefab, int preAlloc)
    {
        this.PoolOwner = PoolOwner;

        // A prefab in the wrong state only produces a warning, and construction continues.
        if (instancePrefab.StateInPool != PoolableObject.STATE_IN_POOL.WILL_BE_ALLOCATED)
          Debug.LogWarning("prefab " + instancePrefab.gameObject.name + " is not in WILL_BE_ALLOCATED state");

        Name = instancePrefab.name;

        Prefab = instancePrefab;

        allInstances = new LinkedList<PoolableObject>();
        unusedInstanced = new LinkedList<LinkedListNode<PoolableObject>>();

        // Each manager creates its own parent object, named after the prefab, to hold idle
        // instances.
        DefaultInstancesParent = new GameObject();
        DefaultInstancesParent.layer = FunSingleton<GuiManager>.Instance.GUILayer; //GUILayer for now, because pool for menu animations
        DefaultInstancesParent.transform.parent = PoolOwner.transform;
        DefaultInstancesParent.transform.position = Vector3.zero;
        DefaultInstancesParent.name = instancePrefab.name + "(Pooled)";

        Allocate(preAlloc);
    }

    bool IsFreeInstanceAvailable()
    {
        return unusedInstanced.Count > 0;
    }

    void Allocate(int count)
    {
        for (int i = 0; i < count; i++)
            PushUnusedInstance();
    }

    PoolableObject PopUnusedInstance()
    {
        // The queue must not be empty here. GetInstance makes sure of this by allocating first.
        LinkedListNode<PoolableObject> instanceNode = unusedInstanced.First.Value;
        unusedInstanced.RemoveFirst();
        return instanceNode.Value;
    }

    /// <summary>
    /// Queues the node that PushUnusedInstance stored on the instance. The state is left unchanged,
    /// so the caller must call MarkObject.
    /// </summary>
    void ReturnToUnused(PoolableObject objInstance)
    {
        unusedInstanced.AddLast(objInstance.nodeInPoolManager);
        objInstance.transform.parent = DefaultInstancesParent.transform;
    }

    void PushUnusedInstance()
    {

        PoolableObject poObjInstance = GameObject.Instantiate(Prefab.gameObject).GetComponent<PoolableObject>();
        // Names carry the allocation count, so successive instances are named like "Coin0",
        // "Coin1" and so on.
        poObjInstance.name = Prefab.name + AllocatedCount.ToString();
        poObjInstance.transform.parent = DefaultInstancesParent.transform;

        allInstances.AddLast(poObjInstance);
        poObjInstance.nodeInPoolManager = allInstances.Last;
        poObjInstance.Prefab = Prefab;

        // The first switch in MarkObject decrements only for USED, MARKED_AS_FREE or NOT_USED. A
        // fresh instance in any other state, such as WILL_BE_ALLOCATED, therefore only adds to
        // NotUsedCount.
        MarkObject(poObjInstance, PoolableObject.STATE_IN_POOL.NOT_USED);

        this.unusedInstanced.AddLast(poObjInstance.nodeInPoolManager);
        poObjInstance.transform.parent = DefaultInstancesParent.transform;

        AllocatedCount++;
        PoolOwner.InstatiatedTotal++;

        allInstancesList.Add(poObjInstance);

        poObjInstance.gameObject.SetActive(false);
    }

    public PoolableObject GetInstance(bool forced = false)
    {

        // forced adds a new instance at the back of the queue but still takes the front one. With
        // A and B free, a forced call creates C, returns A, and leaves B and C queued.
        if ((!IsFreeInstanceAvailable()) || (forced))
        {
            PushUnusedInstance();
        }

        // This method never calls SetActive(true) on the instance.
        PoolableObject poInst = PopUnusedInstance();

        MarkObject(poInst, PoolableObject.STATE_IN_POOL.USED);

        // Clears leftover motion from the instance's previous use.
        if (poInst.GetComponent<Rigidbody>() != null)
            poInst.GetComponent<Rigidbody>().velocity = Vector3.zero;

        poInst.NotifyAllFunBehavioursAboutInstatiating();

        return poInst;
    }

    void MarkObject(PoolableObject objectInstance, PoolableObject.STATE_IN_POOL setState)
    {
        // Moves one unit from the old state's counter to the new one, both here and in the owner's
        // totals. For example, going from USED to NOT_USED changes UsedCount 3→2 and NotUsedCount
        // 1→2.
        switch (objectInstance.StateInPool)
        {
            case PoolableObject.STATE_IN_POOL.USED:
                UsedCount--;
                PoolOwner.UsedTotal--;
                break;
            case PoolableObject.STATE_IN_POOL.MARKED_AS_FREE:
                MarkedAsFreeCount--;
                PoolOwner.MarkedAsFreeTotal--;
                break;
            case PoolableObject.STATE_IN_POOL.NOT_USED:
                NotUsedCount--;
                PoolOwner.FreeTotal--;
                break;
            default: break;
        }

        switch (setState)
        {
            case PoolableObject.STATE_IN_POOL.USED:
                UsedCount++;
                PoolOwner.UsedTotal++;
                break;
            case PoolableObject.STATE_IN_POOL.MARKED_AS_FREE:
                MarkedAsFreeCount++;
                PoolOwner.MarkedAsFreeTotal++;
                break;
            case PoolableObject.STATE_IN_POOL.NOT_USED:
                NotUsedCount++;
                PoolOwner.FreeTotal++;
                break;
            default: break;
        }

        objectInstance.StateInPool = setState;
    }

    /// <summary>
    /// did deactivation via gameObject.setActive (false) 
    /// </summary>
    public void FreeInstance(PoolableObject objInstance)
    {
        // Freeing an instance that is already NOT_USED returns early, so it is not queued a second
        // time.
        if (objInstance.IsPrefab)
        {
            throw new System.Exception("tryin to free prefab");
        }

        if (objInstance.StateInPool == PoolableObject.STATE_IN_POOL.NOT_USED)
            return;

        // Only USED instances are queued here. MARKED_AS_FREE instances were already queued by
        // MarkInstanceAsFree.
        if (objInstance.StateInPool == PoolableObject.STATE_IN_POOL.USED)
        {
            ReturnToUnused(objInstance);
        }

        MarkObject(objInstance, PoolableObject.STATE_IN_POOL.NOT_USED);

        objInstance.gameObject.SetActive(false);

        objInstance.NotifyAllFunBehavioursAboutFreeing();

    }

    /// <summary>
    /// isn't designed to free via gameObject.setActive (false)
    /// </summary>
    public void MarkInstanceAsFree(PoolableObject objInstance)
    {
        // The instance stays active. It is queued and set to MARKED_AS_FREE, so GetInstance can
        // hand it out again. The second check still holds because ReturnToUnused does not change
        // the state. Instances that are not USED are left untouched.
        if (objInstance.StateInPool == PoolableObject.STATE_IN_POOL.USED)
        {
            ReturnToUnused(objInstance);
        }

        if (objInstance.StateInPool == PoolableObject.STATE_IN_POOL.USED)
        {
            MarkObject(objInstance, PoolableObject.STATE_IN_POOL.MARKED_AS_FREE);
            objInstance.NotifyAllFunBehavioursAboutFreeing();
        }


    }

}
