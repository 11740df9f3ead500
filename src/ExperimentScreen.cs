/*
 * Runs the crafting screen, where two inventory items are combined. Picking an item on the
 * experiment tables flies its sprite into the first free ingredient slot. Once both fly-in tweens
 * finish, SetButton sets up the try button from the recipe the two items form. The try button
 * either starts an experiment in a free progress slot for a recipe not yet owned, or crafts an
 * owned recipe, then switches the tabbed container to that slot's detail. _selectedInventoryItems,
 * itemsInPosition and tmpRecipe are the state shared by selection, cancellation and button setup.
 * Parameters given before showing pick the opening tab, and the tables page with spring snapping
 * after button clicks or drags.
 */
using System;
using UnityEngine;

public class ExperimentScreen : GuiRoot {

    /// <summary>
    /// Its enabled state is the flag for whether the try button is usable, and resetButton reads it
    /// to decide where to park the button.
    /// </summary>
    public Collider TryItButtonCollider;
    public UISprite ButtonBG;
    public UILabel TryItLabel;
    public GameObject TryItButtonBG;
    public TweenPosition tryItButtonTween;
    /// <summary>
    /// Pulsing background of the try button, created only during the crafting tutorial; other paths
    /// only stop or reset it, so it stays null until the first pulse.
    /// </summary>
    TweenAlpha tryItBGTween;
    /// <summary>
    /// ingredient1 maps to index 0 and ingredient2 to index 1 in _selectedInventoryItems; result
    /// only displays the recipe outcome.
    /// </summary>
    public ExperimentIngredientItem ingredient1, ingredient2, result;

    public GuiContainerExperiment_Tables GuiContainer_ExperimentTablesInstance;

    /// <summary>
    /// Local positions of the try button, off screen and in view; every slide tween and resetButton
    /// moves it between these two.
    /// </summary>
    private Vector3 tryItButtonOffPos = new Vector3(0, -160, 0);
    private Vector3 tryItButtonInPos = new Vector3(0, 129, 0);
    
    /// <summary>
    /// Local target of every fly-in tween, shared by both ingredient slots.
    /// </summary>
    public static Vector3 targetItemPos = new Vector3(0, 0, -1);
    
    public UIDraggablePanel DraggablePanel;
    public UISprite Table;
    public CraftingSlots CraftingSlotsGui;
    public GameObject LeftButton, RightButton;
    public Color DisabledCraftingColor, EnabledCraftingcColor;

    public ExperimentSwitchingContainer SwitchingContainer;
    
    Vector3 _tableOriginalPosition;
    /// <summary>
    /// Inventory buttons whose items occupy the slots, null while a slot is empty; the array is
    /// created as ExperimentInvetoryItem[], so only that type can be stored in it.
    /// </summary>
    GuiElementItemWithButton[] _selectedInventoryItems;

    /// <summary>
    /// An int parameter opens the recipe view on that recipe index, or the general view when it is
    /// negative. A notification type opens the matching progress slot when its offset lies in 0 to
    /// 2 and the slot can be clicked. parameterLoaded is set only when one of these applied,
    /// telling ShowStarted to keep the chosen view.
    /// </summary>
    public override void LoadParameters(params object[] Parameters)
    {
        
        base.LoadParameters(Parameters);
        // Reset on every call, so only the parameters given now decide whether ShowStarted keeps
        // its default choice.
        parameterLoaded = false;
        if (Parameters.Length > 0)
        {
            int index = -1;
            if (Parameters[0] is int)//dle indexu se připraví recept a zobrazí se rovnou ten experiment
            {
                index = (int)Parameters[0];
                if (index < 0)
                {
                    parameterLoaded = true;
                    SwitchingContainer.switchDefaultGui(0);
                    
                    SwitchingContainer.tabs.switchDefaultTab(0);
                    return;
                }
                
                
                parameterLoaded = true;
                SwitchingContainer.Recipes.LoadParameters(index);
                SwitchingContainer.switchDefaultGui(1);
                SwitchingContainer.tabs.switchDefaultTab(1);
                
                

            }
            else if (Parameters[0] is EndScreen.NotificationType)//dle sloty se vybére první nebo druhý/třetí
            {
                // experimentInSlotEnded0 itself gives 0 and a value two above it gives 2; slot
                // index i uses tab i + 2, since tabs 0 and 1 are the general and recipe views.
                index =(int) (EndScreen.NotificationType)Parameters[0]-(int)EndScreen.NotificationType.experimentInSlotEnded0;
                if (index < 3)
                {
                    if (index >= 0)
                    {
                        if (CraftingSlotsGui.Slots[index].canClick) {
                            parameterLoaded = true;
                            SwitchingContainer.DefaultGui = null;
                            SwitchingContainer.tabs.switchDefaultTab(index + 2);
                            CraftingSlotsGui.Slots[index].clicked(null);
                        }
                    }
                }
            }
            
        }
    }

