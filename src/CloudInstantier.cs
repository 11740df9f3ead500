/*
 * Measures each cloud item by loading it into the contentToShow template, and pools new instances
 * from that same template.
 */
using UnityEngine;
public class CloudInstantier : GuiInstantier {
	public CloudLoader contentToShow;

	public override Vector2 getDimsForItem (object item)
	{
		contentToShow.LoadFromContent(item);
		return contentToShow.getMySize();
	}

	public Vector3 bigOffset = new Vector3(70, 0, 0);

	protected override IGuiContainable CreateContainableInstance ()
	{
		return contentToShow.PoolInstantiate() as IGuiContainable;
	}

	public override Vector3 getOffset (object item)
	{
		if(item is string)
		{
			string content = item as string;
			// Sprite names shorter than 15 characters are shifted by bigOffset; any other item
			// uses the base offset.
			if(content.Length < 15){
				return bigOffset;
			}
		}
		return base.getOffset (item);
	}
}
