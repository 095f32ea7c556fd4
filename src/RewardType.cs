using System.ComponentModel;

/// <summary>
/// リワードアイテムの種類
/// </summary>
public enum RewardType
{
    /// <summary>
    /// DisplayName holds the label text for each reward kind.
    /// </summary>
    [DisplayName("アイテム")]
    Item, // おやつ

    [DisplayName("シール")]
    Seal, // おやつシール

    [DisplayName("ハート")]
    Heart, // ハート

    [DisplayName("コイン")]
    Coin,  // コイン

    [DisplayName("障害物")]
    Obstacle, // 障害物
}
