/*
 * Stand-in for the engine's WWW: performs the request for real over HTTP on a background task
 * (GET, or POST when there is a body). isDone turns true when it ends; error is null on success,
 * else the failure or "<status> <reason>" for a non-2xx answer; text is the body.
 * A coroutine can yield it.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient client = new HttpClient();

		volatile bool done;
		string body = "";
		string failure;

		public WWW(string url) : this(url, null) {
		}

		public WWW(string url, byte[] postData) {
			this.url = url;
			Task.Run(() => Fetch(postData));
		}

		public string url { get; private set; }

		public bool isDone {
			get { return done; }
		}

		public string text {
			get { return done ? body : ""; }
		}

		public string error {
			get { return done ? failure : null; }
		}

		async Task Fetch(byte[] postData) {
			try {
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) {
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage response = await client.SendAsync(request)) {
					body = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) {
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				failure = e.Message;
			} finally {
				done = true;
			}
		}
	}
}
