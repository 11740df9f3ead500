// Stands in for CodeStage Anti-Cheat's ObscuredString: a plain string holder that hides nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public sealed class ObscuredString
	{
		private string value;

		public static implicit operator ObscuredString(string v) { return v == null ? null : new ObscuredString { value = v }; }
		public static implicit operator string(ObscuredString v) { return (object)v == null ? null : v.value; }
		public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
		public static bool operator !=(ObscuredString a, ObscuredString b) { return (string)a != (string)b; }

		public override bool Equals(object obj) { return obj is ObscuredString && value == ((ObscuredString)obj).value; }
		public bool Equals(ObscuredString obj) { return (object)obj != null && value == obj.value; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value; }
	}
}
