// Stands in for CodeStage Anti-Cheat's ObscuredInt: a plain int holder that hides nothing.

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		private int value;

		public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
		public static implicit operator int(ObscuredInt v) { return v.value; }

		public override bool Equals(object obj) { return obj is ObscuredInt && value == ((ObscuredInt)obj).value; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}
}