    public override void ShowFinished()
    {
        
        base.ShowFinished();
        FunSingleton<ExplanantionMarks>.Instance.craftingExplementionMark = false;
    }


    /// <summary>
    /// Unless LoadParameters already picked a view, opens the general view when the crafting
    /// badge's second value is positive and the recipe list otherwise; the flag is then cleared so
    /// the next showing chooses again.
    /// </summary>
    public override void ShowStarted()
    {
        if (!parameterLoaded)
        {

            var craftingBadge = FunSingleton<ExplanantionMarks>.Instance.craftingBadgeNum;
            if (craftingBadge.Value2 > 0)
            {
                SwitchingContainer.DefaultGui = SwitchingContainer.GeneralScreen;
                SwitchingContainer.tabs.switchDefaultTab(0);
            }
            else
            {
                SwitchingContainer.DefaultGui = SwitchingContainer.Recipes;
                SwitchingContainer.tabs.switchDefaultTab(1);
            }
        }
        parameterLoaded = false;
        base.ShowStarted();
        
        AttributeManager.Instance.setMinerAttributesForStartGame();
        CraftingSlotsGui.startShow();
    }
    /// <summary>
    /// Places an inventory item in slot 0 or 1, starting its flight from that slot's own sprite
    /// position; any other index is ignored.
    /// </summary>
    public void itemFounded(ExperimentInvetoryItem item, int index) {
        ExperimentIngredientItem sel=null;
        if (index == 0) {
            sel = ingredient1;
        }
        else if (index ==1){
            sel = ingredient2;
        }
        if (sel == null) {
            return;
        }
        inventoryItemSelectedInSlot(item, item.TypedContent, sel, sel.UIItemSprite.cachedTransform.position);
    }

