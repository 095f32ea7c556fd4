using UnityEngine;

/// <summary>
/// DuplicateDragの複製を置く親。複製元のレイヤーを描くUIカメラに付ける
/// </summary>
[AddComponentMenu("FU2/Controller/Duplicate Drag Camera")]
public class DuplicateDragCamera : MonoBehaviour
{
	[SerializeField]
	[DisplayName("複製の親")]
	private Transform targetParent = null;

	public Transform TargetParent
	{
		get { return targetParent; }
	}
}
