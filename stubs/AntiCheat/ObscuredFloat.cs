// Stands in for CodeStage Anti-Cheat's ObscuredFloat: a plain float holder that hides nothing.

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredFloat
	{
		private float value;

		public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat { value = v }; }
		public static implicit operator float(ObscuredFloat v) { return v.value; }

		public override bool Equals(object obj) { return obj is ObscuredFloat && value == ((ObscuredFloat)obj).value; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}
}