    public override void InitialiseObject()
    {
        base.InitialiseObject();
        _selectedInventoryItems = new ExperimentInvetoryItem[2];
        // Does nothing unless both slots hold items that form a valid recipe. If the recipe is not
        // owned, it starts an experiment in a free progress slot; if it is owned, it is crafted
        // when the ingredients suffice. When a progress slot is used, tab id + 2 and its detail
        // view are shown; with no free slot or too few ingredients a dialog is shown instead.
        UIEventListener.Get(TryItButtonCollider.gameObject).onClick += delegate (GameObject o) {
            if (AreaAtLeast2SlotsLoaded()) {
                if (tmpRecipe == null) {
                    tmpRecipe = new DimensionedRecipe();
                }

                tmpRecipe.loadFromIngredients(ingredient1.TypedContent,ingredient2.TypedContent);
                
                if (!tmpRecipe.isValid) {
                    return;
                }
                // Fewer than one owned copy means the recipe is still unknown, so it is
                // experimented on rather than crafted.
                if (InventoryOfRecipes.Instance.GetAmount(tmpRecipe.inventoryName) < 1) {//probably new
                    int id = InGameSerializedSingleton<ExperimentProgressManager>.Instance.getFreeSlot();
                    if (id >= 0) {
                        if (InGameSerializedSingleton<ExperimentProgressManager>.Instance.startExperiment(tmpRecipe, id)) {
                            SwitchingContainer.tabs.switchToNum(id + 2);
                            SwitchingContainer.SwitchToGui(SwitchingContainer.ExperimentDetail, tmpRecipe.inventoryName, id);
                            CraftingSlotsGui.reselect(id);
                            EmptySlots();
                            FunSingleton<ExplanantionMarks>.Instance.craftingExplementionMark = false;
                        }
                    }
                    else {

                        // The first argument is true on this experiment path and false on the
                        // craft path below.
                        DialogGui.Instance.showNoSlotsAwailable(true, tmpRecipe, InGameSerializedSingleton<ExperimentProgressManager>.Instance.getFirstId());
                    }
                }
                else {
                    if (tmpRecipe.CanBeCrafted()) {
                        int id = InGameSerializedSingleton<ExperimentProgressManager>.Instance.getFreeSlot();
                        if (id >= 0) {
                            // The result sprite flies from the result slot to progress slot id;
                            // the target value is offset by id from ExperimentSlot0.
                            ScreenGuiContainer.Instance.setSpriteAndMove(tmpRecipe.resultSpritename, ScreenGuiContainer.MoverSpriteTarget.ExperimentSlot0+id, result.UIItemSprite.cachedTransform.position);
                            EmptySlots();
                            tmpRecipe.Craft();
                            ExperimentProgressManager.ExperimentData exData=InGameSerializedSingleton<ExperimentProgressManager>.Instance.getExperimentData(id);
                            // The detail view opens only when the progress slot holds data and is
                            // in use after crafting.
                            if(exData!=null && InGameSerializedSingleton<ExperimentProgressManager>.Instance.inUse(id))
                            {
                                SwitchingContainer.tabs.switchToNum(id + 2);
                                SwitchingContainer.SwitchToGui(SwitchingContainer.ExperimentDetail, exData.recipeName, id,exData.equipmentResult);
                                CraftingSlotsGui.reselect(id);
                            }
                            FunSingleton<ExplanantionMarks>.Instance.craftingExplementionMark = false;
                        }
                        else {
                            DialogGui.Instance.showNoSlotsAwailable(false, tmpRecipe, InGameSerializedSingleton<ExperimentProgressManager>.Instance.getFirstId());
                        }
                    }
                    else {
                        DialogGui.Instance.showMissingIngredients(tmpRecipe);
                    }
                }
            }
        };
        // All three slots start empty with amount counters hidden; counters appear only for an
        // owned recipe in SetButton.
        ingredient1.LoadEmptyItem();
        ingredient2.LoadEmptyItem();
        result.LoadEmptyItem();
        ingredient1.UILabelCounter.enabled = false;
        ingredient1.canShowCount = false;
        ingredient2.UILabelCounter.enabled = false;
        ingredient2.canShowCount = false;
        // Slot cancel events and slot-to-slot moves feed the handlers below, which keep
        // _selectedInventoryItems in step with the slots.
        ingredient1.OnCancelSelectedItem += OnItemSelectedCancel;
        ingredient2.OnCancelSelectedItem += OnItemSelectedCancel;
        ingredient1.OnItemPosChanged += OnItemSelectedChange;
        ingredient2.OnItemPosChanged += OnItemSelectedChange;

        GuiContainer_ExperimentTablesInstance.OnItemSelected += OnInventoryItemSelected;

        // The paging buttons clamp the table index to the list bounds, then always respring the
        // panel, so a click at either end just snaps it back to the current table.
        UIEventListener.Get(RightButton).onClick += delegate(GameObject go) {
            if (GuiContainer_ExperimentTablesInstance.CurrentTableIndex < GuiContainer_ExperimentTablesInstance.Tables.Count -1) {
                GuiContainer_ExperimentTablesInstance.CurrentTableIndex++;
            }
            MoveDragPanel();
        };
        UIEventListener.Get(LeftButton).onClick += delegate(GameObject go) {
            if (GuiContainer_ExperimentTablesInstance.CurrentTableIndex > 0) {
                GuiContainer_ExperimentTablesInstance.CurrentTableIndex--;
            }
            MoveDragPanel();
        };

        CraftingSlotsGui.InitialiseObject();
    }
    /// <summary>
    /// Moves the item in one ingredient slot into the other. The target index comes from from
    /// alone: ingredient1 sends to index 1, anything else to index 0. If the target already holds
    /// an item, nothing happens.
    /// </summary>
    private void OnItemSelectedChange(ExperimentIngredientItem from, ExperimentIngredientItem to) {
        int toIndex = 0;
        int fromIndex = 1;
        if (from == ingredient1) {
            toIndex = 1;
            fromIndex = 0;
        }
        if (_selectedInventoryItems[toIndex] != null) {
            return;
        }
        ExperimentInvetoryItem movedItem = _selectedInventoryItems[fromIndex] as ExperimentInvetoryItem;

        // Captured before CancelSelection so the new flight starts where the sprite is currently
        // shown.
        Vector3 lastGlobalPos = from.UIItemSprite.cachedTransform.position;
        from.CancelSelection();

        inventoryItemSelectedInSlot(movedItem,movedItem.TypedContent, to,lastGlobalPos);
        
    }

