/*
 * Request body listing mail sequence numbers to open. It is built either from a caller's list or,
 * with the int constructor, as a one-entry list holding that id.
 */
using System.Collections.Generic;

public class APIReqOpenReceiveMailList : APIRequest
{
    public List<MailList> mail_list;

	public APIReqOpenReceiveMailList( List<MailList> _mail_list )
	{
		mail_list = _mail_list;
	}

	public APIReqOpenReceiveMailList( int _messageId )
	{
		if ( mail_list == null )
		{
			mail_list = new List<MailList>();
		}

		MailList m = new MailList();
		m.mail_seq = _messageId;

		mail_list.Add( m );
	}

    public class MailList
    {
        public int mail_seq;
    }
}
