// Stands in for BestHTTP's HTTPResponse: status, headers and the whole body (also cut into fragments when streamed).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace BestHTTP
{
	public class HTTPResponse : IDisposable
	{
		readonly Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
		List<byte[]> fragments;

		internal HTTPResponse(HttpResponseMessage answer, byte[] body, int fragmentSize)
		{
			StatusCode = (int)answer.StatusCode;
			Message = answer.ReasonPhrase;
			Data = body;
			foreach (KeyValuePair<string, IEnumerable<string>> header in answer.Headers.Concat(answer.Content.Headers))
				headers[header.Key] = header.Value.ToList();
			if (fragmentSize > 0)
			{
				fragments = new List<byte[]>();
				for (int start = 0; start < body.Length; start += fragmentSize)
					fragments.Add(body.AsSpan(start, Math.Min(fragmentSize, body.Length - start)).ToArray());
			}
		}

		public int StatusCode { get; }
		public string Message { get; }
		public byte[] Data { get; private set; }

		public bool IsSuccess
		{
			get { return StatusCode >= 200 && StatusCode < 300; }
		}

		public string DataAsText
		{
			get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
		}

		/// <summary>The body is read whole before the callback runs, so streaming has always finished by then.</summary>
		public bool IsStreamingFinished
		{
			get { return true; }
		}

		/// <summary>Hands over the fragments not yet taken (null when none are left or the request did not stream).</summary>
		public List<byte[]> GetStreamedFragments()
		{
			List<byte[]> taken = fragments;
			fragments = null;
			return taken;
		}

		public bool HasHeaderWithValue(string name, string value)
		{
			return headers.TryGetValue(name, out List<string> values) && values.Any(each => string.Equals(each, value, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The Content-Range of the answer, or null when it has none.</summary>
		public HTTPRange GetRange()
		{
			return headers.TryGetValue("content-range", out List<string> values) ? new HTTPRange(values[0]) : null;
		}

		public void Dispose()
		{
			Data = null;
			fragments = null;
		}
	}
}