    /// <summary>
    /// True only when both slots have content, which the try button requires.
    /// </summary>
    public bool AreaAtLeast2SlotsLoaded()
    {
        return ingredient1.TypedContent != null && ingredient2.TypedContent != null;
    }
    /// <summary>
    /// Cancels both selections, then refreshes the tables' ingredient display after the slot state
    /// has changed.
    /// </summary>
    public void EmptySlots() 
    {

        ingredient1.CancelSelection();
        ingredient2.CancelSelection();
        GuiContainer_ExperimentTablesInstance.updateSelectedIngredients();
    }

    /// <summary>
    /// arrived tells whether the item had finished its tween and was counted in itemsInPosition, so
    /// the counter is lowered only then.
    /// </summary>
    public void OnItemSelectedCancel(ExperimentIngredientItem guiExperimentSlot, bool arrived)
    {
        // Returns the cancelled slot's inventory button to normal; the slot maps to index 0 for
        // ingredient1 and 1 otherwise, and that entry is expected to hold an item.
        int index = 1;
        if (guiExperimentSlot == ingredient1)
        {
            index = 0; 
        }

        ExperimentInvetoryItem backItem = _selectedInventoryItems[index] as ExperimentInvetoryItem;
        _selectedInventoryItems[index] = null;

        backItem.UIItemSprite.gameObject.SetActive(true);
        // The button's sprite is snapped back onto its own button before the button becomes
        // clickable again.
        backItem.UIItemSprite.transform.position = backItem.transform.position;
        backItem.ButtonCollider.enabled = true;
        backItem.ButtonScale.enabled = true;
        
        // With a slot empty no recipe is formed, so the result, the counters and the try button
        // are reset, and the button slides off over 0.2 seconds.
        result.LoadEmptyItem();
        ingredient1.UILabelCounter.enabled = false;
        ingredient1.canShowCount = false;
        ingredient2.UILabelCounter.enabled = false;
        ingredient2.canShowCount = false;
        
        TryItButtonCollider.enabled = false;
        tryItButtonTween = TweenPosition.Begin(TryItButtonCollider.gameObject, 0.2f, tryItButtonOffPos);
        if (tryItBGTween != null)
        {
            tryItBGTween.canContinue = false;
        }
        if(arrived)
            itemsInPosition--;
    }

    public bool IsAnyExperimentSlotFree
    {
        get { return _selectedInventoryItems[0] == null ||_selectedInventoryItems[1] == null; }
    }

    /// <summary>
    /// Prefers ingredient1 and throws when both slots are filled, so callers test
    /// IsAnyExperimentSlotFree first, as OnInventoryItemSelected does.
    /// </summary>
    public ExperimentIngredientItem GetFirstFree()
    {
        if (_selectedInventoryItems[0] == null)
        {
            return ingredient1;
        }
        else if (_selectedInventoryItems[1] == null)
        {
            return ingredient2;
        }
        else
        {
            throw new Exception("There is no free slot but you are asking for one. Always check with method IsAnyExperimentSlotFree() first. Thank you very much, biatch");
        }
    }


    /// <summary>
    /// A table click fills the first free slot, starting the flight at the clicked button's sprite;
    /// with both slots full the click is ignored.
    /// </summary>
    void OnInventoryItemSelected(GuiElementItemWithButton selectedElement,DimensionedInventoryItem selectedItem)
    {
        ExperimentInvetoryItem selectedButtonItem = selectedElement as ExperimentInvetoryItem;
        if (IsAnyExperimentSlotFree)
        {
            ExperimentIngredientItem freeSlot = GetFirstFree();
            
            
            inventoryItemSelectedInSlot(selectedButtonItem, selectedItem, freeSlot, selectedButtonItem.UIItemSprite.cachedTransform.position);
            
            

        }
    }

