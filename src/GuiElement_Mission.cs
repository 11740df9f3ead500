/*
 * Shows one mission entry in a missions list. LoadFromContent fills the description, progress
 * fill, reward and giver head and helmet from a MissionManager.Mission, and stops any tween or
 * particles left over from earlier use. startRewardAnimation runs a chain of reward tweens that
 * ends by flying the reward sprite to a stored target and then calling a stored callback, while
 * coin or crystal sprites fly to their counters. Clicking ButtonCollider raises ItemClicked, which
 * opens a paid skip dialog. The element is pooled: InitialiseObject subscribes the click handler
 * and FreeResources clears it.
 */
using UnityEngine;
using System;

public class GuiElement_Mission : GuiElementWithContent
{
    public UILabel missionDescription;
    public MissionRewardLoader missionReward;
    public UISprite missionCompleteFiller;
    public UISprite missionGiver;
    public UISprite giverHelmet;

    public GameObject gicerObject;

    public GuiContainerMain_Missions missionGui;
    public int missionNum;

    public ParticleSystem collectParticles;

    public UIDragPanelContents dragContent;

    public AudioClip completedSound;

    /// <summary>
    /// The current reward scale tween; each step of the reward chain replaces it, and
    /// LoadFromContent disables it so a reused element stops animating.
    /// </summary>
    TweenScale ts;

    /// <summary>
    /// Set by startRewardAnimation and called by moveFinished as the last step of the reward chain.
    /// </summary>
    public Action cb;
    /// <summary>
    /// Destination stored by startRewardAnimation and read later by onFinishScaleLast for the final
    /// flying sprite.
    /// </summary>
    Vector3 tar;

    public Collider ButtonCollider;

    public static Color greenColor = new Color(100f/255f, 228f/255f, 19f/255f);
	
    public event Action<object> ItemClicked;

    public override void LoadFromContent(object loadContent)
    {
        base.LoadFromContent(loadContent);

        // `is` is false for null as well, so null content is rejected here after the base call has
        // already run.
        if (!(loadContent is MissionManager.Mission))
        {
            Debug.LogError("Try load null or wrong object to mission item!!!");
            return;
        }

        MissionManager.Mission mission = loadContent as MissionManager.Mission;

        missionReward.LoadFromContent(mission.reward);

        missionDescription.text = mission.desc;
        missionCompleteFiller.fillAmount = mission.lastCompletedFract;

        if (ts != null)
            ts.enabled = false;

        // Default helmet local position, corrected below for the head's offset and character type.
        Vector3 defHelm = new Vector3(4, 163, -1);

        int giverID = mission.missionGiverID;

        // Negative IDs are flipped to positive; 0 stays 0.
        if (giverID < 1)
            giverID = -giverID;

        // Only the low three bits pick the head index; e.g. giverID 10 gives 10&7=2, so index 1,
        // while 8 gives 0-1=-1, which is clamped to 0.
        int giverIdN = (giverID & 7)-1;

        if (giverIdN < 0)
            giverIdN = 0;

        // In game the head is looked up by missionNum, outside the game by giverIdN.
        string giverHead = FunSingleton<GameController>.Instance.isInGame ? DynamicTextuteMaker.missionHeadKey[missionNum] : MinerEquipmentSetter.headSprites[giverIdN];

        // The head offset is applied in both modes, even when the in-game head key is used.
        Vector3 moveHelmetBy = MinerEquipmentSetter.headMove[giverIdN];
        defHelm -= moveHelmetBy;

        // Only these types get a vertical correction; Alien moves down by the girl offset while
        // the others move up by their own.
        switch (giverIdN)
        {
            case (int)Settings.CharakterType.Girl:
                defHelm.y += MinerEquipmentSetter.girlHelmOffsetY;
                break;
            case (int)Settings.CharakterType.Alien:
                defHelm.y -= MinerEquipmentSetter.girlHelmOffsetY;
                break;
            case (int)Settings.CharakterType.Skeleton:
                defHelm.y += MinerEquipmentSetter.skeletonHelmOffsetY;
                break;
            case (int)Settings.CharakterType.Cat:
                defHelm.y += MinerEquipmentSetter.catHelmOffsetY;
                break;
            case (int)Settings.CharakterType.Snowman:
                defHelm.y += MinerEquipmentSetter.snowmanHelmOffsetY;
                break;
        }
           
        FunSingleton<NGUIManager>.Instance.LoadUISpriteProportionally(missionGiver, giverHead);

        if (giverHelmet != null)
        {
            if (FunSingleton<GameController>.Instance.isInGame)
                FunSingleton<NGUIManager>.Instance.LoadUISpriteProportionally(giverHelmet, DynamicTextuteMaker.missionHelmetKey[missionNum]);
            else
            {
                if (giverID >= 0)
                    FunSingleton<NGUIManager>.Instance.LoadUISpriteProportionally(giverHelmet, ResourcesManager.Instance.getHelmetSpriteForGiver(giverID));
                else
                    FunSingleton<NGUIManager>.Instance.LoadUISpriteProportionally(giverHelmet, ResourcesManager.Instance.getHelmetSpriteForGiver(0));
            }

            // The computed position is applied whichever helmet sprite was loaded.
            giverHelmet.transform.localPosition = defHelm;
        }

        if (collectParticles != null)
        {
            collectParticles.Stop();
            collectParticles.Clear();
        }

        if (dragContent != null)
            dragContent.changeDraggablePanel();
    }

