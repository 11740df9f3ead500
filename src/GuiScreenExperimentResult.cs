using System;
using UnityEngine;

// The detail of an experiment slot: parameters recipe id, slot and, when crafting, the crafted item.
public class GuiScreenExperimentResult : Gui
{
	public UILabel nameLabel;
	public UILabel timeLabel;
	public UISprite resultSprite;
	public string unknownSpriteName = "unknown";
	int slot;

	public override void LoadParameters(params object[] Parameters)
	{
		base.LoadParameters(Parameters);
		DimensionedRecipe recipe = DimensionedRecipe.getTmpForName((string)Parameters[0]);
		slot = (int)Parameters[1];
		bool crafting = Parameters.Length > 2 && Parameters[2] != null;
		nameLabel.text = crafting ? recipe.resultIngameName : Language.Get("experimenting");
		resultSprite.spriteName = crafting ? recipe.resultSpritename : unknownSpriteName;
	}

	void Update()
	{
		ExperimentProgressManager.ExperimentData exData = InGameSerializedSingleton<ExperimentProgressManager>.Instance.getExperimentData(slot);
		timeLabel.text = exData == null ? Language.Get("experiment_done") : UILabelTime.getFormatedTimeString(exData.endTime - DateTime.Now, false);
	}
}
