/*
 * Links a UISlider's 0–1 value to a numeric FreeValue through a linear mapping onto a range.
 * GetValueData supplies the range, taken from inspector fields or from FreeValues depending on the
 * mode. The range is read again on each use, so bounds kept in FreeValues follow later changes.
 * OnStart sets the slider from the current FreeValue and then registers OnValueChange, which
 * writes the mapped value back when the slider moves.
 */
using UnityEngine;

/// <summary>
/// スライダーとFreeValueの値を連動処理するコンポーネントです。
/// </summary>
[RequireComponent(typeof(UISlider))]
[AddComponentMenu("FU2/Controller/Slider FreeValue")]
public class SliderFreeValue : FU2Behaviour {

	enum UseFreeValueType {
		/// <summary>
		/// 使用しない
		/// </summary>
		[DisplayName("使用しない")]
		None,
		/// <summary>
		/// 最大値のみ
		/// </summary>
		[DisplayName("最大値のみ")]
		MaxOnly,
		/// <summary>
		/// 最小値と最大値
		/// </summary>
		[DisplayName("最小値と最大値")]
		MinAndMax,
	}

	struct ValueData {
		public float min;
		public float max;
	}

	[SerializeField]
	[DisplayName("FreeValueの適応範囲")]
	UseFreeValueType useFreeValueType;
	[SerializeField]
	[ShowIfProperty("useFreeValueType", UseFreeValueType.None, UseFreeValueType.MaxOnly)]
	[DisplayName("最小値")]
	[FloatClamp(0)]
	float minValue;
	[SerializeField]
	[ShowIfProperty("useFreeValueType", UseFreeValueType.None)]
	[DisplayName("最大値")]
	[FloatClamp(0)]
	float maxValue;
	[SerializeField]
	[DisplayName("設定するFreeValue")]
	[DrawStringList(typeof(FreeValueDefine), "GetNumberNames")]
	string targetFreeValue = string.Empty;

	[SerializeField]
	[ShowIfProperty("useFreeValueType", UseFreeValueType.MinAndMax)]
	[DisplayName("最小値のFreeValue")]
	[DrawStringList(typeof(FreeValueDefine), "GetNumberNames")]
	string minFreeValue = string.Empty;
	[SerializeField]
	[ShowIfProperty("useFreeValueType", UseFreeValueType.MaxOnly, UseFreeValueType.MinAndMax)]
	[DisplayName("最大値のFreeValue")]
	[DrawStringList(typeof(FreeValueDefine), "GetNumberNames")]
	string maxFreeValue = string.Empty;

	protected override void OnStart() {
		// 初期化する
		ValueData valueData = GetValueData();
		UISlider slider = GetComponent<UISlider>();
		// This is the reverse of OnValueChange: a value of 30 in the range 10–60 gives (30-10)/50
		// = 0.4.
		slider.sliderValue = (FreeValue.Get<float>(targetFreeValue) - valueData.min) / (valueData.max - valueData.min);
		slider.onValueChange = OnValueChange;
	}

	/// <summary>
	/// 値が変化した際の反映処理です。
	/// </summary>
	/// <param name="sliderValue">スライダーの値</param>
	void OnValueChange(float sliderValue) {
		// Example: a slider value of 0.4 over the range 10–60 writes 10 + 50*0.4 = 30.
		ValueData valueData = GetValueData();
		// スライダーの値を反映する
		float currentValue = valueData.min + (valueData.max - valueData.min) * sliderValue;

		// FreeValueに反映する
		FreeValue.Set(targetFreeValue, currentValue);
	}

	/// <summary>
	/// 最小値と最大値の値を返します。
	/// </summary>
	/// <returns>最小値と最大値</returns>
	ValueData GetValueData() {
		ValueData valueData;
		valueData.min = 0;
		valueData.max = 0;

		// None takes both bounds from the inspector, MaxOnly reads only the upper bound from
		// FreeValue, and MinAndMax reads both bounds from FreeValue.
		if (useFreeValueType == UseFreeValueType.None) {
			valueData.min = minValue;
			valueData.max = maxValue;
		} else if (useFreeValueType == UseFreeValueType.MaxOnly) {
			valueData.min = minValue;
			valueData.max = FreeValue.Get<float>(maxFreeValue);
		} else if (useFreeValueType == UseFreeValueType.MinAndMax) {
			valueData.min = FreeValue.Get<float>(minFreeValue);
			valueData.max = FreeValue.Get<float>(maxFreeValue);
		}

		return valueData;
	}
}
