/// <summary>
/// アプリケーション定義
/// </summary>
public static class ApplicationDefine
{
	public const string AppName = "FlyGame";
	public const string DevelopmentVersion = "dev";
	/// <summary>アプリのバージョン(数値)</summary>
	public const int VersionValue = 100;
	public const string BundleVersion = "1.0.0";

	public const int TargetFps = 30;
	public const bool UseInputCompass = false;
	public const bool UseInputGyro = false;
	/// <summary>GameCenter(iOS)を使う</summary>
	public const bool UseGameKit = false;

	/// <summary>Commonの後に最初に読み込むシーン</summary>
	public const string LoadSceneName = "Openning";
	/// <summary>履歴がない時の&lt;Back&gt;でアプリを終了する</summary>
	public const bool AllBackExit = false;
}
