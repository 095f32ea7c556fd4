using UnityEngine;

/// <summary>
/// チェックボタン・ラジオボタンの1つ
/// 親のToggleGroupに登録され、変化をToggleGroupに知らせる
/// </summary>
[AddComponentMenu("FU2/Controller/Toggle Object")]
public class ToggleObject : FU2Behaviour
{
	[DisplayName("チェック状態")]
	[SerializeField]
	bool isChecked = false;

	[DisplayName("チェック時に表示")]
	[SerializeField]
	GameObject checkedObject;

	[DisplayName("未チェック時に表示")]
	[SerializeField]
	GameObject uncheckedObject;

	ToggleGroup group;

	public bool IsChecked
	{
		get { return isChecked; }
		set
		{
			if (isChecked == value) return;
			// The group may refuse a check past its limit.
			if (group != null && !group.IsToggleChanged(this, value)) return;
			isChecked = value;
			UpdateView();
			if (group != null) group.OnToggleChanged(this);
		}
	}

	// Start: a copy made by Instantiate is put under its group only after Awake
	protected override void OnStart()
	{
		group = Utility.FindParentComponent<ToggleGroup>(transform);
		if (group != null) group.Add(this);
		UpdateView();
	}

	void OnDestroy()
	{
		if (group != null) group.Remove(this);
	}

	/// <summary>タップでチェックを切り替える</summary>
	void OnClick()
	{
		IsChecked = !IsChecked;
	}

	void UpdateView()
	{
		if (checkedObject != null) checkedObject.SetActive(isChecked);
		if (uncheckedObject != null) uncheckedObject.SetActive(!isChecked);
	}
}
