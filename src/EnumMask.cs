using System;

/// <summary>
/// 列挙型をビットマスクとして扱う
/// The game's mask enums use single-bit values without [Flags], so IsMask also accepts those.
/// </summary>
public static class EnumMask
{
	/// <summary>
	/// flagのビットが全てmaskに含まれているか
	/// A zero flag is contained only in a zero mask, e.g. Nothing contains nothing but itself.
	/// </summary>
	/// <param name="mask">マスク</param>
	/// <param name="flag">調べるフラグ</param>
	public static bool Contains(this Enum mask, Enum flag)
	{
		if ( mask == null || flag == null )
		{
			return (false);
		}
		ulong m = ToBits(mask);
		ulong f = ToBits(flag);
		if ( f == 0 )
		{
			return (m == 0);
		}
		return ((m & f) == f);
	}

	/// <summary>
	/// レイヤー名のレイヤーマスク
	/// </summary>
	public static int ToLayerMask(string layerName)
	{
		return 1 << UnityEngine.LayerMask.NameToLayer(layerName);
	}

	/// <summary>
	/// マスクとして扱う列挙型か
	/// True for a [Flags] enum, or an enum whose defined values are all 0 or a single bit.
	/// </summary>
	public static bool IsMask(Type type)
	{
		if ( type == null || !type.IsEnum )
		{
			return (false);
		}
		if ( type.IsDefined(typeof(FlagsAttribute), false) )
		{
			return (true);
		}
		bool hasBit = false;
		foreach ( object value in Enum.GetValues(type) )
		{
			ulong bits = ToBits((Enum)value);
			if ( bits == 0 )
			{
				continue;
			}
			// More than one bit set: a plain enumeration such as 0,1,2,3
			if ( (bits & (bits - 1)) != 0 )
			{
				return (false);
			}
			hasBit = true;
		}
		return (hasBit);
	}

	/// <summary>
	/// 値のビット列. Signed values are taken as their two's complement bits.
	/// </summary>
	static ulong ToBits(Enum value)
	{
		switch ( Type.GetTypeCode(Enum.GetUnderlyingType(value.GetType())) )
		{
		case TypeCode.SByte:
		case TypeCode.Int16:
		case TypeCode.Int32:
		case TypeCode.Int64:
			return unchecked((ulong)Convert.ToInt64(value));
		default:
			return Convert.ToUInt64(value);
		}
	}
}

/// <summary>
/// 列挙型Tのマスク値
/// </summary>
public static class EnumMask<T> where T : struct
{
	/// <summary>
	/// 何も含まないマスク(値0)
	/// </summary>
	public static T Nothing
	{
		get { return default(T); }
	}
}