    /// <summary>
    /// End of the reward chain; cb must already be set by startRewardAnimation.
    /// </summary>
    void moveFinished(UITweener p)
    {
        cb();
    }

    /// <summary>
    /// Third stage: flies a copy of the completed sprite from its world position to tar, keeping
    /// its green tint; if no mover or no TweenPositionGlobal exists, the callback runs at once so
    /// the chain still ends.
    /// </summary>
    void onFinishScaleLast(UITweener s)
    {
        GainedItemSpriteMover moveSpr = ScreenGuiContainer.Instance.setSpriteAndMove(missionReward.itemSprite.spriteName, tar, missionReward.itemSprite.transform.position, 1f, Color.white, false, 0.45f);

        if (moveSpr != null)
        {
            moveSpr.sprite.color = missionReward.itemSprite.color;

            TweenPositionGlobal tp = moveSpr.GetComponent<TweenPositionGlobal>();

            if (tp != null)
                tp.onFinished += moveFinished;
            else
                moveFinished(null);
        }
        else
            moveFinished(null);
    }

    /// <summary>
    /// Second stage: swaps to the completed icon in green. tarScale is the scale the shrink left,
    /// e.g. 0.01, so the sprite jumps to ten times that and eases back to it.
    /// </summary>
    void onFinishScaleDown(UITweener s)
    {
        FunSingleton<NGUIManager>.Instance.LoadUISpriteProportionally(missionReward.itemSprite, "menu-quests-completed");
        missionReward.itemSprite.color = greenColor;

        Vector3 tarScale = missionReward.itemSprite.transform.localScale;

        missionReward.itemSprite.transform.localScale = tarScale * 10;

        ts = TweenScale.Begin(missionReward.itemSprite.gameObject, 0.25f, tarScale);
        ts.method = UITweener.Method.EaseIn;
        ts.style = UITweener.Style.Once;
        ts.onFinished = onFinishScaleLast;

        collectParticles.Play();
    }

    /// <summary>
    /// First stage: hides the x2 marker and shrinks the sprite to 0.01 of unit scale.
    /// </summary>
    void onFinishScaleUp(UITweener s)
    {
        missionReward.x2.SetActive(false);

        ts = TweenScale.Begin(missionReward.itemSprite.gameObject, 0.25f, Vector3.one*0.01f);
        ts.method = UITweener.Method.EaseIn;
        ts.style = UITweener.Style.Once;
        ts.onFinished = onFinishScaleDown;
    }

    /// <summary>
    /// Returns the tween so the caller can attach its own finish handler.
    /// </summary>
    public TweenPosition startGiverAnim()
    {
        return TweenPosition.Begin(gicerObject, 0.35f, new Vector3(-520, -60, 0));
    }

