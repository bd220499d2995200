using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace peldador.Analytics
{
	/// <summary>
	/// Posts each event as a JSON object (eventName, version, parameters) to a web service, one
	/// request per event, run as a coroutine by the host that started the plugin.
	/// </summary>
	public class RemoteJSONPlugin : IAnalyticsPlugin
	{
		private static readonly HttpClient sHttpClient = new HttpClient();

		private string mUrl;
		private Func<IEnumerator, Coroutine> mStartCoroutine;
		private float mVersion;

		/// <summary>
		/// Raised with a description when a request fails or the service answers with an error.
		/// </summary>
		public event Action<string> OnError;

		public RemoteJSONPlugin(string url, Func<IEnumerator, Coroutine> startCoroutine, float version)
		{
			mUrl = url;
			mStartCoroutine = startCoroutine;
			mVersion = version;
		}

		public void LogEvent(string eventName)
		{
			Send(eventName, new Dictionary<string, string>());
		}

		public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
		{
			Send(eventName, parameters);
		}

		private void Send(string eventName, Dictionary<string, string> parameters)
		{
			var body = new Dictionary<string, object>();
			body.Add("eventName", eventName);
			body.Add("version", mVersion);
			body.Add("parameters", parameters);

			// A null coroutine means the host is gone; the event is dropped.
			mStartCoroutine(Post(JsonSerializer.Serialize(body)));
		}

		private IEnumerator Post(string json)
		{
			Task<HttpResponseMessage> request = sHttpClient.PostAsync(mUrl, new StringContent(json, Encoding.UTF8, "application/json"));
			while (!request.IsCompleted)
			{
				yield return null;
			}

			if (request.IsFaulted || request.IsCanceled)
			{
				RaiseError(request.IsFaulted ? request.Exception.GetBaseException().Message : "Request cancelled");
			}
			else
			{
				using (HttpResponseMessage response = request.Result)
				{
					if (!response.IsSuccessStatusCode)
					{
						RaiseError("HTTP " + (int)response.StatusCode);
					}
				}
			}
		}

		private void RaiseError(string error)
		{
			if (OnError != null)
			{
				OnError(error);
			}
		}
	}
}
