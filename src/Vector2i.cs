using System;

/// <summary>
/// int型の2次元ベクトル
/// </summary>
[Serializable]
public class Vector2i
{
	public int x;
	public int y;

	/// <summary>
	/// シリアライズ用
	/// </summary>
	public Vector2i()
	{
	}

	public Vector2i(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
