/*
 * Shows the infinite action gauge object while the ability plays and switches the bullet's action
 * effect to it, undoing both when the ability stops.
 */
using UnityEngine;

public class AbilityActionInfinite : AbilityBase< AbilityActionInfinite >
{
	[SerializeField]
	[DisallowNullOrEmpty]
	[BeginGroup( "外部参照 (編集できません)" )]
	[DisplayName("無限のアクションゲージ")]
	GameObject actionGauge;

	protected override void OnPlay()
	{
		// 無限のアクションゲージを表示
		actionGauge.SetActive( true );

		// 弾のアクションゲージに、無限のアクションゲージを割り当て
		GameBullet.Instance.ChangeActionEffect( true );
	}

	protected override void OnStop()
	{
		// 無限のアクションゲージを非表示
		actionGauge.SetActive( false );

		// 弾のアクションゲージに、元のアクションゲージを割り当て
		GameBullet.Instance.ChangeActionEffect( false );
	}
}
