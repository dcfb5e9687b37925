// Stands in for BestHTTP's HTTPRange: a parsed Content-Range header.
namespace BestHTTP
{
	public class HTTPRange
	{
		/// <summary>Parses "bytes first-last/length"; "*" parts stay -1, which makes the range invalid.</summary>
		public HTTPRange(string contentRange)
		{
			FirstBytePos = LastBytePos = ContentLength = -1;
			string[] parts = contentRange.Replace("bytes", "").Trim().Split('/');
			string[] positions = parts[0].Split('-');
			if (positions.Length == 2 && int.TryParse(positions[0], out int first) && int.TryParse(positions[1], out int last))
			{
				FirstBytePos = first;
				LastBytePos = last;
			}
			if (parts.Length == 2 && int.TryParse(parts[1], out int length))
				ContentLength = length;
		}

		public int FirstBytePos { get; }
		public int LastBytePos { get; }
		public int ContentLength { get; }

		public bool IsValid
		{
			get { return FirstBytePos >= 0 && FirstBytePos <= LastBytePos && (ContentLength < 0 || LastBytePos < ContentLength); }
		}
	}
}
