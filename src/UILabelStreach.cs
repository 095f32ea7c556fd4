/*
 * Grows or shrinks this object's local Y scale as a target label's relative height changes, every
 * frame and also in edit mode. OnStart and OnRestart take the label's current size as the
 * baseline, so only changes after that point rescale the object, by heightPerLine per unit of
 * height.
 */
using UnityEngine;

/// <summary>
/// Label Streach.
/// </summary>
[AddComponentMenu("FU2/UI/Label Streach")]
[ExecuteInEditMode]
public class UILabelStreach : FU2Behaviour
{
	#region 変数
	//--------------------------------------------------
	[DisplayName("対象ラベル")]
	[SerializeField, DisallowNullOrEmpty]
	private UILabel targetLabel;
	[SerializeField, DisplayName("1行の高さ")]
	private float heightPerLine = 10f;

	// UILabelのサイズ.
	private Vector2 labelRelativeSize = Vector2.zero;
	//--------------------------------------------------
	#endregion

	#region 生成と破棄
	//--------------------------------------------------

	protected override void OnStart()
	{
		labelRelativeSize = targetLabel.relativeSize;
	}

	protected override void OnRestart()
	{
		labelRelativeSize = targetLabel.relativeSize;
	}

	//--------------------------------------------------
	#endregion

	#region アップデート・ビュー
	//--------------------------------------------------

	void Update()
	{
		if (targetLabel != null)
		{
			// サイズが変更された場合は大きさの調整.
			if (labelRelativeSize.y != targetLabel.relativeSize.y)
			{
				Transform myTransform = transform;
				float sub = targetLabel.relativeSize.y - labelRelativeSize.y;
				// E.g. the label's relative height goes from 2 to 3 with heightPerLine 10, so
				// scale.y rises by 10; when it shrinks, the scale is clamped at zero.
				float newScale = Mathf.Max(0f, myTransform.localScale.y + heightPerLine * sub);
				Utility.Operation.SetLocalScaleY(myTransform, newScale);

				labelRelativeSize = targetLabel.relativeSize;
			}
		}
	}

	//--------------------------------------------------
	#endregion
}
