/*
 * On pickup, records a protective_shield session and sets a shield of 5 before the base pickup
 * handling runs; meanwhile the glow sprite pulses.
 */
using UnityEngine;

public class ProtectiveShield : TakeableObject {

    public DynamicSpriteWithScale glow;

    const float duration = 0.8f;
    float animTime;

    public override void OnMinerCollision()
    {

        SpecialInvetory.Instance.AddSession("protective_shield", 1);

        EnergyManagerWithBatteries.Instance.setProtectiveShield(5);
        base.OnMinerCollision();
    }

    public System.Collections.Generic.List<DynamicTextuteMaker.SpriteWithMovePreset> mySprites;
    public override System.Collections.Generic.List<DynamicTextuteMaker.SpriteWithMovePreset> otherSprites(bool start)
    {
        return mySprites;
    }

    void Update()
    {
        animTime += Time.deltaTime;
        // This is a 0.8 s sawtooth in which alpha falls from 0.5 to 0 while scale grows from 1 to
        // 2; e.g. animTime 0.4 gives alpha 0.25 and scale 1.5.
        if (animTime > duration)
            animTime -= duration;

        float val = animTime / duration;
        if (val < 0) val = 0;
        Color clr = glow.color;
        clr.a = (1 - val) * 0.5f;
        glow.color = clr;
        float size = 1 + val;
        glow.setScale(new Vector2(size, size));
    }

}
