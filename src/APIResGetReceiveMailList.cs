/// <summary>
/// Response whose SetServerData rebuilds messageList from the returned mail rows, copying sequence,
/// type, value, sender name and priority.
/// </summary>
public class APIResGetReceiveMailList : APIResponse
{
    public ReceiveMailList[] param;

    public override void SetServerData()
    {
        ServerData.messageList.Clear();
		// The list is cleared first, so a null or empty param leaves it empty.
		if( param == null ) return;
		if( param.Length == 0 )	return;
		
        for ( int i = 0;i < param.Length;++i )
        {
            ServerData.MessageObject message = new ServerData.MessageObject();
            message.messageId = param[i].mail_seq;
            message.messageType = ( ServerData.MessageTypes )param[i].mail_type;
            message.num = param[i].mail_value;
            message.displayName = param[i].user_name;
			message.priority = param[i].priority;
            ServerData.messageList.Add ( message );
        }
		
		// Higher priority comes first, then lower messageId. Priorities 3 and 1 put 3 first; two
		// rows at priority 2 with ids 7 and 4 put 4 first.
		ServerData.messageList.Sort ((x, y) => {
			if( x.priority != y.priority ){
				return y.priority - x.priority;
			}
			else{
				return x.messageId - y.messageId;
			}
		});
    }

    public class ReceiveMailList
    {
		public int mail_seq = -1;
        public int mail_type;
        public int mail_value;
        public string user_name;
		public int priority;
    }
}
