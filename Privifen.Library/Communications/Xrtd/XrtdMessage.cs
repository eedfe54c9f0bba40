using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Privifen.Library.Tools;
using System;

namespace Privifen.Library.Communications.Xrtd {
	/// <summary>
	/// Represents the base message properties.
	/// </summary>
	public abstract class XrtdMessage : IDisposable {

		/// <summary>
		/// Creates a new message.
		/// </summary>
		public XrtdMessage ( ) {
		}

		#region Methods

		/// <summary>
		/// Prepares the headers and body data into a stream ready for
		/// destinations when it is called .ToString().
		/// </summary>
		/// <returns>Total message as a string.</returns>
		public override string ToString ( ) {
			StringBuilder builder = new StringBuilder(InitialLine);
			builder.Append("\r\n");

			// Set the content length if body data has been assigned.
			if (Body != null && ContentLength == null) {
				// The length is only set when absent, so a caller-provided Content-Length is kept
				// even if it differs from the body.
				ContentLength = Body.Length.ToString();
			}

			// Copy the keys.
			for (int headerIndex = 0; headerIndex < Headers.Count; headerIndex++) {
				String key = Headers.GetKey(headerIndex);
				// Under the HTTP scheme the version is part of the initial line, so the Version
				// header is not written out.
				if (Scheme != XrtdScheme.Http || key != "Version") {
					builder.Append(key);
					builder.Append(": ");
					builder.Append(Headers[headerIndex]);
					builder.Append("\r\n");
				}
			}

			// Final CRLF.
			builder.Append("\r\n");

			// Write the body data.
			if (Body != null) {
				// 1GB ++
				int totalLen = (int) Body.Length;
				int totalRead = 0;
				byte[] msgArray = new byte[totalLen];
				Body.Position = 0;
				// Read may return fewer bytes than asked, so the loop keeps reading until the
				// length is filled or the stream ends.
				while (totalLen > 0) {

					// Each read appends after the bytes already read.
					int read = Body.Read(msgArray, totalRead, totalLen);
					if (read == 0)
						break;

					totalRead += read;
					totalLen -= read;
				}
				// The body is decoded as ASCII, so bytes above 127 become '?'.
				builder.Append ( Encoding.ASCII.GetChars ( msgArray ) );
			}
			return builder.ToString();
		}

		/// <summary>
		/// Writes the message to a stream.
		/// </summary>
		/// <param name="stream">The stream to write the message to.</param>
		public void WriteTo(Stream stream) {
			WriteTo(stream, Encoding.ASCII);
		}

		/// <summary>
		/// Writes the message to a stream.
		/// </summary>
		/// <param name="stream">The stream to write the message to.</param>
		/// <param name="encoding">The encoding to use.</param>
		public void WriteTo(Stream stream, Encoding encoding) {

			// Write the header data.
			byte[] headerData = encoding.GetBytes(ToString());
			// ToString already includes the body text, and the body is copied again below.
			stream.Write(headerData, 0, headerData.Length);

			// Write the body data.
			if (Body != null) {
				StreamTools.CopyStream ( Body, stream );
			}
		}

		public void SaveAs ( string filename, bool includeHeaders ) {
		}

