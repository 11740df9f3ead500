/*
 * Builds a list of clouds sprite names once, alternating spriteNameA and spriteNameB; later calls
 * return that cached list and ignore any change to clouds.
 */
using UnityEngine;
using System.Collections.Generic;
public class CloudContenthandler : GuiContentHandler {

	private List<object> cachedNames;

	public string spriteNameA;
	public string spriteNameB;

	public int clouds = 10;

	public override List<object> GetContentToBeDisplayed ()
	{
		if(cachedNames == null)
		{
			cachedNames = new List<object>(clouds);
			for(int i =0; i < clouds; i++)
			{
				cachedNames.Add(i%2==0?spriteNameA:spriteNameB );
			}
		}
		return cachedNames;
	}

}
