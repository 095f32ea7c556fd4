/*
 * Resets and optionally plays UITweeners, either every tweener on a GameObject or one chosen
 * tweener, in the forward or reverse direction.
 */
using UnityEngine;

[EventObjectSetting("UITweenerを再生します")]
public class EventPlayTween : EventObject
{
	[DrawBoolList("GameObject", "UITweener")]
	[DisplayName("対象の種類")]
	public bool multipleTarget = true;

	[ShowIfProperty("multipleTarget", true)]
	[DisallowNullOrEmpty]
	[DisplayName("対象のオブジェクト")]
	public GameObject target;

	[ShowIfProperty("multipleTarget", false)]
	[DisallowNullOrEmpty]
	[DisplayName("対象のTweener")]
	public UITweener tweener;

	[Tooltip("チェックがない場合はリセットだけして再生は行いません。")]
	[DisplayName("再生する")]
	public bool play = true;

	[Tooltip("UIButtonTweenなどのPlayDirectionと同様です。")]
	[DrawBoolList("Forward", "Reverse")]
	[DisplayName("再生方向")]
	public bool direction = true;

	public override bool Execute()
	{
		if (this.multipleTarget)
		{
			foreach (UITweener t in this.target.GetComponents<UITweener>())
			{
				// Play is called before Reset so the chosen direction is set first. enabled is
				// assigned last, so with play false the tween ends up reset but disabled.
				t.Play(this.direction);
				t.Reset();
				t.enabled = this.play;
			}
		}
		else
		{
			this.tweener.Play(this.direction);
			this.tweener.Reset();
			this.tweener.enabled = this.play;
		}
		return true;
	}
}
