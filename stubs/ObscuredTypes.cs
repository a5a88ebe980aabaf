// Stand-in for the anti-cheat plug-in's obscured value types (CodeStage.AntiCheat.ObscuredTypes).
// They hold the plain value, convert to and from it and format like it; they hide nothing.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt : IFormattable
	{
		int value;

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt { value = value }; }
		public static implicit operator int(ObscuredInt obscured) { return obscured.value; }
		public static ObscuredInt operator ++(ObscuredInt obscured) { return obscured.value + 1; }
		public static ObscuredInt operator --(ObscuredInt obscured) { return obscured.value - 1; }

		public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }
		public string ToString(string format) { return value.ToString(format); }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredBool
	{
		bool value;

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool { value = value }; }
		public static implicit operator bool(ObscuredBool obscured) { return obscured.value; }

		public override string ToString() { return value.ToString(); }
	}
}
