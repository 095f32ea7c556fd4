/*
 * Lists the mission kinds as an enum of 41 members, valued 0 to 40 in declaration order. Each
 * member's Tooltip text says what its numbered arguments mean. Most members also carry a
 * DisplayName label; the six without one have tooltips that name another member instead.
 */
using System.ComponentModel;
using UnityEngine;

public enum MissionType
{
    [Tooltip("第1引数:飛距離")]
    [DisplayName("1プレイ中に○m進む")]
    RunDistance,

    [Tooltip("第1引数:飛距離")]
    [DisplayName("累計○ｍ進む")]
    RunDistanceTotal,

    [Tooltip("第1引数:収集写真集数")]
    [DisplayName("プレイ中の写真集○冊集める")]
    CollectBookNum,

    [Tooltip("第1引数:収集写真集数")]
    [DisplayName("累計写真集○冊集める")]
    CollectBookTotal,

    [Tooltip("第1引数:収集コイン数")]
    [DisplayName("1プレイ中のコイン○枚集める")]
    CollectCoinNum,

    [Tooltip("第1引数:収集コイン数")]
    [DisplayName("累計コイン○枚集める")]
    CollectCoinTotal,

    /// <summary>
    /// The argument count varies: the first argument is the count and every later one is an item
    /// ID, so one mission can cover several items.
    /// </summary>
    [Tooltip("第1引数:個数\n第2引数以降:アイテムID")]
    [DisplayName("1プレイ中に指定したアイテムを○個集める")]
    CollectChocobi,

    [Tooltip("第1引数:個数\n第2引数以降:アイテムID")]
    [DisplayName("指定したアイテムを累計○個集める")]
    CollectChocobiTotal,

    /// <summary>
    /// Has no DisplayName; its tooltip points to HitSpecifiedGroupObstacleTotal, the general
    /// group-based form.
    /// </summary>
    [Tooltip("旧：合計○回の「おなかま」に当たる\nHitSpecifiedGroupObstacleTotal")]
    HitNakamaTotal,

    [Tooltip("旧：合計○回の「レアキャラ」に当たる\nHitSpecifiedGroupObstacleTotal")]
    HitRareCharactorTotal,

    /// <summary>
    /// Takes exactly two arguments with a single obstacle ID second, unlike
    /// HitSpecifiedObstacleTotal, which accepts IDs from the second argument on.
    /// </summary>
    [Tooltip("第1引数:衝突回数\n第2引数:障害物ID")]
    [DisplayName("特定の障害物に○回当たる")]
    HitSpecifiedObstacleNum,

    [Tooltip("第1引数：衝突回数\n第2引数以降：障害物ID")]
    [DisplayName("特定の障害物に合計○回当たる")]
    HitSpecifiedObstacleTotal,

    [Tooltip("第1引数：衝突回数\n第2引数以降：障害物グループID")]
    [DisplayName("特定グループの障害物に○回当たる")]
    HitSpecifiedGroupObstacleNum,

    [Tooltip("第1引数：衝突回数\n第2引数以降：障害物ID")]
    [DisplayName("複数の障害物に○回づつ当たる")]
    HitObstacleMultiple,

    /// <summary>
    /// Its tooltip says it takes no arguments, as do the tooltips of PlayedInvitedFriend,
    /// UseAllAccesory, FinishedTutorial and PurchasedGoodChildSeal.
    /// </summary>
    [Tooltip("引数は必要ありません。")]
    [DisplayName("カンチョーでMAXをだせ")]
    KanchoMax,

    [Tooltip("第1引数：コンボ数")]
    [DisplayName("○コンボ突破")]
    ComboBreak,

    /// <summary>
    /// Its tooltip names the reach count without the first-argument label that the other counting
    /// missions use.
    /// </summary>
    [Tooltip("ボーナスエリア到達回数")]
    [DisplayName("1プレイ中のボーナスエリアに○回到達")]
    BonusAreaNum,

    [Tooltip("第1引数：プレイ回数")]
    [DisplayName("合計プレイ回数")]
    PlayTotal,

    [Tooltip("第1引数：ベストスコア更新回数")]
    [DisplayName("ベストスコア更新○回目")]
    BestScoreUpdateCount,

    [Tooltip("第1引数：追い越した友だち数")]
    [DisplayName("追い越しフレンド数")]
    PassingFriendNum,

    [Tooltip("第1引数：追い越した友だち数")]
    [DisplayName("累計追い越しフレンド数")]
    PassingFriendTotal,

    [Tooltip("第1引数：順位")]
    [DisplayName("○位以内にランクイン")]
    RankIn,

    [Tooltip("旧：○回他ユーザーしんちゃんに当たる\nHitSpecifiedObstacleNum")]
    HitFriendNum,

    [Tooltip("旧：累計○回他ユーザーしんちゃんに当たる\nHitSpecifiedObstacleTotal")]
    HitFriendTotal,

    [Tooltip("旧：初招待\nInviteFriendNum")]
    FirstInvite,

    [Tooltip("引数は必要ありません。")]
    [DisplayName("招待された人がプレイ")]
    PlayedInvitedFriend,

    [Tooltip("第1引数：招待した人数")]
    [DisplayName("○人を招待")]
    InviteFriendNum,

    /// <summary>
    /// Takes two arguments: first a costume ID, then the level that costume must reach.
    /// </summary>
    [Tooltip("第1引数：コスチュームID\n第2引数：レベル")]
    [DisplayName("○コスチュームが×レベル到達")]
    ReachedCostumeLevel,

    [Tooltip("第1引数：開放したコスチューム数")]
    [DisplayName("コスチューム○個開放")]
    UnlockedCostume,

    [Tooltip("第1引数：おなかまレベル")]
    [DisplayName("「おなかま」○レベル到達")]
    ReachedFriendLevel,

    [Tooltip("旧：初アイテム利用\nUseAccesoryTotal")]
    FirstUseAccesory,

    [Tooltip("引数は必要ありません。")]
    [DisplayName("全部アイテム同時利用")]
    UseAllAccesory,

    [Tooltip("第1引数：アイテム使用回数")]
    [DisplayName("累計アイテム利用回数")]
    UseAccesoryTotal,

    [Tooltip("引数は必要ありません。")]
    [DisplayName("チュートリアル全て確認")]
    FinishedTutorial,

    [Tooltip("第1引数：仲良し度レベル")]
    [DisplayName("「仲良し度」○レベル到達")]
    ReachedNakayoshiLevel,

    [Tooltip("第1引数：ハート数")]
    [DisplayName("累計贈ったハート回数")]
    PresentHeartTotal,

    [Tooltip("第1引数：ハート数")]
    [DisplayName("累計贈られたハート回数")]
    PresentedHeartTotal,

    [Tooltip("引数は必要ありません。")]
    [DisplayName("良い子シールの購入")]
    PurchasedGoodChildSeal,

    /// <summary>
    /// Declared after PurchasedGoodChildSeal, so its value is 38 rather than sitting next to
    /// HitSpecifiedGroupObstacleNum at 12. If these values are stored, inserting any member earlier
    /// would shift this value and every later one.
    /// </summary>
    [Tooltip("第1引数：衝突回数\n第2引数以降：障害物グループID")]
    [DisplayName("特定グループの障害物に累計○回当たる")]
    HitSpecifiedGroupObstacleTotal,

    [Tooltip("第1引数:スコア")]
    [DisplayName("1プレイでスコア○○○以上獲得")]
    Score,

    [Tooltip("第1引数:スコア")]
    [DisplayName("累計スコア○○○以上獲得")]
    ScoreTotal,
}
