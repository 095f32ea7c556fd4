/*
 * Displays a floating score popup with optional combo text.
 */
using UnityEngine;

public class GameScoreObject : FU2Behaviour
{
	[SerializeField]
	[DisplayName("アニメーション")]
	Animation anim;

	[SerializeField]
	[DisplayName("スコアのテキスト")]
	TextMesh scoreText;

	[SerializeField]
	[DisplayName("コンボのテキスト")]
	TextMesh comboText;

	[SerializeField]
	[DisplayName("プラスの色")]
	Color plusColor = Color.white;

	[SerializeField]
	[DisplayName("マイナスの色")]
	Color minusColor = Color.white;

	[SerializeField]
	[DisplayName("倍率の色")]
	Color multiColor = Color.white;

	public void Setup( int score, string combo )
	{
		// Zero counts as positive, so a score of 0 shows "+0" in the plus color. Negative scores
		// already carry their own minus sign from ToString.
		if ( score >= 0 ) {
			this.scoreText.color = plusColor;
			this.scoreText.text	= "+" + score.ToString();
		} else {
			this.scoreText.color = minusColor;
			this.scoreText.text	= score.ToString();
		}

		// A null or empty combo clears the combo text, so a reused popup shows no stale value.
		if ( !string.IsNullOrEmpty( combo ) ) {
			comboText.color = multiColor;
			comboText.text	= combo;
		} else {
			comboText.text	= string.Empty;
		}
		anim.Play();
	}
}
