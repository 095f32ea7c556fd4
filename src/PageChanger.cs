using UnityEngine;

/// <summary>
/// ページ切替を制御するクラスです。
/// </summary>
[AddComponentMenu("FU2/Controller/Page Changer")]
public class PageChanger : FU2Behaviour {

	/// <summary>
	/// ページ数の変化方法を表す列挙型です。
	/// </summary>
	public enum ChangeType {
		/// <summary>
		/// +1
		/// </summary>
		[DisplayName("+1")]
		Increment,
		/// <summary>
		/// -1
		/// </summary>
		[DisplayName("-1")]
		Decrement,
		/// <summary>
		/// 最小まで移動
		/// </summary>
		[DisplayName("最小まで移動")]
		SkipMin,
		/// <summary>
		/// 最大まで移動
		/// </summary>
		[DisplayName("最大まで移動")]
		SkipMax,
		/// <summary>
		/// 入力
		/// </summary>
		[DisplayName("入力")]
		Input,
	}

	/// <summary>
	/// 現在のページ数を表示するラベルです。
	/// </summary>
	[SerializeField]
	[DisplayName("現在ページ数ラベル")]
	[Tooltip("現在のページ数を表示するUILabelを設定します。")]
	UILabel currentPageLabel;
	/// <summary>
	/// 最大ページ数を表示するラベルです。
	/// </summary>
	[SerializeField]
	[DisplayName("最大ページ数ラベル")]
	[Tooltip("最大のページ数を表示するUILabelを設定します。")]
	UILabel maxPageLabel;
	/// <summary>
	/// ページ変更時のイベントを受け取るオブジェクトです。
	/// </summary>
	[SerializeField]
	[DisplayName("イベント受信対象")]
	[Tooltip("ページ変更時のイベントを受け取るオブジェクトを設定します。")]
	GameObject receiver;
	/// <summary>
	/// ページ変更時のイベントのメソッド名です。
	/// </summary>
	/// <remarks>
	/// メソッドは(int ページ数）の形式でページ数を受け取るように設計してください。
	/// ページ数は1始まりではなく、0始まりであることに注意してください。
	/// </remarks>
	[SerializeField]
	[Tooltip("ページ変更時のイベントの関数名を設定します。")]
	[DisplayName("関数名")]
	string functionName = "OnChangePage";

	/// <summary>
	/// 操作できるページ変化オブジェクトのリストです。
	/// </summary>
	EventPageChange[] pageChanges;
	/// <summary>
	/// 現在の表示ページのページ数です。
	/// </summary>
	int currentPage;
	/// <summary>
	/// 最大のページ数です。
	/// </summary>
	int maxPage = 1;
	/// <summary>
	/// 1ページに表示するコンテンツの数です。
	/// </summary>
	int contentsNumPerPage = 1;
	/// <summary>
	/// コンテンツの数です。
	/// </summary>
	int contentsMax = 0;

	/// <summary>
	/// 開始処理です。
	/// </summary>
	protected override void OnStart() {

		// ページ切替オブジェクトを取得する
		pageChanges = GetComponentsInChildren<EventPageChange>();
		// Every child button is pointed at this object so its presses come back here; buttons
		// added after OnStart are not wired and are not enabled or disabled.
		for (int i = 0, max = pageChanges.Length; i < max; i++) {
			pageChanges[i].receiver = gameObject;
		}

		// ページ移動をする
		ChangePage(null);
	}

	/// <summary>
	/// UIを中断するときの処理です。
	/// </summary>
	protected override void OnSuspend() {
		// These restore the same values the fields start with, so the next show begins on page 0
		// with no content.
		currentPage = 0;
		maxPage = 1;
		contentsNumPerPage = 1;
		contentsMax = 0;
	}

	/// <summary>
	/// ページを切り替えます。
	/// </summary>
	/// <param name="pageChange">ページ切り替えボタン</param>
	private void ChangePage(EventPageChange pageChange) {
		// A null argument only refreshes buttons, labels and the receiver without moving, as
		// OnStart and SetContents do.
		if (pageChange != null) {
			int addValue = 0;
			switch (pageChange.ChangeType) {
			case ChangeType.SkipMax:
				// Skipping by the whole content count always overshoots, so the clamp below lands
				// on the last page; SkipMin lands on page 0 the same way.
				addValue = contentsMax;
				break;
			case ChangeType.SkipMin:
				addValue = -contentsMax;
				break;
			default:
				addValue = pageChange.AddValue;
				break;
			}

			// ページ数を変更する
			currentPage = Mathf.Clamp(currentPage + addValue, 0, maxPage - 1);
		}

		// ページ切り替えボタンの有効化判定
		for (int i = 0, max = pageChanges.Length; i < max; i++) {
			// Buttons with isPlusButton false move backward and are disabled on the first page;
			// the others are disabled on the last page. With one page both kinds are off.
			bool isEnable = true;
			// コンテンツが0の場合はボタン全部無効
			if (contentsMax == 0) {
				isEnable = false;
			}

			// 最初のページあるいは最後のページならボタンを押せなくする
			if (!pageChanges[i].isPlusButton && IsFirstPage) {
				isEnable = false;
			} else if (pageChanges[i].isPlusButton && IsLastPage) {
				isEnable = false;
			}

			pageChanges[i].SetEnable(isEnable);
		}

		// 現在ページ数ラベルに反映する
		if (currentPageLabel != null) {
			// The label shows pages from 1, while currentPage is 0-based.
			currentPageLabel.text = (currentPage + 1).ToString();
		}
		// 最大ページ数ラベルラベルに反映する
		if (maxPageLabel != null) {
			maxPageLabel.text = maxPage.ToString();
		}
		// イベント通知を受けるオブジェクトがあれば通知
		if (receiver != null && !string.IsNullOrEmpty(functionName)) {
			// The receiver gets the index of the first item on the page, not the page number: page
			// 2 with 10 per page sends 20.
			receiver.SendMessage(functionName, currentPage * contentsNumPerPage, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// コンテンツの数を設定します。
	/// </summary>
	/// <param name="max">コンテンツの総数</param>
	/// <param name="numPerPage">1ページに表示するコンテンツの数</param>
	public void SetContents(int max, int numPerPage) {

		this.currentPage = 0;
		this.contentsMax = max;
		this.contentsNumPerPage = numPerPage;
		// For example 25 items at 10 per page give 3 pages. With 0 items maxPage is 0, so the
		// clamp range becomes 0 to -1.
		this.maxPage = Mathf.CeilToInt((float)max / numPerPage);

		// ページ移動を行わずに更新する
		ChangePage(null);
	}

	/// <summary>
	/// 最初のページであるかどうかを表します。
	/// </summary>
	public bool IsFirstPage {
		get {
			return currentPage == 0;
		}
	}

	/// <summary>
	/// 最後のページであるかどうかを表します。
	/// </summary>
	public bool IsLastPage {
		get {
			// With maxPage 0 this is never true, so the zero-content check in ChangePage is what
			// disables forward buttons.
			return currentPage == maxPage - 1;
		}
	}
}
