using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using UnityEngine;

// The three current missions: what each asks, who gives it and its reward; skipping one for
// crystals replaces it with a new one.
public class MissionManager : InGameSerializedSingleton<MissionManager>
{
	public const int missionsCount = 3;

	private const int skipCost = 5;

	[Serializable]
	public class Mission
	{
		public int missionID;
		public int missionGiverID;
		public int[] formaterData;
		public float lastCompletedFract;
		public SpinnerItem.SpinnerItemData reward;

		[JsonIgnore]
		public string desc
		{
			get { return string.Format(Language.Get("mission" + missionID), Array.ConvertAll(formaterData, x => (object)x)); }
		}
	}

	private List<Mission> data;

	public List<Mission> missions
	{
		get { return data; }
	}

	public override Type SerializeType
	{
		get { return typeof(List<Mission>); }
	}

	public override object SerializedObject
	{
		get { return data; }
		set { data = value == null ? (List<Mission>)EmptySerializedObject : (List<Mission>)value; }
	}

	public override object EmptySerializedObject
	{
		get { return new List<Mission>(); }
	}

	public override void Init()
	{
		base.Init();
		while (data.Count < missionsCount)
		{
			data.Add(createMission());
		}
	}

	// Targets and rewards grow with the level: 0 coins, 1 crystals, 2 ingredients in one run.
	private Mission createMission()
	{
		int level = InGameSerializedSingleton<LevelManager>.Instance.CurrentLevel;
		Mission m = new Mission();
		m.missionID = UnityEngine.Random.Range(0, MissionProgresClass.getMissionCompleteFractInGame.Length);
		// The low three bits pick the giver, the rest its helmet (GuiElement_Mission, getHelmetSpriteForGiver).
		m.missionGiverID = UnityEngine.Random.Range(1, 8) + 8 * UnityEngine.Random.Range(0, ResourcesManager.Instance.equipmentsByCategory[(int)EquipmentInventory.CATEGORIES.HELMET].Count);
		int[] targets = { 200 * (level + 1), 2 + level / 10, 5 + level / 2 };
		m.formaterData = new int[] { targets[m.missionID] };
		if (UnityEngine.Random.Range(0, 4) == 0)
		{
			m.reward = new SpinnerItem.SpinnerItemData(SpinnerItem.SpinnerItemData.RewardType.crystal, SpecialInvetory.Instance.DiamondItem, null);
			m.reward.count = 3;
		}
		else
		{
			m.reward = new SpinnerItem.SpinnerItemData(SpinnerItem.SpinnerItemData.RewardType.coin, SpecialInvetory.Instance.CoinItem, null);
			m.reward.count = 50 * (level + 2);
		}
		return m;
	}

	public int getSkipCost(int missionNum)
	{
		return skipCost;
	}

	// Refused when the asking element has been freed meanwhile (no click handler) or the crystals
	// are short.
	public bool skipMission(int missionNum, Action<object> clickHandler)
	{
		if (clickHandler == null || !SpecialInvetory.Instance.canPayCrystals(skipCost, true))
		{
			return false;
		}
		SpecialInvetory.Instance.Remove(SpecialInvetory.Instance.DiamondItem, skipCost, true);
		SpecialInvetory.Instance.logSpendCrystals("skip mission", skipCost);
		data[missionNum] = createMission();
		Save();
		return true;
	}
}
