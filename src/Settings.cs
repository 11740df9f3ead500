/*
 * Keeps the chosen character and the music switch in one SettingsData that the serialized
 * singleton base loads and saves; a null loaded object becomes fresh defaults, Human with music
 * on. Each property setter saves at once.
 */
using System;
using UnityEngine;

public class Settings : InGameSerializedSingleton<Settings>
{
	/// <summary>
	/// This order indexes MinerEquipmentSetter's tables.
	/// </summary>
	public enum CharakterType
	{
		Human,
		Girl,
		Alien,
		Skeleton,
		Vampire,
		Cat,
		Snowman,
		xmasElf,
		TinyGiant
	}

	[Serializable]
	public class SettingsData
	{
		public CharakterType minerChoosen = CharakterType.Human;
		public bool allowedMusic = true;
	}

	SettingsData data;

	public override Type SerializeType
	{
		get { return typeof(SettingsData); }
	}

	public override object SerializedObject
	{
		get { return data; }
		set { data = value == null ? (SettingsData)EmptySerializedObject : (SettingsData)value; }
	}

	public override object EmptySerializedObject
	{
		get { return new SettingsData(); }
	}

	public CharakterType minerChoosen
	{
		get { return data.minerChoosen; }
		set { data.minerChoosen = value; Save(); }
	}

	public bool allowedMusic
	{
		get { return data.allowedMusic; }
		set { data.allowedMusic = value; Save(); }
	}
}
