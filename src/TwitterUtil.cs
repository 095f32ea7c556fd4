/// <summary>
/// Twitter連携の設定
/// </summary>
public static class TwitterUtil
{
	public static string ConsumerKey { get; private set; }
	public static string ConsumerSecret { get; private set; }

	/// <summary>
	/// Must run before the properties are read; until then both are null.
	/// </summary>
	public static void Initialize(string consumerKey, string consumerSecret)
	{
		ConsumerKey = consumerKey;
		ConsumerSecret = consumerSecret;
	}
}
