using UnityEngine;

public class PoisonImunityItem : TakeableObject {


    public float imunityDuration = 15;

    public override void OnMinerCollision()
    {
        base.OnMinerCollision();
        // Multiplier: 1 normally, 2 with the doubled poison immunity effect, so the default 15 s
        // becomes 30 s.
        float imunityTime = 1;
        if (EquipmentInventory.Instance.getCachedItemsEffects().doubledPoisonImunity) imunityTime = 2;
        EnergyManagerWithBatteries.Instance.turnOnPoisonImunity(imunityDuration * imunityTime);

        SpecialInvetory.Instance.AddSession("poison_imunity", 1);

    }
}
