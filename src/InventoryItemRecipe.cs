/*
 * Recipe asset: two named ingredients with their counts, the name of the resulting equipment, and
 * crafting and experiment times.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


[System.Serializable]
public class InventoryItemRecipe : ScriptableObject, IComparable
{
    public ObscuredString item1;
    public ObscuredInt item1Count = 1;
    public ObscuredString item2;
    public ObscuredInt item2Count = 1;
    public ObscuredString result; // name - ScriptableObject.name
    public ObscuredFloat CraftingTimeSeconds;
    public ObscuredFloat ExperimentTime = 5.0f;

    #region IComparable implementation
    /// <summary>
    /// Every recipe compares equal to every object, so this imposes no order.
    /// </summary>
    public virtual int CompareTo(object obj)
    {
        return 0;
    }
    #endregion

    /// <summary>
    /// Ingredient order does not matter: e.g. item1 A with item2 B matches both (A, B) and (B, A).
    /// Special recipes never match, even when this base version is called.
    /// </summary>
    public virtual bool isFromIngredient(string i1, string i2)
    {
        if(this is InventoryItemSpecialRecipe)
        {
            return false;
        }
        return (item1.Equals(i1) && item2.Equals(i2)) || (item1.Equals(i2) && item2.Equals(i1)); 
    }

    public override string ToString()
    {
		return "Recipe: " + this.name + " = " + (string)item1+" + "+(string)item2+"=>"+(string)result;
    }
}
