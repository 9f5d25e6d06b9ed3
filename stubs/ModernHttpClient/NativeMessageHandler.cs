// Stand-in for ModernHttpClient (not served): the platform's HttpClientHandler, plus the progress
// hook, which reports the bytes of a response body as the caller reads them.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ModernHttpClient
{
	public delegate void ProgressDelegate(long bytes, long totalBytes, long totalBytesExpected);

	public class NativeMessageHandler : HttpClientHandler
	{
		/// <summary>
		/// Unlike the real ModernHttpClient handler, this stub keeps a count shared by every
		/// handler instance. Each send adds one before the base handler's SendAsync and takes it
		/// back as soon as that call ends or throws, before any progress wrapping.
		/// </summary>
		static int inFlight;

		/// <summary>Requests sent and not yet answered, in all handlers.</summary>
		public static int InFlight => Volatile.Read(ref inFlight);

		readonly Dictionary<HttpRequestMessage, ProgressDelegate> progressCallbacks = new Dictionary<HttpRequestMessage, ProgressDelegate>();

		public void RegisterForProgress(HttpRequestMessage request, ProgressDelegate callback)
		{
			lock (progressCallbacks)
			{
				progressCallbacks[request] = callback;
			}
		}

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			ProgressDelegate callback;
			lock (progressCallbacks)
			{
				if (progressCallbacks.TryGetValue(request, out callback))
				{
					progressCallbacks.Remove(request);
				}
			}
			HttpResponseMessage response;
			Interlocked.Increment(ref inFlight);
			try
			{
				response = await base.SendAsync(request, cancellationToken);
			}
			finally
			{
				Interlocked.Decrement(ref inFlight);
			}
			if (callback != null && response.Content != null)
			{
				var expected = response.Content.Headers.ContentLength ?? -1;
				var body = await response.Content.ReadAsStreamAsync();
				var content = new StreamContent(new ProgressStream(body, expected, callback));
				foreach (var header in response.Content.Headers)
				{
					content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
				response.Content = content;
			}
			return response;
		}

		class ProgressStream : Stream
		{
			readonly Stream inner;
			readonly long expected;
			readonly ProgressDelegate callback;
			long total;

			public ProgressStream(Stream inner, long expected, ProgressDelegate callback)
			{
				this.inner = inner;
				this.expected = expected;
				this.callback = callback;
			}

			public override int Read(byte[] buffer, int offset, int count)
			{
				var read = inner.Read(buffer, offset, count);
				Report(read);
				return read;
			}

			public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
			{
				var read = await inner.ReadAsync(buffer, offset, count, cancellationToken);
				Report(read);
				return read;
			}

			void Report(int read)
			{
				if (read > 0)
				{
					total += read;
					callback(read, total, expected);
				}
			}

			public override bool CanRead => true;
			public override bool CanSeek => false;
			public override bool CanWrite => false;
			public override long Length => inner.Length;
			public override long Position { get => total; set => throw new System.NotSupportedException(); }
			public override void Flush() { }
			public override long Seek(long offset, SeekOrigin origin) => throw new System.NotSupportedException();
			public override void SetLength(long value) => throw new System.NotSupportedException();
			public override void Write(byte[] buffer, int offset, int count) => throw new System.NotSupportedException();

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					inner.Dispose();
				}
				base.Dispose(disposing);
			}
		}
	}
}
