using UnityEngine;

/// <summary>
/// EventObjectによる「コンソールにログを出力」イベント
/// </summary>
[EventObjectSetting("コンソールにログを出力します")]
public class EventConsoleLog : EventObject 
{
	/// <summary>
	/// コンソール種類
	/// </summary>
	public enum ConsoleType
	{
		Info,
		Warning,
		Error,
	}

	/// <summary>
	/// コンソール種類
	/// </summary>
	[DisplayName("ログの種類")]
	public ConsoleType consoleType;
	
	/// <summary>
	/// メッセージ
	/// </summary>
	[DisplayName("ログのメッセージ")]
	[StringMultiline(0)]
	public string message = string.Empty;

	/// <summary>
	/// 実行
	/// 固有処理を記述
	/// </summary>
	public override bool Execute()
	{
		switch( consoleType )
		{
		case ConsoleType.Info:
			UnityConsole.Info( message );
			break;
			
		case ConsoleType.Warning:
			UnityConsole.Warning( message );
			break;

		case ConsoleType.Error:
			UnityConsole.Error( message );
			break;
		}
		
		return true;
	}
}
