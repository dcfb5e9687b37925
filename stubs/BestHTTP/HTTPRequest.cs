// Stands in for BestHTTP's HTTPRequest: sends over System.Net.Http; as an IEnumerator it ends with the request and calls back on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	public class HTTPRequest : IEnumerator
	{
		static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

		readonly OnRequestFinishedDelegate callback;
		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
		Task<HTTPResponse> sending;
		bool finished;

		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }

		public HTTPRequest(Uri uri, HTTPMethods methodType) : this(uri, methodType, null) { }

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback) : this(uri, methodType, true, callback) { }

		/// <summary>
		/// The isKeepAlive argument is dropped in this stub, unlike BestHTTP, which keeps it in the
		/// request's IsKeepAlive.
		/// </summary>
		public HTTPRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			this.callback = callback;
		}

		public Uri Uri { get; }
		public HTTPMethods MethodType { get; }
		public bool UseStreaming { get; set; }
		/// <summary>
		/// DisableCache is only stored here, as this stub has no response cache; BestHTTP reads it
		/// to bypass its cache.
		/// </summary>
		public bool DisableCache { get; set; }
		public int StreamFragmentSize { get; set; } = 4096;
		public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
		public byte[] RawData { get; set; }
		public HTTPResponse Response { get; private set; }
		public HTTPRequestStates State { get; private set; }
		public Exception Exception { get; private set; }
		public bool IsRedirected { get; private set; }

		public void AddHeader(string name, string value)
		{
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public void SetHeader(string name, string value)
		{
			headers.RemoveAll(header => string.Equals(header.Key, name, StringComparison.OrdinalIgnoreCase));
			AddHeader(name, value);
		}

		public void SetRangeHeader(int firstBytePos, int lastBytePos)
		{
			SetHeader("Range", "bytes=" + firstBytePos + "-" + lastBytePos);
		}

		public string DumpHeaders()
		{
			StringBuilder dump = new StringBuilder();
			foreach (KeyValuePair<string, string> header in headers)
				dump.Append(header.Key).Append(": ").Append(header.Value).Append("\r\n");
			return dump.ToString();
		}

		public HTTPRequest Send()
		{
			State = HTTPRequestStates.Processing;
			Interlocked.Increment(ref EngineHost.PendingIO);
			sending = SendAsync();
			HTTPUpdateDelegator.Drive(this);
			return this;
		}

		/// <summary>
		/// With UseStreaming this stub still reads the whole body and calls back only once, after
		/// the body is complete. BestHTTP instead calls back again as fragments arrive, until
		/// IsStreamingFinished.
		/// </summary>
		async Task<HTTPResponse> SendAsync()
		{
			HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
			if (RawData != null)
				message.Content = new ByteArrayContent(RawData);
			foreach (KeyValuePair<string, string> header in headers)
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
					message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
			using (CancellationTokenSource timeout = new CancellationTokenSource(Timeout))
			using (HttpResponseMessage answer = await client.SendAsync(message, timeout.Token).ConfigureAwait(false))
			{
				byte[] body = await answer.Content.ReadAsByteArrayAsync(timeout.Token).ConfigureAwait(false);
				IsRedirected = answer.RequestMessage.RequestUri != Uri;
				return new HTTPResponse(answer, body, UseStreaming ? StreamFragmentSize : 0);
			}
		}

		/// <summary>True while the request is pending; the step that sees it end sets Response/State and calls back once.</summary>
		public bool MoveNext()
		{
			if (sending == null || finished)
				return false;
			if (!sending.IsCompleted)
				return true;
			finished = true;
			// Pending until the frame loop sees it end, so the host never takes a finished, unhandled request for a wait.
			Interlocked.Decrement(ref EngineHost.PendingIO);
			if (sending.IsCompletedSuccessfully)
			{
				Response = sending.Result;
				State = HTTPRequestStates.Finished;
			}
			else if (sending.IsCanceled)
			{
				Exception = new TimeoutException("No answer within " + Timeout);
				State = HTTPRequestStates.TimedOut;
			}
			else
			{
				Exception = sending.Exception.InnerException;
				State = HTTPRequestStates.Error;
			}
			if (callback != null)
				callback(this, Response);
			return false;
		}

		public object Current
		{
			get { return null; }
		}

		void IEnumerator.Reset()
		{
			throw new NotSupportedException();
		}
	}
}
