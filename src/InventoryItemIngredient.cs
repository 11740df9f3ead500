/*
 * Ingredient asset with rarity, sell price and an optional crystal price, flagged as craftable but
 * not as equipment.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class InventoryItemIngredient : InventoryItem, System.IComparable<InventoryItemIngredient>
{
	public ObscuredInt itemRarity = 0;
	public ObscuredInt sellCost = 2;
    public ObscuredInt buyCrystalCost = 0;
    public bool fromStone = false;
    public bool alwaysInShop = false;

    /// <summary>
    /// A positive crystal price takes precedence over the coin BuyPrice. costSprite picks the
    /// matching currency icon by the same test, so the two must be read together.
    /// </summary>
    public int getCost
    {
        get
        {
            return buyCrystalCost > 0 ? buyCrystalCost : BuyPrice;
        }
    }

    public string costSprite
    {
        get
        {
            return buyCrystalCost > 0 ? SpecialInvetory.Instance.DiamondItem : SpecialInvetory.Instance.CoinItem;
        }
    }

    public override bool IsCraftable
    {
        get
        {
            return true;
        }
    }

    public override bool IsEquipment
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Typed ordering for ingredient lists: raw, unlocalized display name first, then the higher
    /// Rating first; a null argument gives -1.
    /// </summary>
    public int CompareTo(InventoryItemIngredient other)
    {
        int ret = -1;
        if(other != null)
        {
            ret = this.IngameName.CompareTo(other.IngameName);
            if(ret == 0)
            {
                ret = other.Rating.CompareTo(this.Rating);
            }
        }
        return ret;
    }
}
