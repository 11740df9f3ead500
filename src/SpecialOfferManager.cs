using System;
using System.Collections.Generic;
using UnityEngine;

// The event offer: the dimension its event mines belong to, and which mines were already played.
public class SpecialOfferManager : InGameSerializedSingleton<SpecialOfferManager>
{
	[Serializable]
	public class OfferData
	{
		public int activeDimension = 1;
		public List<int> playedMines = new List<int>();
	}

	OfferData data;

	public override Type SerializeType
	{
		get { return typeof(OfferData); }
	}

	public override object SerializedObject
	{
		get { return data; }
		set { data = value == null ? (OfferData)EmptySerializedObject : (OfferData)value; }
	}

	public override object EmptySerializedObject
	{
		get { return new OfferData(); }
	}

	public int activeDimension
	{
		get { return data.activeDimension; }
	}

	// Particles draw the eye to a mine not played yet.
	public bool canParticled(int mineIndex)
	{
		return !data.playedMines.Contains(mineIndex);
	}

	public void minePlayed(int mineIndex)
	{
		if (!data.playedMines.Contains(mineIndex))
		{
			data.playedMines.Add(mineIndex);
			Save();
		}
	}
}
