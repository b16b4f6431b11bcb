// Stand-in for the Unity engine's WWW: a real HTTP GET of its URL through HttpClient, which goes
// through HttpClient.DefaultProxy as the device's proxy setting. A coroutine that yields it resumes
// once the answer is in (see Engine).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly HttpClient m_Client = new HttpClient();
		readonly Task<string> m_Request;

		public WWW(string url)
		{
			m_Client.Timeout = TimeSpan.FromSeconds(10);
			m_Request = m_Client.GetStringAsync(url);
		}

		public bool isDone
		{
			get { return m_Request.IsCompleted; }
		}

		// Null on success, else the reason.
		public string error
		{
			get
			{
				if (!isDone || m_Request.IsCompletedSuccessfully)
					return null;
				return m_Request.IsCanceled ? "the request timed out" : m_Request.Exception.GetBaseException().Message;
			}
		}

		public string text
		{
			get { return m_Request.IsCompletedSuccessfully ? m_Request.Result : ""; }
		}

		public void Dispose()
		{
			m_Client.Dispose();
		}
	}
}
