/*
 * Scrolls a background each late frame at scrollSpeed relative to a followed transform, which is
 * the camera if none is set. It wraps at scrollReset's local x and pins its own y to zero.
 */
using UnityEngine;

public class GameBackground : FU2Behaviour
{
	// スクロールの速度
	[SerializeField]
	[DisplayName("スクロールの速度")]
	[BeginGroup( "背景パラメータ" )]
	float scrollSpeed = 1.0f;
	
	// 依存先の座標
	[SerializeField]
	[DisplayName("座標の依存先")]
	[BeginGroup( "外部参照 (編集できません)" )]
	Transform linkTransform = null;
	
	// スクロールの終点
	[SerializeField]
	[DisplayName("スクロールの終点")]
	[DisallowNullOrEmpty]
	Transform scrollReset = null;

	float scrollPosition = 0.0f;

	void LateUpdate()
	{
		if( scrollReset == null )
		{
			return;
		}
		
		if( linkTransform == null )
		{
			linkTransform = GameCamera.Instance.transform;
		}
		
		// Y座標を0に固定 高さは必ず地面と面一になる
		if ( transform.position.y != 0.0f )
		{
			Utility.Operation.SetPositionY( transform, 0.0f );
		}
		
		// 依存先座標
		float linkTransformPositionX = linkTransform.position.x;
		// 背景終点＝背景の始点
		float startPositionX = scrollReset.localPosition.x;
		// 背景座標
		float finalPositionX = -( ( linkTransformPositionX * scrollSpeed ) % startPositionX );
		
		// 依存先と終点の符号が異なる場合
		if( ( linkTransformPositionX * startPositionX ) < 0.0f )
		{
			// 背景の大きさを足し算して緩やかな移動にする
			finalPositionX -= startPositionX;
		}
		
		// 前回の計算結果と同じなら更新しない
		if( scrollPosition != finalPositionX )
		{
			// 更新と比較用に保存
			scrollPosition = finalPositionX;
			// Example: camera x 25, scrollSpeed 1 and reset x 10 give 25 % 10 = 5, so x is -5. At
			// camera x -5, -5 % 10 is -5, giving 5, and because the signs differ 10 is subtracted,
			// giving -5 again.
			Utility.Operation.SetLocalPositionX( transform, finalPositionX );
		}
	}
}
