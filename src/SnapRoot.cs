/*
 * Root enemy that can catch the miner. A collision or subcollider contact either falls back to
 * base enemy handling, plays a short reach-and-retract of the tentacle sprite, or catches; a catch
 * deals a hit (or spends a bomb shield) and asks the miner to be held. While the miner is held,
 * Update charges dps once per second and lets go when the miner drills for real or dies, or when
 * the enemy hides or is freed. LateUpdate redraws the tentacle from chapadloBasePos toward the
 * miner's snap point, or along the reach animation driven by two timestamps.
 */
using UnityEngine;

public class SnapRoot : Enemy {

    bool catched;
    public DynamicSpriteAdaptive chapadlo;
    public Transform snapCollider;
    public DynamicSpriteWithScale rootSprite;

    float dps;
    public float[] holdDamage;

    private Vector3 afterPos;

    Vector3 chapadloBasePos = new Vector3(0.47f, -0.25f, 1);

    float catchTime;

    /// <summary>
    /// These are animation start times, set 0.1 s ahead of Time.time so the first 0.1 s extends the
    /// tentacle; float.MinValue means idle, which the &gt; 0 checks rely on.
    /// </summary>
    float animatingBefore = float.MinValue;
    float animatingAfter = float.MinValue;

    public override void InitialiseObject()
    {
        base.InitialiseObject();
        catched = false;

        animatingBefore = float.MinValue;
        animatingAfter = float.MinValue;

        chapadlo.gameObject.SetActive(false);
        subcollider.gameObject.SetActive(true);
        // The damage row comes from the mine background type, floored at 0, plus 2 in heroic
        // mines, then clamped to the last entry.
        int holdDamageIndex = (int)InGameSerializedSingleton<MineManager>.Instance.selectedMineData.mineBGType;
        if (holdDamageIndex < 0) holdDamageIndex = 0;
        if (InGameSerializedSingleton<MineManager>.Instance.isHeroic) holdDamageIndex += 2;

        if (holdDamageIndex >= holdDamage.Length) holdDamageIndex = holdDamage.Length - 1;

        int dimensionsPastFirst = InGameSerializedSingleton<MineManager>.Instance.getActiveDimension - 1;
        // The last entry is added once per dimension past the first; e.g. with holdDamage
        // {2,3,4,5}, type 1 in a heroic mine gives index 3, and dimension 2 gives dps 5 + 5 = 10.
        dps = holdDamage[holdDamageIndex] + holdDamage[holdDamage.Length - 1] * dimensionsPastFirst;
    }

    public override void HideStarted()
    {
        base.HideStarted();
        if (catched)
        {
            chapadlo.gameObject.SetActive(false);
            subcollider.gameObject.SetActive(false);
            FunSingleton<Miner>.Instance.uncatchByRoot();
            catched = false;
            FunSingleton<Miner>.Instance.isPerfectDrill = false;
        }
        animatingBefore = float.MinValue;
        animatingAfter = float.MinValue;
    }

	public override void FreeResources()
	{
		base.FreeResources();
		// Unlike HideStarted, this hides the tentacle even when nothing was caught.
		if (catched) { 
			FunSingleton<Miner>.Instance.uncatchByRoot();
			catched = false;
			FunSingleton<Miner>.Instance.isPerfectDrill = false;
		}
		chapadlo.gameObject.SetActive(false);
		animatingBefore = float.MinValue;
		animatingAfter = float.MinValue;
	}

    public override void UpdatePosition(int col, int row)
    {
        base.UpdatePosition(col, row);
        Vector3 lp = snapCollider.localPosition;
        // Mirrors the collider and tentacle base toward the side the column sign points to, and
        // column 0 leaves them as they are; the sign checks make repeated calls on a reused object
        // harmless.
        if ((col > 0 && lp.x > 0) || (col < 0 && lp.x < 0))
        {
            lp.x = -lp.x;
        }
        snapCollider.localPosition = lp;

        Vector2 scale = Vector2.one;
        if (col < 0)
        {
            scale.x = -1;
        }
        rootSprite.setScale(scale);

        if ((col > 0 && chapadloBasePos.x < 0) || (col < 0 && chapadloBasePos.x > 0))
        {
            chapadloBasePos.x = -chapadloBasePos.x;
        }

    }

