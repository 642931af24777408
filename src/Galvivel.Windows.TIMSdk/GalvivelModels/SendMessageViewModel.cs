/*
 * Builds an outgoing message from one text string and a sender id. The constructor takes the
 * current local time as a Unix timestamp and copies that value into the server time as well. It
 * then wraps the text in a list holding exactly one element.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Galvivel.Windows.TIMSdk.Util;
using System;
using System.Collections.Generic;

namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	public class SendMessageViewModel
	{
		public List<Message_elem_array> message_elem_array { get; set; }

		public long message_client_time { get; set; }
		public string message_sender { get; set; }
		public long message_server_time { get; set; }

		public SendMessageViewModel(string text, string sender)
		{
			DateTime t = DateTime.Now;
			message_client_time = Tools.ConvertToUnixTimestamp<long>(t);
			message_server_time = message_client_time;
			message_elem_array = new List<Message_elem_array>() {
				new Message_elem_array (
					text
				)
			};
			message_sender = sender;
		}
	}

	public class Message_elem_array
	{
		public Message_elem_array(string text)
		{
			text_elem_content = text;
		}
		/// <summary>
		/// The constructor never sets elem_type, so it keeps the enum default 0, which is
		/// kTIMElem_Text, the first TIMElemType member.
		/// </summary>
		public TIMElemType elem_type { get; set; }
		public string text_elem_content { get; set; }
	}
}
