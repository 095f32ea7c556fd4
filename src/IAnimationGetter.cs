/*
 * Lets another object supply the Animation or bone animation to play.
 */
using UnityEngine;

/// <summary>
/// 再生するアニメーションを別のオブジェクトから渡す(EventPlayAnimation用)
/// </summary>
public interface IAnimationGetter
{
	Animation GetAnimation();
	SmoothMoves.BoneAnimation GetBoneAnimation();
}