    public override void OnMinerCollision()
    {
        // Drilling through or noDieMagic skips the catch and uses the base enemy collision.
        if (FunSingleton<Miner>.Instance.realDrilling || FunSingleton<GemSetManager>.Instance.noDieMagic)
        {
            base.OnMinerCollision();
        }
        else
        {
            catchMiner();
        }
    }

    void catchMiner()
    {
        if (catched)
        {
            return;
        }
        // This braceless if governs the whole shield/damage branch, so an immunity only skips the
        // hit, and the catch below is still attempted.
        if (!isImuneThisDig[this.tag])
            if (useBombShield && EquipmentInventory.Instance.getCachedItemsEffects().bombShiels)
            {
                EquipmentInventory.Instance.removeBombShield();
            }
            else
            {
                int decrease = Mathf.RoundToInt(EnergyDecrease * EquipmentInventory.Instance.getDamageMult(useBombShield, tag));
                if (decrease > 0) {
                    FunSingleton<Miner>.Instance.onEnemyCollision(-decrease, labelOffset);
                }
                // Poison and fire are applied only when the energy decrease reports true.
                if (EnergyManagerWithBatteries.Instance.DecreaseGameEnergy(decrease, StatisticsName, canSound, true))
                {
                    if (poisonStreange > 0) EnergyManagerWithBatteries.Instance.setPoisoned(poisonTime, poisonStreange);
                    if (fireTime > 0) EnergyManagerWithBatteries.Instance.burn(fireTime, fireDemage);
                }
            }
        // If the miner refuses the catch, the tentacle only lashes and retracts.
        if (FunSingleton<Miner>.Instance.catchByRoot(mappedPositions[0].col))
        {
            catched = true;
            catchTime = 0;
            updateChapadlo();
            chapadlo.gameObject.SetActive(true);
        }
        else
        {
            animAfter();
        }
    }
    void animAfter()
    {
        // The target sits 0.5 beyond the miner's snap point on y, with the sign set by isUpUpUp.
        // Setting animatingAfter 0.1 s ahead makes the tentacle extend first and then retract.
        Vector3 pos = FunSingleton<Miner>.Instance.snapRoot.transform.position;
        Vector3 localPos = transform.InverseTransformPoint(pos);

        if (FunSingleton<Miner>.Instance.isUpUpUp)
        {
            localPos.y -= 0.5f;
        }
        else
        {
            localPos.y += 0.5f;
        }
        localPos.z += 0.1f;
        afterPos = localPos;

        animatingAfter = Time.time + 0.1f;
        updateChapadlo();
        chapadlo.gameObject.SetActive(true);
    }
    void animBefore()
    {
        // Ignored while an after-animation runs. The reach on y is max(1.5, 1 + 0.3 × speed),
        // opposite in sign to animAfter; e.g. speed 5 gives 2.5.
        if (animatingAfter < 0)
        {
            animatingBefore = Time.time + 0.1f;
            Vector3 pos = FunSingleton<Miner>.Instance.snapRoot.transform.position;
            Vector3 localPos = transform.InverseTransformPoint(pos);
            if (FunSingleton<Miner>.Instance.isUpUpUp)
            {
                localPos.y += Mathf.Max(1.5f, 1 + FunSingleton<Miner>.Instance.CurrentDestinationSpeed * 0.3f);
            }
            else
            {
                localPos.y -= Mathf.Max(1.5f, 1 + FunSingleton<Miner>.Instance.CurrentDestinationSpeed * 0.3f);
            }
            localPos.z += 0.1f;
            afterPos = localPos;
            updateChapadlo();
            chapadlo.gameObject.SetActive(true);
        }
    }

    public override void someSubcollide()
    {
        // The order decides the outcome: drilling, noDieMagic or speedup only lash, slowdown
        // lashes further ahead, and anything else catches.
        if (FunSingleton<Miner>.Instance.realDrilling || FunSingleton<GemSetManager>.Instance.noDieMagic || FunSingleton<Miner>.Instance.isSpeedup) animAfter();
        else if (FunSingleton<Miner>.Instance.isSlowdown) animBefore();
        else catchMiner();
    }

