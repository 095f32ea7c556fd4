/*
 * Coordinates a list of ToggleObjects kept through Add and Remove. Before a toggle is checked,
 * IsToggleChanged can refuse it when a check-button group would go over its limit. After a change,
 * OnToggleChanged unchecks the others in radio mode, recounts the checked toggles, writes the
 * count to a FreeValue and notifies the receiver. Both methods do nothing while this component is
 * disabled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ラジオボタンとチェックボタンの制御を制御します。
/// </summary>
[AddComponentMenu("FU2/Controller/Toggle Group")]
public class ToggleGroup : FU2Behaviour {

	[DisplayName("トグル形式")]
	[SerializeField]
	[DrawBoolList("チェックボタン (複数選択可能)", "ラジオボタン (複数選択不可能)")]
	bool multipleSelect;
	/// <summary>
	/// Used only in check-button mode; zero or less means there is no limit.
	/// </summary>
	[SerializeField]
	[DisplayName("選択可能な個数")]
	[ShowIfProperty("multipleSelect", true)]
	[Tooltip("0以下で無限に選択可能になります。")]
	int multipleCount;

	[SerializeField]
	[DisplayName("変更の受け取り先")]
	[DrawSeparator(false)]
	GameObject eventReceiver;

	/// <summary>
	/// 最後に変化したトグルボタンです。
	/// </summary>
	ToggleObject lastToggle;

	/// <summary>
	/// チェック数のFreeValueのキーの名前です。
	/// </summary>
	[DisplayName("チェック数のFreeValue")]
	[DrawStringList(typeof(FreeValueDefine), "GetIntNames", " ")]
	[SerializeField]
	string freeValueKey = " ";

	/// <summary>
	/// 選択しているトグルボタンの数
	/// </summary>
	int selectedCount = 0;

	[SerializeField]
	[Tooltip("引数にはToggleGroupが入ります。")]
	[DisplayName("チェック限界の関数名")]
	string limitFunction = string.Empty;
	[SerializeField]
	[Tooltip("引数にはToggleGroupが入ります。")]
	[DisplayName("チェック変更の関数名")]
	string checkFunction = string.Empty;

	/// <summary>
	/// 登録されているObjectの一覧です。
	/// </summary>
	List<ToggleObject> children = new List<ToggleObject>();

	/// <summary>
	/// 登録したToggleObjectの一覧を返します。
	/// </summary>
	public ToggleObject[] Children {
		get { 
			// Returns a new array, so changes to it do not touch the stored list.
			return children.ToArray(); 
		}
	}

	/// <summary>
	/// 最後に変化したToggleObjectを返します。
	/// </summary>
	public ToggleObject LastToggle {
		get { 
			return lastToggle; 
		}
	}

	/// <summary>
	/// 選択している個数を返します。
	/// </summary>
	public int SelectedCount {
		get {
			return selectedCount;
		}
	}

	public void Add(ToggleObject toggle) {
		children.Add(toggle);
	}

	public void Remove(ToggleObject toggle) {
		children.Remove(toggle);
	}

	/// <summary>
	/// トグルの状態が変化する直前に通知されます。
	/// </summary>
	/// <param name="toggle">変化したTosggleObject</param>
	/// <param name="check">チェックにするかどうか</param>
	/// <returns>このままチェック状態にしてよいかどうか</returns>
	public bool IsToggleChanged(ToggleObject toggle, bool check) {
		// 自分が有効化されていない場合は、何もしない
		if (!enabled) {
			// A disabled group allows every change and does not record the toggle.
			return true;
		}

		lastToggle = toggle;

		// 最大数が設定されているかどうか
		if (multipleSelect && multipleCount > 0 && check) {
			// Counts the checked children plus the toggle about to be checked. With a limit of 2
			// and two already checked, a third brings the count to 3 > 2 and is refused.
			int selectCount = 0;
			foreach (ToggleObject child in children) {
				// The || counts the requesting toggle only once, even when it already reports
				// itself as checked.
				if (child.IsChecked || toggle == child) {
					selectCount++;
				}
				if (selectCount > multipleCount) {
					// チェック限界にかかったら通知する
					if (eventReceiver != null && !string.IsNullOrEmpty(limitFunction)) {
						eventReceiver.SendMessage(limitFunction, this, SendMessageOptions.DontRequireReceiver);
					}
					// Returning false tells the caller not to check the toggle; lastToggle still
					// refers to it.
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// ターゲットのトグルの状態が変化したときに呼び出されます。
	/// </summary>
	/// <param name="toggle">変化したTosggleObject</param>
	public void OnToggleChanged(ToggleObject toggle) {
		// 自分が有効化されていない場合は、何もしない
		if (!enabled) {
			return;
		}

		// ラジオボタンで、オンにした場合、ほかのトグルすべてをオフにする
		if (!multipleSelect && toggle.IsChecked) {
			foreach (ToggleObject child in children) {
				if (child != toggle) {
					// Siblings are unchecked before the recount below, so the count reflects the
					// radio result.
					child.IsChecked = false;
				}
			}
		}

		lastToggle = toggle;

		// 選択している個数を算出する
		selectedCount = 0;
		foreach (ToggleObject child in children) {
			if (child.IsChecked) {
				selectedCount++;
			}
		}

		// FreeValueに登録する
		if (freeValueKey != " ") {
			// A single space is the "none" entry in the inspector list, so no FreeValue is written
			// for it.
			FreeValue.Set(freeValueKey, selectedCount);
		}

		// イベントを通知する
		if (eventReceiver != null && !string.IsNullOrEmpty(checkFunction)) {
			// The receiver gets this group as its argument and can read LastToggle and
			// SelectedCount from it.
			eventReceiver.SendMessage(checkFunction, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
