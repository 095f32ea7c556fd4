/*
 * When close is set, closes the dialog and passes eventKey as the callback unless the mission
 * group is cleared; Execute always returns true.
 */
using UnityEngine;

[EventObjectSetting( "ミッションクリア判定してダイアログを閉じます。" ,100)]
public class EventCloseDialogWithCheckClearMissionGroup : EventCloseDialog
{
	public override bool Execute()
	{
		if( close )
		{
			// ミッションクリアしてる場合は連鎖処理しない
			if( Mission.Instance.IsGroupCleared() )
			{
				// コールバック登録なし
				DialogManager.Close( null );
			}
			else
			{
				DialogManager.Close( eventKey );
			}
		}
		return true;
	}
}