    /// <summary>
    /// Puts an inventory item into the given slot with a fly-in animation. The guard checks only
    /// that some slot is free, while the entry written is the one for freeSlot, so the caller must
    /// pass the empty slot.
    /// </summary>
    public void inventoryItemSelectedInSlot(ExperimentInvetoryItem element, DimensionedInventoryItem selectedItem, ExperimentIngredientItem freeSlot,Vector3 globalSpritePos)
    {
        if (IsAnyExperimentSlotFree)
        {
            // With its scale and collider disabled, the inventory button can't be clicked again
            // until OnItemSelectedCancel re-enables them.
            element.ButtonScale.enabled = false;
            element.ButtonCollider.enabled = false;



            freeSlot.LoadFromContent(selectedItem);


            
            // Near-instant times apply when the tables are not showing. Otherwise the move lasts
            // the planar distance divided by 3, ignoring z: a sprite 1.5 units away moves for 0.5
            // seconds, and the slot sprite grows to 1.4 times its scale over 0.3 seconds.
            float moveTime=0.01f, scaleTime=0.01f;
            if (GuiContainer_ExperimentTablesInstance.IsShowed) {
                //calculate time
                Vector3 dist = freeSlot.UIItemSprite.transform.position - globalSpritePos;
                dist.z = 0;
                moveTime = dist.magnitude / 3;
                scaleTime = 0.3f;
            }
                // The slot sprite starts at the source position and the source sprite is hidden,
                // so the item appears to travel into the slot.
                freeSlot.UIItemSprite.transform.position = globalSpritePos;
                element.UIItemSprite.gameObject.SetActive(false);
                freeSlot.posTween = TweenPosition.Begin(freeSlot.UIItemSprite.gameObject, moveTime, targetItemPos);
                freeSlot.scaleTween = TweenScale.Begin(freeSlot.UIItemSprite.gameObject, scaleTime, freeSlot.UIItemSprite.cachedTransform.localScale * 1.4f, moveTime-0.05f);
                // The scale tween's finish, not the move's, marks the item as arrived.
                freeSlot.scaleTween.onFinished += ItemInPosition;
                int index = 1;
                if (freeSlot == ingredient1)
                {
                    index = 0;
                }

                // Recording the button makes the slot count as filled for IsAnyExperimentSlotFree
                // and GetFirstFree.
                _selectedInventoryItems[index] = element;
                GuiContainer_ExperimentTablesInstance.updateSelectedIngredients(index);
        }
        else
        {
            Debug.Log("some error, no free slot");
        }

    }
    /// <summary>
    /// Number of slots whose fly-in finished and was not cancelled; the try button is set up only
    /// when it reaches 2 with both slots filled.
    /// </summary>
    public int itemsInPosition= 0;
    /// <summary>
    /// Runs when a slot's scale tween ends and shows that slot's remove button; any tween other
    /// than ingredient1's counts as ingredient2. Once both items have arrived, it sets up the try
    /// button.
    /// </summary>
    void ItemInPosition(UITweener tweener) {
        if (tweener == ingredient1.scaleTween) {
            ingredient1.xButton.SetActive(true);
        }
        else {
            ingredient2.xButton.SetActive(true);
        }
        itemsInPosition++;
        if (!IsAnyExperimentSlotFree && itemsInPosition==2) {

            SetButton();
        }
    }
    /// <summary>
    /// Re-evaluates the button when both items are in place, then stops any running slide and
    /// places the button at once: in view only when it is enabled and both items arrived, off
    /// screen otherwise.
    /// </summary>
    public void resetButton() {
        if (itemsInPosition == 2)
        {
            SetButton();
        }
        if (tryItButtonTween != null) {
        tryItButtonTween.enabled = false;
            }
            if (TryItButtonCollider.enabled && itemsInPosition == 2)
                TryItButtonCollider.transform.localPosition = tryItButtonInPos;
            else
                TryItButtonCollider.transform.localPosition = tryItButtonOffPos;
        
    }

