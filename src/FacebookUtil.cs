/// <summary>
/// Facebook連携の初期化(SDKの初期化はFacebookMngが行う)
/// </summary>
public static class FacebookUtil
{
	public static bool IsInitialized { get; private set; }

	public static void Initialize()
	{
		IsInitialized = true;
	}
}
