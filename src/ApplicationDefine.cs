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

	/// <summary>画面比率の維持: 向き(Auto/Vertical/Horizontal) x デザイン(Solid/Expand)</summary>
	public enum RatioKeep { None = 0, AutoSolid, VerticalSolid, HorizontalSolid, AutoExpand, VerticalExpand, HorizontalExpand }
	public enum RatioKeepOrientation { Auto, Vertical, Horizontal }
	public enum RatioKeepDesign { Solid, Expand }
	public static RatioKeepOrientation GetRatioKeepOrientation(RatioKeep keep) { return keep == RatioKeep.None ? RatioKeepOrientation.Auto : (RatioKeepOrientation)(((int)keep - 1) % 3); }
	public static RatioKeepDesign GetRatioKeepDesign(RatioKeep keep) { return keep == RatioKeep.None ? RatioKeepDesign.Solid : (RatioKeepDesign)(((int)keep - 1) / 3); }

	/// <summary>画面比率の維持と設計時の画面サイズ</summary>
	public const RatioKeep ScreenRatioKeep = RatioKeep.None;
	public const int ScreenWidth = 640;
	public const int ScreenHeight = 1136;
	/// <summary>設計サイズに対する実際の画面の倍率</summary>
	public static float ScreenRatio { get { return System.Math.Min((float)UnityEngine.Screen.width / ScreenWidth, (float)UnityEngine.Screen.height / ScreenHeight); } }
}