    /// <summary>
    /// Builds tmpRecipe from the two slot contents and sets the result, counters and try button. An
    /// owned recipe shows its result with CRAFT and need counters. An unowned valid one shows an
    /// unknown result with TRY. An invalid one, or one already being experimented on, leaves the
    /// button disabled, and the latter gets a label saying so.
    /// </summary>
    private void SetButton() {
        bool enableButton=false;
        if (tmpRecipe == null) {
            tmpRecipe = new DimensionedRecipe();
        }
        tmpRecipe.loadFromIngredients(ingredient1.TypedContent, ingredient2.TypedContent);
        bool recipeValid = tmpRecipe.isValid;
        string recipeName = recipeValid ? tmpRecipe.inventoryName : string.Empty;
        bool experimenting = recipeValid && InGameSerializedSingleton<ExperimentProgressManager>.Instance.experimenting(recipeName);
        if (recipeValid && InventoryOfRecipes.Instance.GetAmount(recipeName) > 0) {
            result.LoadFromContent(tmpRecipe.result);
            
                TryItLabel.text = "CRAFT";
                enableButton = true;
                int ingredient1Needed = tmpRecipe.item1Count, ingredient2Needed = tmpRecipe.item2Count;
                // Need counts follow the slots, not the recipe order: if recipe item1 needs 3 and
                // item2 needs 1 but ingredient1 holds item2, ingredient1 shows 1 and ingredient2
                // shows 3.
                if (tmpRecipe.item1 != ingredient1.TypedContent) {
                    int temp = ingredient1Needed;
                    ingredient1Needed = ingredient2Needed;
                    ingredient2Needed = temp;
                }
                // For a need of 3 this yields the text 0 "/ 3", itself a numeric format whose
                // quoted part stays literal.
                ingredient1.formateString = ingredient1Needed.ToString("'0 \"/' 0'\"'");
                ingredient2.formateString = ingredient2Needed.ToString("'0 \"/' 0'\"'");
                ingredient1.UpdateAmountByInventory();
                ingredient2.UpdateAmountByInventory();
                // Counters turn red when the inventory holds fewer than needed.
                ingredient1.UILabelCounter.color = ingredient1.RepresentedItemAmount() >= ingredient1Needed ? Color.white : DialogGui.red;
                ingredient2.UILabelCounter.color = ingredient2.RepresentedItemAmount() >= ingredient2Needed ? Color.white : DialogGui.red;
                ingredient1.UILabelCounter.enabled = true;
                ingredient1.canShowCount = true;
                ingredient2.UILabelCounter.enabled = true;
                ingredient2.canShowCount = true;
                
            
        }
        else
        {

            ingredient1.UILabelCounter.enabled = false;
            ingredient1.canShowCount = false;
            ingredient2.UILabelCounter.enabled = false;
            ingredient2.canShowCount = false;


            if (experimenting)
            {
                result.LoadEmptyItem();
                result.DisplayUnknown(recipeValid);

                result.UILabelName.text =Language.Get("alredy_experimenting");

            }
            else
            {

                result.LoadEmptyItem();

                result.DisplayUnknown(recipeValid);

                TryItLabel.text = "TRY";
                enableButton = recipeValid;

            }

        }
        if (enableButton)
        {
            
            tryItButtonTween = TweenPosition.Begin(TryItButtonCollider.gameObject, 0.2f, tryItButtonInPos);
            // During the started crafting tutorial the button background pulses, its alpha
            // ping-ponging from 1 to 0 over 0.5 seconds; otherwise any earlier pulse is reset.
            if (InGameSerializedSingleton<TutorialProgressManager>.Instance.craftTutorialState == TutorialProgressManager.CraftingTutorialState.alreadyStarted)
            {
                tryItBGTween = TweenAlpha.Begin(TryItButtonBG, 0.5f, 0f);
                tryItBGTween.style = UITweener.Style.PingPong;
                tryItBGTween.from = 1f;
            }
            else if(tryItBGTween!=null)
            {                
                tryItBGTween.setBeforStartAndDisable();
            }

        }
        else {
            // A disabled button leaves almost at once and any pulse is told to stop.
            tryItButtonTween = TweenPosition.Begin(TryItButtonCollider.gameObject, 0.01f, tryItButtonOffPos);

            if (tryItBGTween != null)
            {
                tryItBGTween.canContinue = false;
            }
        }
        TryItButtonCollider.enabled = enableButton;

    }

