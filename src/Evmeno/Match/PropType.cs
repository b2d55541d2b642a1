/*
 * Serializable wrapper around an integer ID that converts implicitly to and from int, so either
 * form can be passed where the other is expected.
 */
using System;

namespace Evmeno.Match
{
	[Serializable]
	public struct PropType
	{
		public const int None = 0;
		public const int Default = 2000000000;

		[UnityEngine.SerializeField]
		public int ID;

		public static implicit operator int(PropType value)
		{
			return value.ID;
		}

		public static implicit operator PropType(int value)
		{
			return new PropType { ID = value };
		}
	}
}
