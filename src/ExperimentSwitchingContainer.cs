/*
 * Switches the crafting screen between its general, recipe list and experiment detail views, and
 * keeps a shared instance. After every switch, the bottom panel is shown only for the recipe list
 * and the bottom table only for the other views. Crafting slots are reselected with -1 unless the
 * experiment detail is shown.
 */
using UnityEngine;
/// <summary>
/// ExperimentSwitchingContainer - switch between Generalscreen of recipes and experimentresult and handles bottom area
/// </summary>
public class ExperimentSwitchingContainer : SwitchingGuiContainer
{
    static ExperimentSwitchingContainer _instance;
    public GuiScreenExperimentResult ExperimentDetail;
    public Gui GeneralScreen;
    public GuiContainerCraftingRecipesExp Recipes;
    public CraftingSlots slots;
    public DownPannel BottomAnchorGui;
    public GameObject BottomTable;
    public TabContainer tabs;
    /// <summary>
    /// Resolved lazily, first through the main screen's crafting subscreen, then by a scene search;
    /// OnDestroy clears the cache so a destroyed instance is looked up again.
    /// </summary>
    public static ExperimentSwitchingContainer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = ScreenGuiContainer.Instance.MainScreenInstance.MainScreenSwitchableContainer.GuiSubscreen_Crafting.SwitchingContainer;
            }

            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ExperimentSwitchingContainer)) as ExperimentSwitchingContainer;
            }

            return _instance;
        }
    }
    void OnDestroy()
    {
        _instance = null;
    }
    #region Gui Handling
    public override void SwitchToGui(Gui InstanceToBeShowedUp, params object[] Parameters)
    {
        base.SwitchToGui(InstanceToBeShowedUp, Parameters);
        if (InstanceToBeShowedUp == Recipes)
        {
            BottomAnchorGui.Show();
            BottomAnchorGui.setButtonShowed();
        }
        else {
            BottomAnchorGui.Hide();
            BottomAnchorGui.setButtonNearHiden();
        }
        BottomTable.SetActive(InstanceToBeShowedUp != Recipes);
        if (InstanceToBeShowedUp != ExperimentDetail)
        {
            slots.reselect(-1);
        }
    }
    
    #endregion
}
