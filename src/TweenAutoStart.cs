using UnityEngine;

/// <summary>
/// シーン再開時に自動で再生するUITweenerの目印
/// </summary>
[AddComponentMenu("FU2/UI/Tween Auto Start")]
public class TweenAutoStart : MonoBehaviour
{
}
