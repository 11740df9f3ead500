/*
 * Lists dimension numbers from 1 up to the last unlocked dimension, one row each; a value below 1
 * yields an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DimensionSwitchContentHandler : GuiContentHandler {

	public override List<object> GetContentToBeDisplayed ()
	{
		List<object> ret = new List<object>();
		int lastDim = InGameSerializedSingleton<MineManager>.Instance.getLastUnlockedDimension;
		for(int i = 1; i <= lastDim; i++)
		{
			ret.Add(i);
		}
		return ret;
	}
}
