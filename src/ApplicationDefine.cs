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
	public const string BundleId = "com.example.flygame";

	public const int TargetFps = 30;
	public const bool UseInputCompass = false;
	public const bool UseInputGyro = false;
	/// <summary>GameCenter(iOS)を使う</summary>
	public const bool UseGameKit = false;

	/// <summary>Commonの後に最初に読み込むシーン</summary>
	public const string LoadSceneName = "Openning";
	/// <summary>履歴がない時の&lt;Back&gt;でアプリを終了する</summary>
	public const bool AllBackExit = false;

	/// <summary>画面比率の維持: 向き(自動/縦に合わせる/横に合わせる)と余白の扱い(帯/広げる)</summary>
	public enum RatioKeep
	{
		None = 0,
		Auto,
		Vertical,
		Horizontal,
		AutoSolid,
		VerticalSolid,
		HorizontalSolid,
	}
	public enum RatioKeepOrientation { Auto, Vertical, Horizontal }
	/// <summary>Solid: 余白は帯のまま / Expand: 画面サイズを余白まで広げる</summary>
	public enum RatioKeepDesign { Solid, Expand }

	public const RatioKeep ScreenRatioKeep = RatioKeep.AutoSolid;
	public const int ScreenWidth = 640;
	public const int ScreenHeight = 1136;
	/// <summary>実機の画面と設計サイズの比率(比率を維持して収まる方)</summary>
	public static float ScreenRatio
	{
		get { return UnityEngine.Mathf.Min((float)UnityEngine.Screen.width / ScreenWidth, (float)UnityEngine.Screen.height / ScreenHeight); }
	}

	public static RatioKeepOrientation GetRatioKeepOrientation(RatioKeep ratioKeep)
	{
		switch (ratioKeep)
		{
		case RatioKeep.Vertical: case RatioKeep.VerticalSolid: return RatioKeepOrientation.Vertical;
		case RatioKeep.Horizontal: case RatioKeep.HorizontalSolid: return RatioKeepOrientation.Horizontal;
		default: return RatioKeepOrientation.Auto;
		}
	}

	public static RatioKeepDesign GetRatioKeepDesign(RatioKeep ratioKeep)
	{
		return ratioKeep >= RatioKeep.AutoSolid ? RatioKeepDesign.Solid : RatioKeepDesign.Expand;
	}
}
