/// <summary>
/// 端末のネイティブ情報
/// </summary>
public static class NativeAccessor
{
	/// <summary>
	/// Both values come straight from ApplicationDefine, with no logic added here.
	/// </summary>
	public static string GetBundleVersion()
	{
		return ApplicationDefine.BundleVersion;
	}

	public static string GetBundleId()
	{
		return ApplicationDefine.BundleId;
	}
}