		/// <summary>
		/// Copies the timestamp, scheme and headers to another message.
		/// </summary>
		/// <param name="message">The message to copy to.</param>
		public virtual void CopyTo ( XrtdMessage message ) {
			// Only timestamp, scheme and headers are copied; the body stream stays with this
			// message.
			message.TimeStamp = TimeStamp;
			message.Scheme = Scheme;
			try {
				// The headers field is read directly and may be null if Headers was never
				// accessed; the catch absorbs that.
				foreach (string key in headers.Keys) {
					message.headers[key] = headers[key];
				}
			}
			catch {
				// Nothing to copy.
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Stores the message date.
		/// </summary>
		private DateTime timeStamp;

		/// <summary>
		/// Provides the message timestamp.
		/// </summary>
		public DateTime TimeStamp {
			get { return timeStamp; }
			set { timeStamp = value; }
		}

		/// <summary>
		/// Header collection.
		/// </summary>
		private NameValueCollection headers;

		/// <summary>
		/// Gets the header collection.
		/// </summary>
		public NameValueCollection Headers {
			get {
				if (headers == null) {
					headers = new NameValueCollection();
				}
				return headers;
			}
		}

		/// <summary>
		/// Stores the scheme.
		/// </summary>
		private XrtdScheme scheme;

		/// <summary>
		/// Gets or sets the message scheme.
		/// </summary>
		public XrtdScheme Scheme {
			get { return scheme; }
			set { 
				scheme = value;
				// Resetting Version pins the default for the new scheme into the headers, unless
				// one was set explicitly.
				if ( Headers[ "Version" ] == null ) {
					String version = Version;
					Version = version;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the message User-Agent.
		/// </summary>
		public string UserAgent {
			get { return Headers[ "User-Agent" ]; }
			set { Headers[ "User-Agent" ] = value; }
		}


		/// <summary>
		/// Gets or sets the Host.
		/// </summary>
		public string Host {
			get { return Headers[ "Host" ]; }
			set { Headers[ "Host" ] = value; }
		}

		/// <summary>
		/// Gets or sets the Server.
		/// </summary>
		public string Server {
			get { return Headers[ "Server" ]; }
			set { Headers[ "Server" ] = value; }
		}

		/// <summary>
		/// Gets or sets the content type.
		/// </summary>
		public string ContentType {
			get { return Headers[ "Content-Type" ]; }
			set { Headers[ "Content-Type" ] = value; }
		}

		/// <summary>
		/// Gets or sets the ContentLength header elements.
		/// </summary>
		public string ContentLength {
			get { return Headers[ "Content-Length" ]; }
			set { Headers[ "Content-Length" ] = value; }
		}

		/// <summary>
		/// Provides the content length value.
		/// </summary>
		[XmlIgnore]
		public long ContentLengthValue {
			get { return GetHeaderLong("Content-Length"); }
			// The ContentLength string and ContentLengthValue share the same header.
			set { Headers[ "Content-Length" ] = value.ToString(); }
		}

		/// <summary>
		/// Gets or sets the content encrypted flag.
		/// </summary>
        public bool ContentEncrypted {
			get { return GetHeaderBool("Content-Encrypted"); }
			set { Headers[ "Content-Encrypted" ] = value.ToString(); }
		}

		/// <summary>
		/// Gets or sets the content partial flag.
		/// </summary>
		public bool ContentPartial {
			get { return GetHeaderBool("Content-Partial"); }
			set { Headers[ "Content-Partial" ] = value.ToString(); }
		}

		/// <summary>
		/// Gets or sets the message version.
		/// </summary>
		public string Version {
			get { 
				String version = Headers["Version"];
				if ( version != null ) {
					return version;
				}
                // The default depends on the scheme only while no Version header is stored.
                if (scheme == XrtdScheme.Http) {
                    return "HTTP/1.1";
                }
				return "XRTD/1.0"; 
			}
			set { Headers[ "Version" ] = value; }
		}

		/// <summary>
		/// Stores the body of the message.
		/// </summary>
		private Stream streamBody;

		/// <summary>
		/// Provides the body stream.
		/// </summary>
		public Stream Body {
			get {
				return streamBody;
			}
			set {
				// Assigning a new body closes the previous stream, so callers must not reuse a
				// stream after replacing it.
				if ( streamBody != null ) {
					streamBody.Close();
				}
				streamBody = value;
			}
		}

		/// <summary>
		/// Spoof From header.
		/// </summary>
		public string From {
			get {
				return Headers[ "From" ];
			}
			set {
				Headers [ "From" ] = value;
			}
		}

		/// <summary>
		/// Spoof LocalHost header.
		/// </summary>
		public string LocalHost {
			get {
				return Headers[ "LocalHost" ];
			}
			set {
				Headers [ "LocalHost" ] = value;
			}
		}

		/// <summary>
		/// Spoof AsyncRemoteHost header.
		/// </summary>
		public string AsyncRemoteHost {
			get {
				return Headers[ "AsyncRemoteHost" ];
			}
			set {
				Headers [ "AsyncRemoteHost" ] = value;
			}
		}
		
		/// <summary>
		/// Spoof SourceName header.
		/// </summary>
		public string SourceName {
			get {
				return Headers[ "SourceName" ];
			}
			set {
				Headers [ "SourceName" ] = value;
			}
		}

		/// <summary>
		/// Spoof Target header.
		/// </summary>
		public string Target {
			get {
				return Headers[ "Target" ];
			}
			set {
				Headers [ "Target" ] = value;
			}
		}

		/// <summary>
		/// Spoof EventName Header.
		/// </summary>
		public string EventName {
			get {
				return Headers[ "EventName" ];
			}
			set {
				Headers [ "EventName" ] = value;
			}
		}

		/// <summary>
		/// Spoof Signature header.
		/// </summary>
		public string Signature {
			get {
				return Headers[ "Signature" ];
			}
			set {
				Headers [ "Signature" ] = value;
			}
		}

		/// <summary>
		/// Spoof ID header.
		/// </summary>
		public long ID {
			get {
				return GetHeaderLong("ID");
			}
			set {
				Headers["ID"] = value.ToString();
			}
		}

		/// <summary>
		/// Gets the long value from the header if it exists else throws.
		/// </summary>
		/// <param name="name">The header name.</param>
		/// <returns>The long value of the header.</returns>
		public Int64 GetHeaderLong(string name) {
			// A missing header converts to 0 rather than throwing; a non-numeric one throws
			// FormatException.
			return Convert.ToInt64(Headers[name], 10);
		}

		/// <summary>
		/// Gets the int value from the header if it exists else throws.
		/// </summary>
		/// <param name="name">The header name.</param>
		/// <returns>The long value of the header.</returns>
		public Int32 GetHeaderInt(string name) {
			return Convert.ToInt32(Headers[name], 10);
		}

		/// <summary>
		/// Gets the int value from the header if it exists else throws.
		/// </summary>
		/// <param name="name">The header name.</param>
		/// <returns>The long value of the header.</returns>
		public bool GetHeaderBool(string name) {
			String value = Headers[name];
			if (value == null || value.Length < 1) {
				return false;
			}
			// Only the first character decides: a leading digit parses the whole value, so "1x"
			// throws, while "yes", "true" and "T" all give true.
			char test = Char.ToLower(value[0]);
			if (Char.IsDigit(test)) {
				int intValue = Convert.ToInt32(value, 10);
				if (intValue == 0) {
					return false;
				}
				return true;
			}
			if (test == 'y' || test == 't') {
				return true;
			}
			return false;
		}


		#endregion

		/// <summary>
		/// Gets the initial line contents.
		/// </summary>
		public abstract string InitialLine { get; }

		#region IDisposable Members

		/// <summary>
		/// Prepares the cache for disposal.
		/// </summary>
		public void Dispose ( ) {
			if (streamBody != null) {
				streamBody.Close();
			}
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Builds a string from a string with a list of hex
		/// escapes returns at a minimum an empty string.
		/// </summary>
		/// <param name="input">The source input data.</param>
		/// <returns>The unescaped string with encoding.</returns>
		public static string HexUnescape(string input) {
			return HexUnescape ( input, false );
		}

		/// <summary>
		/// Builds a string from a string with a list of hex
		/// escapes returns at a minimum an empty string.
		/// </summary>
		/// <param name="str">The source pattern string.</param>
		/// <param name="noSpecialChars">A flag indicating whether to ignore the special characters '#' and '?'.</param>
		/// <returns>The unescaped string with the encoding.</returns>
		public static string HexUnescape(string str, Boolean noSpecialChars) {
			if (str == null || str.Length == 0) {
				return string.Empty;
			}

			StringBuilder builder = new StringBuilder(str.Length);
			int offset = 0;
			builder.Length = 0;
			int cutIndex;
			int digitIndex;

			do {
				cutIndex = str.IndexOf('%', offset);

				// There are at least 3 characters left in the string.
				// str.Length - cutIndex - 1 > 2.
				if ((str.Length - cutIndex) < 3) {
					cutIndex = -1;
				}

				digitIndex = ((cutIndex == -1) ? (str.Length) : (cutIndex));

				// Copies the literal text between the previous position and the next escape.
				builder.Append(str.Substring(offset, digitIndex - offset));

				if (cutIndex != -1) {
					// Unescaping.
					char ch;

					byte[] pctEncoded   = new byte[str.Length - cutIndex];
					char[] unicodeChars = new char[str.Length - cutIndex];

					int byteCount = 0;

					// Consecutive escapes of bytes 128 and above are gathered so multi-byte UTF-8
					// sequences decode together; the first character below 128 ends the run.
					do {
							ch = HexUnescape_NoCheck(str, ref digitIndex);

						if (ch < (char) 128) {
							break;
						}
						pctEncoded[byteCount++] = (byte) ch;
					} while (digitIndex < str.Length);

					if (byteCount != 0) {
						// Got some unicode chars.
						int unicodeCharCount = Encoding.UTF8.GetCharCount(pctEncoded, 0, byteCount);

						// Zero decoded characters means the bytes did not form valid UTF-8, so
						// each byte is appended as its own character.
						if (unicodeCharCount != 0) {
							Encoding.UTF8.GetChars(
								pctEncoded, 0, byteCount, unicodeChars, 0);
							builder.Append(unicodeChars, 0, unicodeCharCount);
						}
						else {
							// unpair high surrogate
							for (int i = 0; i < byteCount; ++i) {
								builder.Append((char) pctEncoded[i]);
							}
						}
					}

					// Here digitIndex points to the first after series of escaped characters.
					if (ch < (char) 128) {
						// With noSpecialChars, an escaped '#' or '?' stays as its three-character
						// escape so it is not read as a URL delimiter; an unescaped one is copied.
						if (noSpecialChars && ((ch == '#') || (ch == '?')) && str[digitIndex - 1] != ch)
							builder.Append(str.Substring(digitIndex - 3/*escape seq legnth*/,3));
						else
							builder.Append(ch);
					}
				}

				// Go to the next position.
				offset = digitIndex;
			}
			while (digitIndex < str.Length);

			return builder.ToString();
		}

		/// <summary>
		/// Converts a partial url with missing parts into a proper url.
		/// </summary>
		/// <param name="partialUrl">The possible partial url.</param>
		/// <param name="defaultScheme">The Uri scheme of the default.</param>
		/// <param name="defaultPort">The default port to fall back.</param>
		/// <returns>The expanded url.</returns>
		public static String MakeHostFromPartial(String partialUrl, String defaultScheme, int defaultPort) {
			Uri target;
			if (UrlTools.IsUrl(partialUrl)) {
				target = new Uri(partialUrl);
			} else {
				if (defaultScheme.IndexOf(Uri.SchemeDelimiter) < 0) {
					defaultScheme = defaultScheme + Uri.SchemeDelimiter;
				}
				target = new Uri(defaultScheme + partialUrl);
			}

			// Only applies when the Uri reports no port; the rebuilt Uri keeps just scheme and
			// authority, so any path is dropped.
			if (target.Port < 0 && defaultPort > 0) {
				target = new Uri(target.Scheme + Uri.SchemeDelimiter + target.Authority + ":" + defaultPort);
			}
			return target.AbsoluteUri;
		}

		/// <summary>
		/// Converts a hex digit into an int. (No checking).
		/// </summary>
		/// <param name="digit">Digit.</param>
		/// <returns>Value.</returns>
		private static Int32 FromHex_NoCheck(Char digit) {
			// Assumes a valid hex digit: for example 'b' gives 11 and 'B' gives 11, while other
			// characters yield meaningless values.
			if (digit <= '9') {
				return digit - '0';
			}
			if (digit <= 'F') {
				return (digit - 'A') + 10;
			}
			return (digit - 'a') + 10;
		}

		/// <summary>
		/// Checks for an open hex escape.
		/// </summary>
		/// <param name="ch">Potential character.</param>
		/// <returns>False if not an escape.</returns>
		private static bool IsHexDigit(char ch) {
			return ((((ch >= '0') && (ch <= '9')) || ((ch >= 'A') && (ch <= 'F'))) || ((ch >= 'a') && (ch <= 'f')));
		}

		/// <summary>
		/// Converts a hex string to a char.
		/// </summary>
		/// <param name="pattern">Hex pattern.</param>
		/// <param name="index">Index of search start.</param>
		/// <returns>A character.</returns>
		private static Char HexUnescape_NoCheck(String pattern, ref Int32 index) {
			// A '%' with two hex digits decodes to one character, for example "%41" gives 'A';
			// anything else returns the character itself and advances by one.
			if (pattern[index] == '%' && ((pattern.Length - index) >= 3) && IsHexDigit(pattern[index + 1]) && IsHexDigit(pattern[index + 2])) {
				index++;
				return Convert.ToChar(FromHex_NoCheck(pattern[index++]) * 0x10 + FromHex_NoCheck(pattern[index++]));
			}
			return pattern[index++];
		}
		#endregion


	}
}
