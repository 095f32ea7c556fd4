/// <summary>
/// EventObjectの説明
/// </summary>
public interface IEventDescription
{
	string Description { get; }
}
