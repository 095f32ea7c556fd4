/*
 * Editor-set placeholder mission progress: an invite count, whether an invited friend has played,
 * and a list of mission ids treated as cleared.
 */
using UnityEngine;

[DefineSetting(FileName="ミッションのダミー", Priority=100)]
public class MissionDummyDefine : FU2ScriptableObject<MissionDummyDefine> {
	// 招待人数(DisplayNameはMissionAsset.asset参照)
	[DisplayName("招待人数"), SerializeField]
	public int inviteCount;

	// 課題: 招待した人をプレイさせる
	[DisplayName("招待した人がプレイした"), SerializeField]
	public bool playedInvitedFriend;

	// ここにクリア済みのミッションIDを追加していく
	[DisplayName("クリア済みのミッションID"), SerializeField]
	public string[] clearedMissionIds = new string[0];

	public void Initialize() {
	}
}
