/*
 * Swaps or restores the texture drawn on one named bone of a SmoothMoves BoneAnimation, then
 * cycles playback so the change shows. In Attach mode it looks up texture GUIDs by name in the
 * From and To atlases and passes both to ReplaceBoneTexture; in Detach mode it calls
 * RestoreBoneTexture for the bone. Execute always returns true.
 */
using UnityEngine;

/// <summary>
/// EventObjectによる「BoneAnimationテクスチャ設定」イベント
/// </summary>
[EventObjectSetting("BoneAnimationのアトラステクスチャを変更します")]
public class EventBoneAttach : EventObject 
{
	/// <summary>
	/// 変更前と後のデータ
	/// </summary>
	[System.Serializable]
	public class AttachData
	{
		/// <summary>
		/// アタッチするアトラス
		/// </summary>
		[DisplayName("アトラス")]
		[DisallowNullOrEmpty]
		public SmoothMoves.TextureAtlas atlas;
		
		/// <summary>
		/// アタッチするテクスチャ名
		/// </summary>
		[DisplayName("テクスチャ名")]
		[DisallowNullOrEmpty]
		public string textureName = string.Empty;
	}

	/// <summary>
	/// 対象のオブジェクト
	/// </summary>
	[DisplayName("対象のオブジェクト")]
	[DisallowNullOrEmpty]
	public SmoothMoves.BoneAnimation boneAnimation;

	/// <summary>
	/// アタッチするかどうか
	/// </summary>
	[DisplayName("変更方法")]
	[DrawBoolList( "Attach", "Detach" )]
	public bool attach = true;

	/// <summary>
	/// アタッチするボーン名
	/// </summary>
	[DisplayName("ボーン名")]
	[DisallowNullOrEmpty]
	public string boneName = string.Empty;

	/// <summary>
	/// 変更前のデータ
	/// </summary>
	[DisplayName("From")]
	[ShowIfProperty( "attach", true )]
	public AttachData fromData = new AttachData();
	
	/// <summary>
	/// 変更後のデータ
	/// </summary>
	[DisplayName("To")]
	[ShowIfProperty( "attach", true )]
	public AttachData toData = new AttachData();

	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{
		//アタッチする場合はテクスチャを差し替える
		if( attach )
		{
			// Both atlases must be set, because GetTextureGUIDFromName is called on each one and a
			// null atlas throws before ReplaceBoneTexture runs.
			boneAnimation.ReplaceBoneTexture( boneName, fromData.atlas, fromData.atlas.GetTextureGUIDFromName(fromData.textureName), 
												   	    toData.atlas,   toData.atlas.GetTextureGUIDFromName(toData.textureName) );
		}
		else
		{
			boneAnimation.RestoreBoneTexture( boneName );
		}
		//画像の設定を反映させるため停止&再開させる
		if( boneAnimation.isPlaying )
		{
			// Stop then Play keeps a playing animation playing while the new texture takes effect;
			// when the animation is stopped, Play then Stop leaves it stopped.
			boneAnimation.Stop();
			boneAnimation.Play();
		}
		else
		{
			boneAnimation.Play();
			boneAnimation.Stop();
		}
		
		return true;
	}
}