    private bool animateProgress(float time, Vector3 tp)
    {
        bool keepAnimation = true;
        if (time < 0)
        {
            // Here time runs from -0.1 to 0 during the reach, scaling the tip from 0 to 1; e.g.
            // -0.05 gives 0.5.
            float fraction = 1 - time / (-0.1f);
            if (fraction > 1) fraction = 1;
            if (fraction < 0) fraction = 0;
            chapadlo.setPoints(tp * fraction, chapadloBasePos);
        }
        else
        {
            // Retract goes from 1.1 at time 0 down to 0.1 at 0.5 s, after which returning false
            // ends the animation.
            float fraction = 1.1f - time / 0.5f;
            if (fraction < 0.1f)
            {
                keepAnimation = false;
                fraction = 0.1f;
            }

            chapadlo.setPoints(tp * fraction, chapadloBasePos);
        }
        return keepAnimation;

    }

    private void updateChapadlo()
    {
        if (catched)
        {
            Vector3 toTarget = FunSingleton<Miner>.Instance.snapRoot.transform.position;
            Vector3 tp = transform.InverseTransformPoint(toTarget);
            tp.z += 0.01f;
            chapadlo.setPoints(tp, chapadloBasePos);
        }
        else if (animatingAfter > 0)
        {
            bool keepAnimation = animateProgress(Time.time - animatingAfter, afterPos);

            if (!keepAnimation)
            {
                animatingAfter = float.MinValue;
                animatingBefore = float.MinValue;

                chapadlo.gameObject.SetActive(false);
            }
        }
        else if (animatingBefore > 0)
        {
            bool keepAnimation = animateProgress(Time.time - animatingBefore, afterPos);

            if (!keepAnimation)
            {
                animatingAfter = float.MinValue;
                animatingBefore = float.MinValue;

                chapadlo.gameObject.SetActive(false);
            }
        }
    }

    void LateUpdate()
    {
        // Running after the Update calls lets the tentacle track where the miner is this frame.
        updateChapadlo();
    }

    void Update()
    {

        if (catched)
        {
            // Real drilling or noDieMagic breaks the hold. If the miner has touched this enemy,
            // OnMinerCollision runs again and, with the same flags set, takes the base path.
            if (FunSingleton<Miner>.Instance.realDrilling || FunSingleton<GemSetManager>.Instance.noDieMagic)
            {
                ParticlesPlayer.particlePlayer.playParticle(ParticlesPlayer.ParticleType.snapRoot, FunSingleton<Miner>.Instance.snapRoot.transform);
                chapadlo.gameObject.SetActive(false);
                FunSingleton<Miner>.Instance.uncatchByRoot();
                catched = false;
                animatingBefore = float.MinValue;
                animatingAfter = float.MinValue;
                FunSingleton<Miner>.Instance.isPerfectDrill = false;
                if (HasCollidedSinceInstatiation)
                {
                    OnMinerCollision();
                }
            }
        }
        if (catched)
        {
            catchTime += Time.deltaTime;
            // One damage tick comes per full second held, with the excess kept. Since catchTime
            // restarts at 0 on each catch, the first tick comes after 1 s, and a zero tick still
            // goes to DecreaseGameEnergy.
            if (catchTime > 1)
            {
                catchTime -= 1;
                int damage = Mathf.RoundToInt(dps * EquipmentInventory.Instance.getDamageMult(useBombShield, tag));
                if (damage > 0)
                {
                    FunSingleton<Miner>.Instance.onEnemyCollision(-damage, labelOffset);
                }
                EnergyManagerWithBatteries.Instance.DecreaseGameEnergy(damage, StatisticsName, false, true);
            }
            if (!FunSingleton<Miner>.Instance.IsAlive)
            {
                catched = false;
                // On death the hold ends without uncatchByRoot, and the tentacle retracts from its
                // current tip; setting animatingAfter to Time.time skips the reach phase.
                animatingAfter = Time.time;
                afterPos = chapadlo.getFormPos;
            }
        }

    }
}
