/// <summary>
/// Four ranking members valued 0 to 3; appending new members keeps these values unchanged.
/// </summary>
public enum RankingType
{
    // イベントとか増える可能性あるから、
    // あえて1イベントずつ名前をつける
    Weekly,
    LastWeekly,
    Event,
    LastEvent,
}
