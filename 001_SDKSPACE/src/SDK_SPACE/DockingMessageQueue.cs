/*
 * Thread-safe FIFO: any thread can AppendMessage, and RunMessages drains it in order through a
 * callback.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace SDK_SPACE {
	public class DockingMessageQueue
	{
		public Queue<CMessage> m_dqMessageQueue = new Queue<CMessage> ();

		public void AppendMessage( CMessage pMsg )
		{
			lock ( m_dqMessageQueue )
			{
				m_dqMessageQueue.Enqueue ( pMsg );
			}
		}
		
		const int MAX_MSG_PER_FRAME = 1000;
		
		public void RunMessages (Action<CMessage> ExecuteMessage)
		{
			int count = 0;
			while (true)
			{
				CMessage message = default(CMessage);
				bool hasMessage = false;
				// Only the dequeue is locked; ExecuteMessage runs unlocked, so appends from other
				// threads are not blocked.
				lock ( m_dqMessageQueue )
				{
					if ( m_dqMessageQueue.Count > 0 )
					{
						message = m_dqMessageQueue.Dequeue ();
						hasMessage = true;
					}
				}
				if ( hasMessage )
				{
					ExecuteMessage (message);
					// At most 1001 messages run per call, because the count is raised before the
					// check; the rest wait for the next call.
					if (++count > MAX_MSG_PER_FRAME)
					{
						break;
					}
				}
				else
					break;
			}
			
		}
	
	}
}
