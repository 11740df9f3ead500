/*
 * On pickup, turns on poison immunity for imunityDuration seconds, doubled when equipped items
 * grant doubledPoisonImunity, and records one poison_imunity session.
 */
using UnityEngine;

public class PoisonImunityItem : TakeableObject {


    public float imunityDuration = 15;

    public override void OnMinerCollision()
    {
        base.OnMinerCollision();
        float durationMultiplier = 1;
        if (EquipmentInventory.Instance.getCachedItemsEffects().doubledPoisonImunity) durationMultiplier = 2;
        EnergyManagerWithBatteries.Instance.turnOnPoisonImunity(imunityDuration * durationMultiplier);

        SpecialInvetory.Instance.AddSession("poison_imunity", 1);

    }
}
