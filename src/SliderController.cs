using UnityEngine;

/// <summary>
/// スライダーと数値を制御するコンポーネントです。
/// </summary>
[RequireComponent(typeof(UISlider))]
[AddComponentMenu("FU2/Controller/Slider Controller")]
public class SliderController : FU2Behaviour {

	/// <summary>
	/// 制御するためのコンポーネントです。
	/// </summary>
	[SerializeField]
	[DisallowNullOrEmpty]
	[DisplayName("制御オブジェクト")]
	public NumberController controller;

	/// <summary>
	/// アニメーションを無視する
	/// </summary>
	[SerializeField]
	[DisallowNullOrEmpty]
	[Tooltip("制御オブジェクトのアニメーションを無視します。")]
	[DisplayName("アニメーション無視")]
	public bool isIgnoreAnimation;

	UISlider slider;

	float oldCurrentValue = -1;
	float oldMaxValue = -1;
	float oldMinValue = -1;

	protected override void OnResume() {
		slider = GetComponent<UISlider>();
	}

	/// <summary>
	/// The slider is only written when min, max or current changed, which avoids writing every
	/// frame.
	/// </summary>
	void LateUpdate() {
		// FreeValueから最大値と現在値を取って来る(変化がある場合だけ反映)
		float minValue = controller.MinValue;
		float maxValue = controller.MaxValue;
		float currentValue = controller.CurrentValue;
		if (!Mathf.Approximately(currentValue, oldCurrentValue)
		|| !Mathf.Approximately(maxValue, oldMaxValue)
		|| !Mathf.Approximately(minValue, oldMinValue)) {
			if (Mathf.Approximately(maxValue, minValue)) {
				// Equal min and max (e.g. both 0 before the data arrives) leave no range to divide by.
				slider.sliderValue = 0f;
			} else if (isIgnoreAnimation) {
				// The target value places the slider at its end point right away, without waiting
				// for the animation.
				slider.sliderValue = (controller.TargetValue - minValue) / (maxValue - minValue);
			} else {
				slider.sliderValue = (currentValue - minValue) / (maxValue - minValue);
			}
			
			oldCurrentValue = currentValue;
			oldMaxValue = maxValue;
			oldMinValue = minValue;
		}
	}
}
