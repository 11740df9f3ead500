using System;
using System.Collections.Generic;
using UnityEngine;

// Dimensions, unlocked mines, the time locks of the gold mines and the mine chosen for the run.
public class MineManager : InGameSerializedSingleton<MineManager>
{
	// A dimension's map holds 250 mines; its first 5 repeat the last 5 of the one before, so each
	// dimension adds 245 (DimensionSwitchButton's ranges).
	public const int MinesInDimension = 245;
	public static readonly TimeSpan GoldMineTimeLimit = TimeSpan.FromHours(4);

	[Serializable]
	public class MineData
	{
		public int activeDimension = 1;
		public int lastUnlockedDimension = 1;
		// Index of the last unlocked mine in the last unlocked dimension.
		public int lastUnlockedMine;
		public int showedDimensionDialog = 1;
		public int lastStartedMine;
		// When each time-limited mine ("dimension:index") was last started.
		public Dictionary<string, DateTime> lockStarts = new Dictionary<string, DateTime>();
	}

	MineData data;

	[HideInInspector]
	public DataForMine selectedMineData;
	[HideInInspector]
	public bool isHeroic;

	public override Type SerializeType
	{
		get { return typeof(MineData); }
	}

	public override object SerializedObject
	{
		get { return data; }
		set { data = value == null ? (MineData)EmptySerializedObject : (MineData)value; }
	}

	public override object EmptySerializedObject
	{
		get { return new MineData(); }
	}

	public int getActiveDimension
	{
		get { return data.activeDimension; }
	}

	public int getLastUnlockedDimension
	{
		get { return data.lastUnlockedDimension; }
	}

	public int showedDimensionDialog
	{
		get { return data.showedDimensionDialog; }
		set { data.showedDimensionDialog = value; Save(); }
	}

	public int lastStartedMine
	{
		get { return data.lastStartedMine; }
	}

	// Mines of all dimensions counted in one row.
	public int totalyLastUnlockedMine
	{
		get { return (data.lastUnlockedDimension - 1) * MinesInDimension + data.lastUnlockedMine; }
	}

	// The mine's number counted from its dimension's start.
	public int getBaseMineMultiplier(int totalMine)
	{
		return totalMine % MinesInDimension + 1;
	}

	public void setActiveDimension(int dimension)
	{
		data.activeDimension = dimension;
		Save();
	}

	// A dimension below 1 means the active one; event mines are open in every unlocked dimension.
	public bool isMineUnlocked(DataForMine mine, int dimension)
	{
		if (dimension < 1)
		{
			dimension = data.activeDimension;
		}
		if (mine.mineIndex < 0 || dimension < data.lastUnlockedDimension)
		{
			return dimension <= data.lastUnlockedDimension;
		}
		return dimension == data.lastUnlockedDimension && mine.mineIndex <= data.lastUnlockedMine;
	}

	// A time-limited mine stays locked for GoldMineTimeLimit after it was started; startLock starts that time now.
	public bool isNotTemporaryLocked(DataForMine mine, bool startLock, int dimension)
	{
		if (mine.mineLimitedType != DataForMine.MineLimitType.PerTime)
		{
			return true;
		}
		if (getLockTime(mine, dimension).TotalSeconds > 0)
		{
			return false;
		}
		if (startLock)
		{
			data.lockStarts[lockKey(mine, dimension)] = DateTime.Now;
			Save();
		}
		return true;
	}

	// Time left of the lock, negative once it is over.
	public TimeSpan getLockTime(DataForMine mine, int dimension)
	{
		DateTime start;
		if (!data.lockStarts.TryGetValue(lockKey(mine, dimension), out start))
		{
			return -GoldMineTimeLimit;
		}
		return start + GoldMineTimeLimit - DateTime.Now;
	}

	string lockKey(DataForMine mine, int dimension)
	{
		return (dimension < 1 ? data.activeDimension : dimension) + ":" + mine.mineIndex;
	}

	// Picks the mine for the run, or tells that it is locked.
	public bool tryPlayMine(DataForMine mine, bool heroic)
	{
		if (!isMineUnlocked(mine, -1) || !isNotTemporaryLocked(mine, true, -1))
		{
			DialogGui.Instance.showTextAndOneButtons(Language.Get("mine_locked"), false, Language.Get("mine_locked_content"), Language.Get("OK"), false, null, null);
			return false;
		}
		selectedMineData = mine;
		isHeroic = heroic;
		if (mine.mineIndex >= 0)
		{
			data.lastStartedMine = (data.activeDimension - 1) * MinesInDimension + mine.mineIndex;
		}
		InGameSerializedSingleton<SpecialOfferManager>.Instance.minePlayed(mine.mineIndex);
		Save();
		// Its lock and particles change.
		MinemapSetter.anyPotentialChange();
		return true;
	}
}
