/// <summary>
/// Facebook連携の初期化(SDKの初期化はFacebookMngが行う)
/// </summary>
public static class FacebookUtil
{
	public static void Initialize()
	{
	}
}
