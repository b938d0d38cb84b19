// Stand-in for UnityEngine.WWW: an HTTP GET made through .NET; a coroutine yielding it resumes once
// it is done (the frame waits for the answer, so runs do not depend on network timing).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

	public sealed class WWW {
		static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> _request;

		public WWW(string url) {
			_request = Get(url);
		}

		public bool isDone { get { return _request.IsCompleted; } }

		/// <summary>Waits for the answer (or its failure); true then.</summary>
		internal bool WaitDone() {
			((IAsyncResult)_request).AsyncWaitHandle.WaitOne();
			return true;
		}

		/// <summary>The response body once done; empty until then or on failure.</summary>
		public string text { get { return isDone && error == null ? _request.Result : ""; } }

		/// <summary>Null on success, otherwise what went wrong.</summary>
		public string error {
			get {
				if (!isDone || !_request.IsFaulted) {
					return null;
				}
				Exception e = _request.Exception.GetBaseException();
				return e.Message;
			}
		}

		static async Task<string> Get(string url) {
			using (HttpResponseMessage response = await _client.GetAsync(url).ConfigureAwait(false)) {
				if (!response.IsSuccessStatusCode) {
					throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				}
				return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
			}
		}
	}
}
