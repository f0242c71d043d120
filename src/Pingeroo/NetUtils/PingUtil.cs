/*
 * Pings a host on a thread-pool task and raises one of two events from that task's thread: the
 * reply on success, or else the status name or the innermost exception message.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace TorlaLia.NetUtils
{
	public class PingUtil
	{
		public static readonly PingUtil Instance = new PingUtil();

		public event Action<System.Net.NetworkInformation.PingReply, EventArgs> PingReply;
		public event Action<string, EventArgs> PingFailed;

		public void Ping(string host, int timeout)
		{
			Task.Run(() =>
			{
				try
				{
					using var ping = new Ping();
					// The timeout is taken in seconds, so 5 becomes 5000 ms.
					var reply = ping.Send(host, timeout * 1000, new byte[32], new PingOptions());
					if (reply.Status == IPStatus.Success)
						PingReply?.Invoke(reply, EventArgs.Empty);
					else
						PingFailed?.Invoke(reply.Status.ToString(), EventArgs.Empty);
				}
				catch (PingException ex)
				{
					Exception inner = ex;
					while (inner.InnerException != null)
						inner = inner.InnerException;
					PingFailed?.Invoke(inner.Message, EventArgs.Empty);
				}
			});
		}
	}
}
