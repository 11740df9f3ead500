/*
 * Pairs a recipe asset with a dimension number, so that crafting checks, ingredient counts, result
 * stats and inventory ids all refer to the dimension-specific variant of items. A recipe is loaded
 * either from a name, which may carry a "D<number>-" prefix, or from two ingredients that must
 * share a dimension. When loading fails, baseRecipe is left null, and isValid reports that. Most
 * properties dereference baseRecipe and look up items through ResourcesManager, so they expect a
 * valid recipe. Counts come from InventoryOfItems, and crafting hands the whole object to
 * ExperimentProgressManager.
 */
using UnityEngine;


// wrapper for recipe to support dimensions for real inventory items.
public class DimensionedRecipe : System.IComparable
{
    /// <summary>
    /// Null whenever loading failed; isValid is only a null test on this field.
    /// </summary>
    InventoryItemRecipe baseRecipe;
    /// <summary>
    /// Stays -1 until a load method runs; loadFromName sets it to 1 when the name carries no usable
    /// prefix.
    /// </summary>
    int dimension;

    public DimensionedRecipe()
    {
        baseRecipe = null;
        dimension = -1;

    }

    /// <summary>
    /// Single instance shared by every getTmpForName call.
    /// </summary>
    static DimensionedRecipe tmpCache;

    /// <summary>
    /// Returns the same shared object each time, reloaded in place, so a caller that keeps the
    /// result will see it change on the next call; construct a new DimensionedRecipe to keep one.
    /// </summary>
    public static DimensionedRecipe getTmpForName(string recipeName)
    {
        if (tmpCache == null)
        {
            tmpCache = new DimensionedRecipe();
        }
        tmpCache.loadFromName(recipeName);
        return tmpCache;
    }

    public void loadFromIngredients(DimensionedInventoryItem ingredient1, DimensionedInventoryItem ingredient2)
    {
        // The dimension is taken from the first ingredient even when the second differs; only the
        // cleared baseRecipe marks the mismatch.
        dimension = ingredient1.myDimension;
        if (dimension != ingredient2.myDimension)
        {
            baseRecipe = null;
            return;
        }
        baseRecipe = ResourcesManager.Instance.getRecipeForIngredients(ingredient1.inventoryItem.name,ingredient2.inventoryItem.name);
    }

    public void loadFromName(string recipeName)
    {
        if(string.IsNullOrEmpty(recipeName))
        {
            baseRecipe = null;
            return;
        }
        int skipChars = 0;
        int dimension = 1;
        // Prefix parse, e.g. "D3-X": the digits end at index 2, which holds '-', and at least one
        // character follows, so "3" parses, skipChars becomes 3, and the lookup uses "X" with
        // dimension 3. For "Dx" or "D3-" the checks fail, skipChars returns to 0, and the full
        // name is looked up with dimension 1.
        if (recipeName[0] == 'D')
        {
            skipChars = 1;
            while (skipChars < recipeName.Length && recipeName[skipChars] >= '0' && recipeName[skipChars] <= '9')
            {
                skipChars++;
            }
            if(skipChars > 1 && skipChars + 1 < recipeName.Length && recipeName[skipChars] == '-')
            {
                // The substring holds only digits, so this fails only when the run overflows int;
                // then the name is used whole, and dimension is reset to 1 because TryParse has
                // set it to 0.
                if (int.TryParse(recipeName.Substring(1, skipChars -1), out dimension))
                {
                    skipChars ++;
                }
                else
                {
                    skipChars = 0;
                    dimension = 1;
                }
            }            
            else
            {
                skipChars = 0;
            }
        }

        baseRecipe = ResourcesManager.Instance.getRecipeByName(recipeName.Substring(skipChars));
        // A local of the same name holds the parsed value, so the field changes only here, after
        // the lookup.
        this.dimension = dimension;
    }

    public bool isValid
    {
        get
        { 
            return baseRecipe != null;
        }
    }

    public string inventoryName
    {
        get
        {            
            // Needs a valid recipe, because it reads baseRecipe.name.
            return InventoryControler.getDimensionedID(baseRecipe.name, dimension);
        }
    }

    /// <summary>
    /// An empty name stands for the crystal currency, since special recipes leave item3 empty to
    /// require crystals; the count then comes from SpecialInvetory's diamonds. Dimension 1 items
    /// are looked up by their plain name, and higher dimensions through the dimensioned id.
    /// </summary>
    public long getHaveCount(string item)
    {
        if(string.IsNullOrEmpty(item))
        {
            return SpecialInvetory.Instance.DiamondsCount;
        }
        if(dimension > 1)
        {
            item = InventoryControler.getDimensionedID(item, dimension);
        }
                
        return InventoryOfItems.Instance.GetAmount(item);
    }