    /// <summary>
    /// The scale chain starts at once, so it and the callback run for every reward type; only coin
    /// and crystal rewards also spawn flyers, other types return before the loop.
    /// </summary>
    public void startRewardAnimation(Action callBack, Vector3 target)
    {
        ParticlesPlayer.particlePlayer.playSound(completedSound);

        // Scales up to 1.5 times the current size over 0.15 seconds.
        ts = TweenScale.Begin(missionReward.itemSprite.gameObject, 0.15f, missionReward.itemSprite.transform.localScale * 1.5f);
        ts.method = UITweener.Method.EaseIn;
        ts.style = UITweener.Style.Once;
        ts.onFinished = onFinishScaleUp;

        tar = target;
        cb = callBack;

        float movStartOffset = 0f;

        int repTimes = 1;
        float repShift = 0.05f;

        ScreenGuiContainer.MoverSpriteTarget moverTarget = ScreenGuiContainer.MoverSpriteTarget.Coin;

        // Relies on LoadFromContent having set a Mission as content.
        MissionManager.Mission mission = ElementContent as MissionManager.Mission;

        if (mission.reward.rewardType == SpinnerItem.SpinnerItemData.RewardType.coin)
        {
            int coins = mission.reward.count;

            // Coin flyers grow with the amount, e.g. 500 coins: 5 + 200/60=3 + 500/300=1 gives 9
            // flyers spaced 0.03; the caps limit it to 16 at 50000 coins or more.
            repTimes = 5;

            if (coins > 50)
            {
                repTimes += Mathf.Min(coins, 200) / 60;
                repShift = 0.04f;
            }

            if (coins > 200)
            {
                repTimes += Mathf.Min(coins, 1000) / 300;
                repShift = 0.03f;
            }

            if (coins > 1000)
            {
                repTimes += Mathf.Min(coins, 10000) / 3000;
                repShift = 0.02f;
            }

            if (coins > 10000)
            {
                repTimes += Mathf.Min(coins, 50000) / 25000;
                repShift = 0.01f;
            }
        }
        else if (mission.reward.rewardType == SpinnerItem.SpinnerItemData.RewardType.crystal)
        {
            // One flyer per crystal, spaced 0.05, with no cap.
            repTimes = mission.reward.count;
            moverTarget = ScreenGuiContainer.MoverSpriteTarget.Crystals;
        }
        else
            return;


        // Each flyer starts repShift later than the previous one, staggering them.
        for (int i = 0; i < repTimes; i++)
        {
            ScreenGuiContainer.Instance.setSpriteAndMove(mission.reward.SpriteName, moverTarget, missionReward.itemSprite.transform.position, mission.reward.getScale(), Color.white, true, 0.3f, movStartOffset);
            movStartOffset += repShift;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Hooked once per object life; the pooled handler chain is managed through ItemClicked
        // instead.
        if (ButtonCollider != null)
            UIEventListener.Get(ButtonCollider.gameObject).onClick += InternalClickHandle;
    }

    public override void InitialiseObject()
    {
        base.InitialiseObject();
        // FreeResources sets the event to null, so repeated pooling cycles do not stack handlers.
        ItemClicked += OnItemClicked;
    }

    public override void FreeResources()
    {
        base.FreeResources();
        ItemClicked = null;
        // Restores the background that showInGame hides.
        UISpriteBackground.enabled = true;
        // Stop all animations and make moment reset for next initialization
        TweenPosition tw = GetComponent<TweenPosition>();
        if (tw != null)
            tw.enabled = false;
    }

    private void InternalClickHandle(GameObject go)
    {
        // Between FreeResources and the next InitialiseObject the event is null and clicks do
        // nothing.
        if (ItemClicked != null)
            ItemClicked(this);
    }

    protected void OnItemClicked(object go)
    {
        // Confirming with "Skip" calls skipAllowed; the price comes from MissionManager for this
        // missionNum and is paid with the diamond item.
        DialogGui.Instance.showWithTitleAndCost(Language.Get("SKIP_MISSION_TITLE"), Language.Get("SKIP_MISSION"), Language.Get("NO_THANKS"), Language.Get("Skip"), null, null, skipAllowed, null, MissionManager.Instance.getSkipCost(missionNum), SpecialInvetory.Instance.DiamondItem);

    }

    void skipAllowed(object o)
    {
        // Only a successful skip updates the missions list and hides the skip button.
        if (MissionManager.Instance.skipMission(missionNum, ItemClicked))
        {
            missionGui.skip(missionNum);
            setCanSkip(false);
        }
    }

    public void setCanSkip(bool can)
    {
        // Toggles the whole collider object, so the button is both hidden and unclickable.
        ButtonCollider.gameObject.SetActive(can);
    }

    /// <summary>
    /// In game the fill is recomputed by the per-mission progress function on formaterData instead
    /// of using the stored lastCompletedFract.
    /// </summary>
    public void showInGame()
    {
        setCanSkip(false);

        UISpriteBackground.enabled = false;

        MissionManager.Mission mission = ElementContent as MissionManager.Mission;
        missionCompleteFiller.fillAmount = MissionProgresClass.getMissionCompleteFractInGame[mission.missionID](mission.formaterData);
    }
}
