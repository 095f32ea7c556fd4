/// <summary>
/// EventObjectのヘルプへのリンク. Empty means no link.
/// </summary>
public interface IEventHelpBrowser
{
	string HelpBrowser { get; }
}