    public bool CanBeCrafted()
    {
        if (!isValid)
        {
            return false;
        }

        // A special recipe must also cover its third ingredient, which may be crystals when item3
        // is empty.
        if(baseRecipe is InventoryItemSpecialRecipe)
        {
            InventoryItemSpecialRecipe specialRecipe = baseRecipe as InventoryItemSpecialRecipe;
            if(getHaveCount(specialRecipe.item3) < specialRecipe.item3Count)
            {
                return false;
            }
        }
        return getHaveCount(baseRecipe.item1) >= baseRecipe.item1Count && getHaveCount(baseRecipe.item2) >= baseRecipe.item2Count;
    }

    public void Craft()
    {
        // Crafting is not done here directly: the recipe is handed to ExperimentProgressManager
        // together with the slot that getFreeSlot reports.
        int free = InGameSerializedSingleton<ExperimentProgressManager>.Instance.getFreeSlot();
        if (InGameSerializedSingleton<ExperimentProgressManager>.Instance.startExperiment(this, free)){
        }
    }


    public bool isSpecial
    {
        get
        {
            return baseRecipe is InventoryItemSpecialRecipe;
        }
    }

    public int item1Count
    {
        get
        {
            return baseRecipe.item1Count;
        }
    }

    public int item2Count
    {
        get
        {
            return baseRecipe.item2Count;
        }
    }
    
    /// <summary>
    /// -1 marks an ordinary two-ingredient recipe.
    /// </summary>
    public int item3Count
    {
        get
        {
            if(baseRecipe is InventoryItemSpecialRecipe)
            {
                return (baseRecipe as InventoryItemSpecialRecipe).item3Count;
            }
            return -1;
        }
    }

    public DimensionedInventoryItem item1
    {
        get
        {
            return DimensionedInventoryItem.createFromItem(ResourcesManager.Instance.getIngredientByName(baseRecipe.item1), dimension);
        }
    }

    public DimensionedInventoryItem item2
    {
        get
        {
            return DimensionedInventoryItem.createFromItem(ResourcesManager.Instance.getIngredientByName(baseRecipe.item2), dimension);
        }
    }

