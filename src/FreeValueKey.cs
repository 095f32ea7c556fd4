/*
 * Keys for FreeValue entries; ApplicationCommon sets VERSION, and SoundPlayer passes the same
 * volume strings as literals.
 */
using System;

public class FreeValueKey
{
	//--- ApplicationCommon --------------
	
	// アプリケーションバージョン
	public const string VERSION = "Version";
	
	// プラットフォーム
	public const string PLATFORM = "Platform";
	
	// SE音量
	public const string SE_VOLUME = "SeVolume";
	
	// BGM音量
	public const string BGM_VOLUME = "BgmVolume";
	
	// 振動があるか
	public const string VIBRATE_ACTIVE = "VibrateActive";
}
