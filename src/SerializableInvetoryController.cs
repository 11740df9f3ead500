/*
 * Counts items of any key type in a dictionary of ObscuredLong amounts. Every change goes through
 * SetAmountOfItem, which stores the new amount and reports it, with the difference and the save
 * flag, to OnItemAmountChanged. An item can have an entry at amount 0: registered but not owned.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class SerializableInvetoryController<T>
{
	public Dictionary<T, ObscuredLong> Content = new Dictionary<T, ObscuredLong>();

	// item, new amount, change, save
	public Action<T, long, long, bool> OnItemAmountChanged;

	public Type GetTypeOfData()
	{
		return typeof(Dictionary<T, ObscuredLong>);
	}

	public static object GetEmpty()
	{
		return new Dictionary<T, ObscuredLong>();
	}

	public void LoadFromDictionary(object data)
	{
		Content = (Dictionary<T, ObscuredLong>)data;
	}

	public long GetAmount(T item)
	{
		ObscuredLong amount;
		if (Content.TryGetValue(item, out amount))
		{
			return amount;
		}
		// Unknown items count as 0.
		return 0;
	}

	public void SetAmountOfItem(T item, long newAmount, bool save)
	{
		// The change is worked out before storing; e.g. going from 7 to 4 reports -3.
		long change = newAmount - GetAmount(item);
		Content[item] = newAmount;
		if (OnItemAmountChanged != null)
		{
			OnItemAmountChanged(item, newAmount, change, save);
		}
	}

	public void Add(T item, long amount, bool save)
	{
		SetAmountOfItem(item, GetAmount(item) + amount, save);
	}

	public void Remove(T item, long amount, bool save)
	{
		// Nothing here stops the amount going below 0.
		SetAmountOfItem(item, GetAmount(item) - amount, save);
	}

	public bool ContainsItem(T item)
	{
		return GetAmount(item) > 0;
	}

	// A registered item keeps its entry at amount 0.
	public bool IsItemRegistered(T item)
	{
		return Content.ContainsKey(item);
	}

	public void setItemRegistered(T item)
	{
		if (!Content.ContainsKey(item))
		{
			Content.Add(item, 0);
		}
	}

	public List<T> GetAllOwnedItems()
	{
		List<T> ret = new List<T>();
		foreach (KeyValuePair<T, ObscuredLong> kv in Content)
		{
			if (kv.Value > 0)
			{
				ret.Add(kv.Key);
			}
		}
		return ret;
	}

	public void ClearAll()
	{
		Content.Clear();
	}
}
