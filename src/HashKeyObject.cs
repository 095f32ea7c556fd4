/// <summary>
/// HashListの要素で、キーを自分で返すもの
/// </summary>
[System.Serializable]
public abstract class HashKeyObject
{
	public abstract object HashKey { get; }
}
