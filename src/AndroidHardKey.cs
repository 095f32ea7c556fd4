/*
 * Handles the Android back key. It opens the game-end dialog only when not in the Game scene and
 * no scene load, connection, asset bundle load or dialog is in progress.
 */
using UnityEngine;

/// <summary>
/// Android のハードキーの入力を一元的に制御できるクラス。
/// </summary>
public class AndroidHardKey : FU2Behaviour
{
	void OnBack()
	{
		if ( SceneManager.CurrentSceneName == "Game" ) {
			return;
		}
		if ( SceneManager.IsLoading == true ) {
			return;
		}
		if ( DWConnection.IsConnecting == true ) {
			return;
		}
		if ( AssetBundleManager.IsLoading == true ) {
			return;
		}
		if ( DialogManager.IsOpen == true ) {
			return;
		}
		DialogManager.Open( "GameEnd" );
	}
}
