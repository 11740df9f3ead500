/*
 * Holds a persistent, serialized bag of item counts plus a temporary session bag for items
 * collected during a play session, for any item key type. Serialization goes through the
 * persistent bag only. The session bag is cleared when a session starts without a saved state.
 * SaveSession moves its positive counts into the persistent bag, saves once and clears it. Amount
 * changes in the persistent bag are forwarded to OnItemAmountChanged subscribers, and they trigger
 * Save when the change asked for it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Almost implements SerializableSingleton<typeparamref name="T"/> where T is string
/// since we have number of invetories for all different item classes we had to seperate this implementation in order to avoid doing singletons for each one of them.
/// Musnt be abstract since have to be able to derive - "derived class must be declared abstract..."
/// </summary>
/// <typeparam name="ItemT">type of items in the inventory</typeparam>
public class Inventory<ItemT> : InGameSerializedObject
{
    private SerializableInvetoryController<ItemT> _invetoryBag;

    /// <summary>
    /// Never serialized: only InvetoryBag's content goes through SerializedObject.
    /// </summary>
    public SerializableInvetoryController<ItemT> SessionBag = new SerializableInvetoryController<ItemT>();
    public override Type SerializeType
    {
        get
        {
            return InvetoryBag.GetTypeOfData();
        }
    }

    public override object SerializedObject
    {
        get
        {
            return InvetoryBag.Content;
        }
        // A null value, such as when nothing is stored yet, loads the empty dictionary instead.
        set
        {
            if(value == null)
            {
                InvetoryBag.LoadFromDictionary(EmptySerializedObject);
            }
            else
            {
                InvetoryBag.LoadFromDictionary(value);
            }
        }
    }

    public override object EmptySerializedObject
    {
        get
        {
            return SerializableInvetoryController<ItemT>.GetEmpty();
        }
    }


    public event Action<ItemT, long, long> OnItemAmountChanged;

    protected SerializableInvetoryController<ItemT> InvetoryBag
    {
        get
        {
            // Created lazily, and the change callback is reattached on every access, so a bag
            // assigned through the setter also reports its changes.
            if (_invetoryBag == null)
            {
                _invetoryBag = new SerializableInvetoryController<ItemT>() ;
            }
            _invetoryBag.OnItemAmountChanged = OnAmountChanged;
            return _invetoryBag;
        }
        set
        {
            _invetoryBag = value;
        }
    }

    private void OnAmountChanged(ItemT item, long newAmount, long change, bool save)
    {
        if (OnItemAmountChanged != null)
        {
            OnItemAmountChanged(item, newAmount, change);
        }
        // The save flag lets callers batch several changes and persist them once.
        if (save)
        {
            Save();
        }
    }


    /// <summary>
    /// Counts only keys with a positive amount; registered keys at zero are skipped.
    /// </summary>
    public int itemsTypeCount
    {
        get
        {
            int ret = 0;
            foreach (KeyValuePair<ItemT, ObscuredLong> kv in _invetoryBag.Content)
            {
                if(kv.Value > 0)
                {
                    ret ++;
                }
            }
            return ret;
        }
    }


    /// <summary>
    /// invoked before loading map to prepare inventory before selecting items
    /// </summary>
    /// <param name="flawless">was there a game session saver</param>
    public void OnPrepareStart(bool flawless)
    {
        // When a saved game session exists, the items it collected are kept.
        if (flawless)
            return;

        ResetSession();
    }

    public void ResetSession()
    {
        SessionBag.ClearAll();
    }

    public List<ItemT> GetSessionTakenItems()
    {
        return SessionBag.GetAllOwnedItems();
    }

    public long GetAmountInSessionBag(ItemT item)
    {
        return SessionBag.GetAmount(item);
    }

    public virtual void AddSession(ItemT item, long addAmount)
    {
        SessionBag.Add(item, addAmount, false);
    }

    public void removSession(ItemT item)
    {
        // Removes the item's whole session amount, not one unit.
        if (SessionBag.ContainsItem(item))
        {
            SessionBag.Remove(item, SessionBag.GetAmount(item), false);
        }
    }

    public virtual void Add(ItemT item, long addAmount, bool save)
    {
        InvetoryBag.Add(item, addAmount, save);
    }

    /// <summary>
    /// Asks whether the item was ever registered, which its amount alone does not tell.
    /// </summary>
    public bool anyContained(ItemT item)
    {
        return InvetoryBag.IsItemRegistered(item);
    }

    public void registerItem(ItemT item)
    {
        InvetoryBag.setItemRegistered(item);
    }

    public long GetAmount(ItemT item)
    {
        return InvetoryBag.GetAmount(item);
    }

    public long getCumulativeAmount(ItemT item)
    {
        // Sum of the owned amount and the session amount that is not yet saved.
        return InvetoryBag.GetAmount(item) + SessionBag.GetAmount(item);
    }

    public List<ItemT> GetAllOwnedItems()
    {
        return InvetoryBag.GetAllOwnedItems();
    }

    public Dictionary<ItemT,ObscuredLong>.KeyCollection getAllRegistered()
    {
        return InvetoryBag.Content.Keys;
    }

    public virtual void SetAmountOfItem(ItemT item, long newAmount, bool save = true)
    {
        InvetoryBag.SetAmountOfItem(item, newAmount, save);
    }
    
    public virtual void Remove(ItemT item, long amount, bool save)
    {
        InvetoryBag.Remove(item, amount, save);
    }

    public void SaveSession()
    {
        Dictionary<string, long> notAddedItems = new Dictionary<string, long>();
        foreach (ItemT item in SessionBag.Content.Keys)
        {
            long tryToAdd = SessionBag.Content[item];
            // For InventoryOfItems, a new kind of item is added only while InventoryControler
            // reports a free slot; items already owned, and all other inventories, always accept.
            // Each Add skips saving, so everything is written by the single Save below.
            if (tryToAdd > 0)
            {
                // conditions for adding inventory ids - getting rid of id overflow
                if (!(this is InventoryOfItems) || GetAmount(item) > 0 || InGameSerializedSingleton<InventoryControler>.Instance.haveFreeSlot())
                { 
                    Add(item, tryToAdd, false);
                }
                else
                {
                    notAddedItems.Add(item as string, tryToAdd);
                }
                
            }
        }
        Save();
        // EquipmentInventory is saved too, whatever inventory type runs this.
        EquipmentInventory.Instance.SaveImmediately();

        // Refused items are only logged, and ResetSession below clears them from the session bag
        // as well.
        if(notAddedItems.Count > 0)
        {
            StringBuilder sb = new StringBuilder("some not added items error:\n");
            foreach(KeyValuePair<string,long> kv in notAddedItems)
            {
                sb.AppendFormat("{0}: {1}x", kv.Key, kv.Value);
            }
            Debug.LogError(sb);
        }
        ResetSession();
    }

    public void SaveImmediately()
    {
        Save();
    }

}
