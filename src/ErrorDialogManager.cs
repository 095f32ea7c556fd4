/*
 * Opens an error dialog chosen by the current scene and the response's return code.
 */
using UnityEngine;

public class ErrorDialogManager
{
    /// <summary>
    /// エラーダイアログを開く
    /// 引数にresを指定した場合、ret_codeで判別して表示するダイアログを切り替える
    /// </summary>
	public static void OpneErrorDialog( DWResponse res, System.Action<string> callback = null )
	{
		// The Top scene always uses Error2, whatever the response. Elsewhere, ret_code 2 selects
		// Error, and a null response or any other code selects Error3.
		if ( SceneManager.CurrentSceneName == "Top" ) {
			DialogManager.Open( "Error2", callback: callback );
		} else {
			if(res != null && res.ret_code == 2){
				DialogManager.Open( "Error", callback: callback );
			}else{
				DialogManager.Open( "Error3", callback: callback );
			}
		}
	}
}
