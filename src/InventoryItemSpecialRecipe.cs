/*
 * Recipe with a third ingredient, where an empty item3 means the third cost is paid in crystals,
 * as ToString shows; matching by two ingredients is always refused.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class InventoryItemSpecialRecipe : InventoryItemRecipe
{
    public ObscuredInt item3Count;
    public ObscuredString item3;
    public override bool isFromIngredient(string i1, string i2)
    {
        return false;
    }
    public override string ToString()
    {
        return string.Format("SPECIAL recipe {0}: {1} + {2} + {3} => {4} ", this.name, item1, item2, !string.IsNullOrEmpty(item3) ? item3.ToString() : "Crystals", result);
    }
}