    /// <summary>
    /// Null both for ordinary recipes and for special recipes paid in crystals.
    /// </summary>
    public DimensionedInventoryItem item3
    {
        get
        {
            if (baseRecipe is InventoryItemSpecialRecipe)
            {
                InventoryItemSpecialRecipe specialRecipe = baseRecipe as InventoryItemSpecialRecipe;
                if (!string.IsNullOrEmpty(specialRecipe.item3))
                {
                    return DimensionedInventoryItem.createFromItem(ResourcesManager.Instance.getIngredientByName(specialRecipe.item3), dimension);
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Looks the equipment up by the recipe asset's own name, then decorates its localized name for
    /// the dimension.
    /// </summary>
    public string resultIngameName
    {
        get
        {
            InventoryItemEquipment equpResult = ResourcesManager.Instance.getEquipmentByName(baseRecipe.name);
            return InventoryControler.getNameByDimension(Language.Get(equpResult.IngameName),dimension);
        }
    }

    public string resultSpritename
    {
        get
        {
            return ResourcesManager.Instance.getEquipmentByName(baseRecipe.result).SpriteName;
        }
    }

    public DimensionedInventoryItem result
    {
        get
        {
            return DimensionedInventoryItem.createFromItem(ResourcesManager.Instance.getEquipmentByName(baseRecipe.result), dimension);
        }
    }
    
    /// <summary>
    /// Health, magic, level limit and repair coins are rescaled for the dimension by
    /// EquipmentItemData; durability, default effect and repair crystals are returned as stored.
    /// </summary>
    public int HealthModifier
    {
        get
        {
            InventoryItemEquipment equpResult = ResourcesManager.Instance.getEquipmentByName(baseRecipe.result);
            return EquipmentItemData.recomputeHealt(equpResult.HealthModifier, dimension, (int)equpResult.Category);
        }
    }

    public int MagicModifier
    {
        get
        {
            InventoryItemEquipment equpResult = ResourcesManager.Instance.getEquipmentByName(baseRecipe.result);
            return EquipmentItemData.recomputeMagic(equpResult.MagicModifier, dimension, (int)equpResult.Category);
        }
    }

    public int MaxDurability
    {
        get
        {
            return ResourcesManager.Instance.getEquipmentByName(baseRecipe.result).MaxDurability;
        }
    }

    public int LevelLimit
    {
        get
        {
            return EquipmentItemData.recomputeLevelRequirement(ResourcesManager.Instance.getEquipmentByName(baseRecipe.result).LevelLimit, dimension);
        }
    }

    public int defaultEffect
    {
        get
        {
            return ResourcesManager.Instance.getEquipmentByName(baseRecipe.result).defaultEffect;
        }
    }

    public int repairCoins
    {
        get
        {
            InventoryItemEquipment equpResult = ResourcesManager.Instance.getEquipmentByName(baseRecipe.result);
            return EquipmentItemData.recomputedRepairCoins (equpResult.repairCoins, equpResult.repairCost, dimension);
        }
    }

    public int repairCrystals
    {
        get
        {
        return ResourcesManager.Instance.getEquipmentByName(baseRecipe.result).repairCost;
        }
    }


    public float CraftingTimeSeconds
    {
        get
        {
            return baseRecipe.CraftingTimeSeconds;
        }
    }

    public float ExperimentTime
    {
        get
        {
            return baseRecipe.ExperimentTime;
        }
    }

    /// <summary>
    /// Special recipes get 6, the same value getCategoryNumber returns for them; other recipes get
    /// their result's category number.
    /// </summary>
    public int getRecipeCategory()
    {
        if (isSpecial)
        {
            return 6;
        }
        return (int)getResultCategory();
    }
    
    public EquipmentInventory.CATEGORIES getResultCategory()
    {
        if (baseRecipe != null)
        {
            return ResourcesManager.Instance.getEquipmentByName(baseRecipe.result).Category;
        }
        // This fallback lets the method be called on an invalid instance without a lookup.
        return EquipmentInventory.CATEGORIES.CLOTHES;
    }

    /// <summary>
    /// Works on a full, possibly dimensioned name without building an instance: the base name is
    /// recovered first, and 6 is returned for special recipes as well as for unknown recipes or
    /// results.
    /// </summary>
    public static int getCategoryNumber(string dimensionedRecipeName)
    {
        string baseName = InventoryControler.getBaseNameForFull(dimensionedRecipeName);
        InventoryItemRecipe recip = ResourcesManager.Instance.getRecipeByName(baseName);
        if (recip != null)
        {
            if (recip is InventoryItemSpecialRecipe)
            {
                return 6;
            }
            else
            {
                InventoryItemEquipment eqi = ResourcesManager.Instance.getEquipmentByName(recip.result);
                if (eqi != null)
                {
                    return (int)eqi.Category;
                }
            }
        }
        return 6;
    }
    /// <summary>
    /// Unlike getCategoryNumber, this does not single out special recipes: their result's category
    /// is returned, and HELMET is the fallback for unknown names.
    /// </summary>
    public static EquipmentInventory.CATEGORIES getCategoryByName(string dimensionedRecipeName)
    {
        string baseName = InventoryControler.getBaseNameForFull(dimensionedRecipeName);
        InventoryItemRecipe recip = ResourcesManager.Instance.getRecipeByName(baseName);
        if (recip != null)
        {
            {
                InventoryItemEquipment eqi = ResourcesManager.Instance.getEquipmentByName(recip.result);
                if (eqi != null)
                {
                    return eqi.Category;
                }
            }
        }
        return EquipmentInventory.CATEGORIES.HELMET;
    }

    public int myDimension
    {
        get
        {
            return dimension;
        }
    }

    public InventoryItemRecipe getMyBase
    {
        get
        {
            return baseRecipe;
        }
    }

    /// <summary>
    /// Sort order: higher dimension first, because other is compared to this; the same base recipe
    /// counts as equal; then the larger MagicModifier plus HealthModifier comes first; then
    /// localized result names in ascending order. E.g. dimension 3 against 1 gives 1.CompareTo(3) =
    /// -1, so the dimension 3 recipe sorts first.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj is DimensionedRecipe)
        {
            DimensionedRecipe other = obj as DimensionedRecipe;
            if(isValid && other.isValid)
            {
                int ret = other.dimension.CompareTo(dimension);
                if (ret == 0)
                {
                    if(baseRecipe == other.baseRecipe)
                    {
                        return 0;
                    }

                    int sum = MagicModifier + HealthModifier;
                    ret = (other.MagicModifier + other.HealthModifier).CompareTo(sum);    
                    if(ret == 0)
                    {
                        ret = Language.Get(ResourcesManager.Instance.getEquipmentByName(baseRecipe.result).IngameName).CompareTo(Language.Get(ResourcesManager.Instance.getEquipmentByName(other.baseRecipe.result).IngameName));
                    }
                }              
                return ret;
            }
            // Valid recipes sort ahead of invalid ones, and two invalid ones compare equal; any
            // object that is not a DimensionedRecipe also gets -1.
            Debug.LogWarning("compare non valid recipe!!!");
            if (isValid) {
				return -1;
			} else if (other.isValid) {
				return 1;
			} else {
				return 0;
			}
        }
        else
        {
            return -1;
        }
    }

}
