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
	DimensionedRecipe recipe;

	public override void LoadParameters(params object[] Parameters)
	{
		base.LoadParameters(Parameters);
		recipe = DimensionedRecipe.getTmpForName((string)Parameters[0]);
		slot = (int)Parameters[1];
		bool crafting = Parameters.Length > 2 && Parameters[2] != null;
		nameLabel.text = crafting ? recipe.resultIngameName : Language.Get("experimenting");
		resultSprite.spriteName = crafting ? recipe.resultSpritename : unknownSpriteName;
		Update();
	}

	// Opening an ended slot, or its end while open, finishes it and shows the result.
	void Update()
	{
		ExperimentProgressManager manager = InGameSerializedSingleton<ExperimentProgressManager>.Instance;
		ExperimentProgressManager.ExperimentData exData = manager.getExperimentData(slot);
		if (exData != null && exData.endTime <= DateTime.Now)
		{
			manager.finish(slot);
			exData = null;
			nameLabel.text = recipe.resultIngameName;
			resultSprite.spriteName = recipe.resultSpritename;
		}
		timeLabel.text = exData == null ? Language.Get("experiment_done") : UILabelTime.getFormatedTimeString(exData.endTime - DateTime.Now, false);
	}
}
