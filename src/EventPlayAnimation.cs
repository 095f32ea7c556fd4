/*
 * Plays, restarts, cross-fades or stops an animation on the target, using either a Unity Animation
 * or a SmoothMoves BoneAnimation. Both players are looked up on the target first. Only if neither
 * is present are they taken from the first component implementing IAnimationGetter. When both
 * kinds are found, the BoneAnimation is used and the Animation is ignored.
 */
using UnityEngine;
using SmoothMoves;

[EventObjectSetting("アニメーションを再生します")]
public class EventPlayAnimation : EventObject
{
	public enum PlayType
	{
		SameNotPlay,
		StopAndPlay,
		CrossFade,
		Stop
	}

	[DisplayName("再生方法")]
	public PlayType playType = PlayType.SameNotPlay;

	[TooltipAttribute("入力されていない場合は先頭のアニメーションが対象になります。")]
	[DisplayName("アニメーション名")]
	public string animationName = string.Empty;

	[DisallowNullOrEmpty]
	[DisplayName("対象のオブジェクト")]
	public GameObject target;

	public override bool Execute()
	{
		Animation anime = this.target.animation;
		BoneAnimation boneAnime = this.target.GetComponent<BoneAnimation>();
		// The IAnimationGetter fallback runs only when the target carries neither player; the
		// first matching component supplies both values, either of which may still be null.
		if (anime == null && boneAnime == null)
		{
			foreach (Component cmp in this.target.GetComponents<Component>())
			{
				IAnimationGetter getter = cmp as IAnimationGetter;
				if (getter != null)
				{
					anime = getter.GetAnimation();
					boneAnime = getter.GetBoneAnimation();
					break;
				}
			}
		}

		// An empty name is replaced by the first state's name and written back to the field, so
		// every later execution reuses that same animation.
		if (string.IsNullOrEmpty(animationName))
		{
			if (boneAnime != null)
			{
				foreach (AnimationStateSM state in boneAnime)
				{
					this.animationName = state.name;
					break;
				}
			}
			else if (anime != null)
			{
				foreach (AnimationState state in anime)
				{
					this.animationName = state.name;
					break;
				}
			}
		}

		if (boneAnime != null)
		{
			switch (this.playType)
			{
			// SameNotPlay leaves a clip that is already playing alone, while StopAndPlay always
			// restarts it from the beginning.
			case PlayType.SameNotPlay:
				if (!boneAnime.IsPlaying(this.animationName))
				{
					boneAnime.Stop();
					boneAnime.Play(this.animationName);
				}
				break;
			case PlayType.StopAndPlay:
				boneAnime.Stop();
				boneAnime.Play(this.animationName);
				break;
			case PlayType.CrossFade:
				boneAnime.CrossFade(this.animationName);
				break;
			case PlayType.Stop:
				boneAnime.Stop();
				break;
			}
		}
		else if (anime != null)
		{
			switch (this.playType)
			{
			case PlayType.SameNotPlay:
				if (!anime.IsPlaying(this.animationName))
				{
					anime.Stop();
					anime.Play(this.animationName);
				}
				break;
			case PlayType.StopAndPlay:
				anime.Stop();
				anime.Play(this.animationName);
				break;
			case PlayType.CrossFade:
				anime.CrossFade(this.animationName);
				break;
			case PlayType.Stop:
				anime.Stop();
				break;
			}
		}
		return true;
	}
}
