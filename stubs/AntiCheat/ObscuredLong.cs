// Stands in for CodeStage Anti-Cheat's ObscuredLong: a plain long holder that hides nothing.

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredLong
	{
		private long value;

		public static implicit operator ObscuredLong(long v) { return new ObscuredLong { value = v }; }
		public static implicit operator long(ObscuredLong v) { return v.value; }

		public override bool Equals(object obj) { return obj is ObscuredLong && value == ((ObscuredLong)obj).value; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}
}
