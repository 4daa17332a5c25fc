// Stand-in for an anti-cheat library's obscured int: a small working replacement that keeps the
// value XOR-ed with a random key in memory. It converts implicitly to and from int and has no
// operators of its own, so arithmetic and comparisons happen on int.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt
	{
		private int key;
		private int hiddenValue;

		private ObscuredInt(int value)
		{
			key = System.Random.Shared.Next();
			hiddenValue = value ^ key;
		}

		public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);

		public static implicit operator int(ObscuredInt value) => value.hiddenValue ^ value.key;
	}
}
