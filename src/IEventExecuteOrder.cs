/// <summary>
/// EventObjectの実行順序
/// </summary>
public interface IEventExecuteOrder
{
	int ExecuteOrder { get; }
}
