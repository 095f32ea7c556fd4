/*
 * Drives an on-screen arrow that points from a fixed screen spot toward a target object. OnStart
 * records the marker's screen position once through camera2d. Each LateUpdate turns that point
 * into a world point through camera3d, rotates rotateObject about z toward the target and writes
 * the distance along one axis into the active label. RotateStart stores the target and its
 * MarkerShowId as currentIndex, sets the icon and shows only that ShowObject set before enabling
 * the marker. RotateStop clears the target and hides the marker.
 */
using UnityEngine;

using System;

public class GameMarker : FU2Behaviour
{
	#region SHOWOBJECT

	/// <summary>
	/// ShowObject
	/// </summary>
	[Serializable]
	public class ShowObject
	{
		/// <summary>
		/// 距離の表示ラベル
		/// </summary>
		[DisplayName("距離を表示するラベル")]
		public UILabel distanceLabel;

		/// <summary>
		/// アイコンのテクスチャ
		/// </summary>
		[DisallowNullOrEmpty]
		[DisplayName("アイコンのオブジェクト")]
		public UITexture iconTexture;

		/// <summary>
		/// 背景
		/// </summary>
		[DisallowNullOrEmpty]
		[DisplayName("回転する背景")]
		public GameObject background;
	}

	#endregion

	#region FIELD

	//-- parameter --

	/// <summary>
	/// 位置を確定するカメラ
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("マーカーを表示するカメラ")]
	[SerializeField]
	private Camera camera2d = null;

	/// <summary>
	/// 向きを確定するカメラ
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("向く対象を表示するカメラ")]
	[SerializeField]
	private Camera camera3d = null;

	/// <summary>
	/// 回転させるオブジェクト
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("回転させるオブジェクト")]
	[SerializeField]
	private Transform rotateObject = null;

	/// <summary>
	/// 距離を計算する方向
	/// </summary>
	[SerializeField]
	[DrawBoolList("横方向", "縦方向")]
	[DisplayName("距離を計算する方向")]
	private bool distanceHorizontal = true;

	/// <summary>
	/// 表示するオブジェクト群
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("表示するオブジェクト")]
	[SerializeField]
	private ShowObject[] showObjects = new ShowObject[0];


	//-- content --

	/// <summary>
	/// 発射位置
	/// </summary>
	private Vector3 screenPosition = Vector3.zero;

	/// <summary>
	/// 発射位置
	/// </summary>
	private Vector3 worldPosition = Vector3.zero;

	/// <summary>
	/// 表示のインデックス
	/// </summary>
	private int currentIndex = -1;

	/// <summary>
	/// 目的地情報
	/// </summary>
	private IGameMakerObject target = null;

	#endregion

	#region PROPERTY

	/// <summary>
	/// スポーン位置
	/// </summary>
	public Vector3 WorldPosition
	{
		get { return this.worldPosition; }
	}

	#endregion

	#region INITIALIZE

	/// <summary>
	/// 開始
	/// </summary>
	protected override void OnStart()
	{
		// Captured only once, so every later LateUpdate anchors the arrow at this same screen
		// point even if the marker's transform moves afterwards.
		this.screenPosition = this.camera2d.WorldToScreenPoint(this.transform.position);
	}

	/// <summary>
	/// 開始
	/// </summary>
	protected override void OnSuspend()
	{
		this.RotateStop();
	}

	#endregion

	#region UPDATE

	/// <summary>
	/// アップデート
	/// </summary>
	private void LateUpdate()
	{
		// The cast to MonoBehaviour makes the comparison use Unity's null check, so a destroyed
		// target counts as null even though the interface reference is still set; a target that is
		// not a MonoBehaviour also counts as null.
		if (this.target == null || (this.target as MonoBehaviour) == null)
		{
			this.RotateStop();
			return;
		}

		Vector3 targetPos = this.target.WorldPosition;
		// Recomputed every frame because camera3d can move while the stored screen point stays
		// fixed.
		this.worldPosition = this.camera3d.ScreenToWorldPoint(this.screenPosition);

		// 回転させる
		Vector3 distance = targetPos - this.worldPosition;
		Vector3 eulerAngle = Vector3.zero;
		// Atan2 measures from the +x axis: a target directly above, offset (0, 5), gives 90
		// degrees; one to the left, offset (-5, 0), gives 180.
		eulerAngle.z = Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg;
		this.rotateObject.localEulerAngles = eulerAngle;

		// 距離を表示する (1m 単位で切り捨て)
		if (this.showObjects[this.currentIndex].distanceLabel != null)
		{
			float dist = 0.0f;
			if (this.distanceHorizontal == true)
			{
				// Only one axis is measured: a target at x 12.7 and a marker at x 3.2 give 9.5,
				// which FloorToInt shows as "9m".
				dist = Mathf.Abs(targetPos.x - this.worldPosition.x);
			}
			else
			{
				dist = Mathf.Abs(targetPos.y - this.worldPosition.y);
			}

			this.showObjects[this.currentIndex].distanceLabel.text = Mathf.FloorToInt(dist) + "m";
		}
	}

	#endregion

	#region FUNCTION

	/// <summary>
	/// 回転の開始
	/// </summary>
	public void RotateStart(IGameMakerObject target)
	{
		// ChangeMarker calls this every frame, so a repeated target returns here without resetting
		// textures and active states.
		if (this.target == target)
		{
			return;
		}

		// An out-of-range show id is ignored entirely, and any previous target stays in place.
		if (this.showObjects.Length <= target.MarkerShowId)
		{
			return;
		}

		// 表示情報
		this.target = target;
		this.currentIndex = target.MarkerShowId;

		// アイコンテクスチャ
		if (this.target.MarkerIcon != null)
		{
			this.showObjects[this.currentIndex].iconTexture.mainTexture = this.target.MarkerIcon;
		}
		else
		{
			this.showObjects[this.currentIndex].iconTexture.mainTexture = null;
		}

		// オブジェクト
		for (int i = 0; i < this.showObjects.Length; i++)
		{
			if (this.showObjects[i].distanceLabel != null)
			{
				// GameObjects are compared rather than indices, so an object shared by several
				// sets stays active when any of those sets is the current one.
				this.showObjects[i].distanceLabel.gameObject.SetActive(this.showObjects[this.currentIndex].distanceLabel != null && this.showObjects[i].distanceLabel.gameObject == this.showObjects[this.currentIndex].distanceLabel.gameObject);
			}
			this.showObjects[i].iconTexture.gameObject.SetActive(this.showObjects[i].iconTexture.gameObject == this.showObjects[this.currentIndex].iconTexture.gameObject);
			this.showObjects[i].background.SetActive(this.showObjects[i].background == this.showObjects[this.currentIndex].background);
		}
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// 回転の停止
	/// </summary>
	public void RotateStop()
	{
		// The guard also keeps currentIndex -1 from being used when no target was ever set, so
		// LateUpdate and ChangeMarker can call this every frame.
		if (this.target != null)
		{
			this.target = null;
			this.showObjects[this.currentIndex].iconTexture.mainTexture = null;
			this.gameObject.SetActive(false);
		}
	}
	#endregion

}
