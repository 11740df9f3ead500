/*
 * Base asset for inventory entries: price, rating, display and sprite names, and ordering.
 * IngameName and SpriteName fall back to the asset name when left empty, and CompareTo sorts by
 * localized display name, then by rating.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Base class for things in inventory. Most of the methods and variables will be empty and will be implemented in 
///  derived classes - InventoryItemEquipment and InventoryItemIngredient
/// </summary>
[System.Serializable]
public class InventoryItem : ScriptableObject, System.IComparable
{
	/// <summary>
	/// Marker item that CompareTo places before every other item.
	/// </summary>
	public static InventoryItem nullInventoryItem;

	public ObscuredInt BuyPrice = 200;
	[SerializeField]
	public int Rating;
    [SerializeField]
    public string _ingameName;
    [SerializeField]
    public string Description = "no description";
    [SerializeField]
    public ObscuredInt takenScore = 0;
    [SerializeField]
    public string _spriteName = null;

    /// <summary>
    /// Identity gives 0. The null item and any InventoryControler sort before this, and when this
    /// is the null item it sorts before anything else. Other items compare by localized display
    /// name, with the higher Rating first on a tie; objects of other types get -1.
    /// </summary>
    public virtual int CompareTo(object obj)
    {
        int ret = -1;
        if(this == obj)
        {
            return 0;
        }

        if(obj == nullInventoryItem || obj is InventoryControler)
        {
            return 1;
        }


        if(this == nullInventoryItem)
        {
            return -1;
        }
        
        if (obj is InventoryItem)
        {
            InventoryItem inventoryItemObj = obj as InventoryItem;
            if (obj != null)
            {
                ret = Language.Get(this.IngameName).CompareTo(Language.Get(inventoryItemObj.IngameName));
                if(ret == 0)
                {
                    ret = inventoryItemObj.Rating.CompareTo(this.Rating);
                }
            }
        }
        return ret;
    }

    public string IngameName
    {
        get
        {
            // An empty string counts as unset too, so the asset name is shown instead of a blank.
            if(_ingameName == null || _ingameName.Length == 0)
            {
                return this.name;
            }
            return _ingameName;
        }
        set
        {
            _ingameName = value;
        }
    }

    public string SpriteName
    {
        get
        {
            if (_spriteName == null || _spriteName.Length == 0)
            {
                return this.name;
            }
            return _spriteName;
        }
        set
        {
            _spriteName = value;
        }
    }

    public override string ToString()
    {
        return string.Format("Item {0} ({1})", this.name, this.GetType());
    }

    public virtual bool IsCraftable
    {
        get
        { 
            return false;
        }
    }

    public virtual bool IsEquipment
    {
        get
        { 
            return false; 
        }
    }

}
