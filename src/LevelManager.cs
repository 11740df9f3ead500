/*
 * Tracks the player's level and experience against a per-level threshold table and derives display
 * values from it. Init fills the threshold, rank, title and reward lists from a CSV resource.
 * Awake repairs loaded save data. addExperience accumulates XP and reports whether a level-up is
 * due, and Switch performs the level-up. LevelData is the state persisted through the
 * serialized-singleton base via SerializedObject.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class LevelManager : InGameSerializedSingleton<LevelManager>
{
	/// <summary>
	/// Persisted state: level is a zero-based index into Levels, experience is XP held toward the
	/// next threshold, and prewExp keeps the experience value from before the latest addExperience
	/// or Awake.
	/// </summary>
	public class LevelData
	{
		public ObscuredInt level;

		public ObscuredLong experience;

		public ObscuredLong prewExp;

		public LevelData()
		{
			level = 0;
			experience = 0;
			prewExp = 0;
		}
	}

	public const int alienUnlockLevel = 9;

	private LevelData levelData;

	public List<ObscuredLong> Levels;

	public List<int> rewards;

	public List<string> ranks;

	public List<string> title;

	private bool inited;

	public long maxXP
	{
		get
		{
			return Levels[Levels.Count - 1];
		}
	}

	public string actualLevel
	{
		get
		{
			// Shown level is one-based, so stored level 0 displays "1".
			return (levelData.level + 1).ToString();
		}
	}

	public string actualRank
	{
		get
		{
			if (ranks.Count > levelData.level)
			{
				return Language.Get(ranks[levelData.level]);
			}
			return string.Empty;
		}
	}

	public int actualReward
	{
		get
		{
			if (rewards.Count > levelData.level)
			{
				return rewards[levelData.level];
			}
			return 3;
		}
	}

	public string nextLevel
	{
		get
		{
			// At the last row the next level repeats the current one; with 50 rows and level 49,
			// both read "50".
			if (levelData.level + 1 >= Levels.Count)
			{
				return (levelData.level + 1).ToString();
			}
			return (levelData.level + 2).ToString();
		}
	}

	public int CurrentLevel
	{
		get
		{
			return levelData.level;
		}
		set
		{
			levelData.level = value;
		}
	}

	public long NextLevelIn
	{
		get
		{
			if (CurrentLevel < Levels.Count - 1)
			{
				return Levels[CurrentLevel + 1];
			}
			// -1 marks the top level; Switch then subtracts nothing and levelCompleted cannot
			// return true.
			return -1;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Experience at index 49 that is above Levels[50] or negative is set to 100 below
		// Levels[50].
		if (levelData.level == 49 && Levels.Count > 50 && (levelData.experience > Levels[50] || levelData.experience < 0))
		{
			levelData.experience = Levels[50] - 100;
		}
		if (levelData.experience < 0)
		{
			// Negative experience becomes the current level's threshold, with the index clamped to
			// the last row.
			int levelIndex = levelData.level;
			if (levelIndex >= Levels.Count)
			{
				levelIndex = Levels.Count - 1;
			}
			levelData.experience = Levels[levelIndex];
		}
		if (levelData.level > Levels.Count * 2)
		{
			// Random.Range with ints excludes the upper bound, so this picks a level from 5 to 9.
			levelData.level = UnityEngine.Random.Range(5, 10);
			levelData.experience = 0;
		}
		// Syncing prewExp means no gain is shown right after loading.
		levelData.prewExp = levelData.experience;
	}

	public override void Init()
	{
		base.Init();
		// base.Init still runs on every call, but the CSV is parsed only once.
		if (inited)
		{
			return;
		}
		inited = true;
		TextAsset textAsset = Resources.Load<TextAsset>(ResourcesManager.names[2]);
		if (textAsset == null)
		{
			return;
		}
		List<List<string>> rows = ResourcesManager.parseCSV(textAsset.text);
		if (Levels == null)
		{
			Levels = new List<ObscuredLong>();
		}
		else
		{
			Levels.Clear();
		}
		if (rewards == null)
		{
			rewards = new List<int>();
		}
		else
		{
			rewards.Clear();
		}
		if (title == null)
		{
			title = new List<string>();
		}
		else
		{
			title.Clear();
		}
		if (ranks == null)
		{
			ranks = new List<string>();
		}
		else
		{
			ranks.Clear();
		}
		// Row 0 is the header. A row is kept only if its first column equals its row index (row 3
		// must read "3") and its threshold and reward parse as non-negative. Commas are stripped
		// from the threshold first. All four lists grow together, so they stay aligned.
		for (int i = 1; i < rows.Count; i++)
		{
			if (rows[i] == null || rows[i].Count < 5)
			{
				continue;
			}
			int rowNumber = ResourcesManager.specialTryParse(rows[i][0], -1);
			string rank = rows[i][1];
			string levelTitle = rows[i][2];
			long threshold = ResourcesManager.specialTryParseLong(rows[i][3].Replace(",", string.Empty), -1);
			int reward = ResourcesManager.specialTryParse(rows[i][4], -1);
			if (rowNumber == i && threshold >= 0 && reward >= 0)
			{
				Levels.Add(threshold);
				ranks.Add(rank);
				title.Add(levelTitle);
				rewards.Add(reward);
			}
		}
	}

	public long prewExp
	{
		get
		{
			return levelData.prewExp;
		}
	}

	public long experiences
	{
		get
		{
			return levelData.experience;
		}
	}

	public bool levelCompleted()
	{
		if (levelData.experience >= NextLevelIn && levelData.level + 1 < Levels.Count)
		{
			return true;
		}
		return false;
	}

	public bool addExperience(long xp)
	{
		levelData.prewExp = levelData.experience;
		levelData.experience += xp;
		// At the final level, experience is capped at the last threshold, and a negative value is
		// raised to it.
		if (levelData.level >= Levels.Count - 1 && (levelData.experience < 0 || levelData.experience >= Levels[Levels.Count - 1]))
		{
			levelData.experience = Levels[Levels.Count - 1];
		}
		return levelCompleted();
	}

	public void saveImmediately()
	{
		Save();
		AttributeManager.Instance.saveImmediately();
	}

	public void Switch()
	{
		// Leftover XP carries over: 1200 experience against a 1000 threshold leaves 200 at the new
		// level. Switch itself does not check levelCompleted.
		long nextLevelIn = NextLevelIn;
		if (nextLevelIn > 0)
		{
			levelData.experience -= nextLevelIn;
		}
		CurrentLevel++;
		AttributeManager.Instance.LevelUpRewardToAdd = true;
		GameSaver.UpdateIcoudCheckObject();
		FunSingleton<TrophyManager>.Instance.checkTrophy(6, 7, 8);
		// The SDK receives the one-based level.
		FuseSDK.RegisterLevel(CurrentLevel + 1);
	}

	public override Type SerializeType
	{
		get
		{
			return typeof(LevelData);
		}
	}

	public override object SerializedObject
	{
		get
		{
			return levelData;
		}
		set
		{
			if (value == null)
			{
				// A null save becomes a fresh LevelData at level 0 with zero experience.
				levelData = (LevelData)EmptySerializedObject;
			}
			else
			{
				levelData = (LevelData)value;
			}
		}
	}

	public override object EmptySerializedObject
	{
		get
		{
			return new LevelData();
		}
	}
}