    /// <summary>
    /// Remembers the table's start position, hooks drag snapping and hides the cheat content on
    /// start.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        _tableOriginalPosition = Table.transform.localPosition;
        DraggablePanel.onDragFinished += DragFinished;

        cheatContent.SetActive(false);
    }

    public GameObject cheatContent;
    public GameObject registerAllIngredients;
    public GameObject experimentAll;
    private DimensionedRecipe tmpRecipe;
    private bool parameterLoaded;
    

    /// <summary>
    /// Clamps CurrentTableIndex into 0 to Count - 1 and resprings the panel only when the index had
    /// to change; for example, index 5 with 3 tables becomes 2.
    /// </summary>
    public void experimentTableShowStart() {
        bool needmove = false;
        if (GuiContainer_ExperimentTablesInstance.CurrentTableIndex >= GuiContainer_ExperimentTablesInstance.Tables.Count) {
            GuiContainer_ExperimentTablesInstance.CurrentTableIndex = GuiContainer_ExperimentTablesInstance.Tables.Count - 1;
            needmove =true;
        }
        if (GuiContainer_ExperimentTablesInstance.CurrentTableIndex < 0) {
            GuiContainer_ExperimentTablesInstance.CurrentTableIndex = 0;
            needmove = true;
        }
        if (needmove) {
            MoveDragPanel();
        }
    }
    

    /// <summary>
    /// Ignored while the panel is disabled during an item drag. Moves one table forward when the
    /// panel has passed far enough left of the current table, or one back when it has moved far
    /// enough right, then springs to the chosen table. With tables at x 0 and 400: from table 0, a
    /// drop at -150 gives 50 &gt; 0 and -150 &lt; -100, so table 1; from table 1, a drop at -250
    /// gives 350 &lt; 400, so table 0.
    /// </summary>
    private void DragFinished() {
        if (!DraggablePanel.enabled) {
            return;
        }
        bool movedForward = false;
        if (GuiContainer_ExperimentTablesInstance.CurrentTableIndex < GuiContainer_ExperimentTablesInstance.Tables.Count - 1) {
            if (Mathf.Abs(DraggablePanel.transform.localPosition.x+100) > GuiContainer_ExperimentTablesInstance.Tables[GuiContainer_ExperimentTablesInstance.CurrentTableIndex].transform.localPosition.x) {
                if (DraggablePanel.transform.localPosition.x < -100) {
                    GuiContainer_ExperimentTablesInstance.CurrentTableIndex++;
                    movedForward = true;
                }
            }
        }
        if (!movedForward && GuiContainer_ExperimentTablesInstance.CurrentTableIndex > 0) {
            if (Mathf.Abs(DraggablePanel.transform.localPosition.x -100) < GuiContainer_ExperimentTablesInstance.Tables[GuiContainer_ExperimentTablesInstance.CurrentTableIndex].transform.localPosition.x) {
                GuiContainer_ExperimentTablesInstance.CurrentTableIndex--;
            }
        }
        MoveDragPanel();
    }

    /// <summary>
    /// Stops any running scroll, springs the panel to the negated x of the current table (keeping y
    /// and z), and syncs the pager; CurrentTableIndex must be a valid table index.
    /// </summary>
    void MoveDragPanel() {
        Vector3 panelTarget = new Vector3(-GuiContainer_ExperimentTablesInstance.Tables[GuiContainer_ExperimentTablesInstance.CurrentTableIndex].transform.localPosition.x, DraggablePanel.transform.localPosition.y, DraggablePanel.transform.localPosition.z);
        
        DraggablePanel.stopScroll();
        SpringPanel.Begin(DraggablePanel.panel.gameObject, panelTarget, 13f);
        GuiContainer_ExperimentTablesInstance.pager.selectPage(GuiContainer_ExperimentTablesInstance.CurrentTableIndex);
    }
    /// <summary>
    /// Snaps to the current table and disables the panel; while an item is dragged, DragFinished
    /// ignores drops until dragItemFinished re-enables the panel and snaps again.
    /// </summary>
    public void dragItemStarted() {
        MoveDragPanel();
        DraggablePanel.enabled = false;
    }
    public void dragItemFinished() {
        
        DraggablePanel.enabled = true;
        MoveDragPanel();
    }














}
