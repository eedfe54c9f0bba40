/*
 * Defines the request and response messages of a text protocol. Each message is an initial line,
 * then "name: value" header lines, then an optional body, and the lines take HTTP form when the
 * scheme is Http. XrtdReader parses such text into XrtdRequest or XrtdResponse objects, and
 * XrtdWriter writes messages back through their ToString form. XrtdContext pairs a request with
 * its response. Setting a request's URL moves its query into headers, and CreateHash builds the
 * input that Sign and VerifySignature both use.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Privifen.Library.Security;
using Privifen.Library.Tools;

namespace Privifen.Library.Communications.Xrtd
{
    public class XrtdRequest : XrtdMessage
	{
		private string method;
		private string url;
		private IPEndPoint remoteIpEndPoint;

		public XrtdRequest()
		{
		}

		/// <summary>
		/// Url is copied through its setter, so an empty source URL arrives as "/". Method is set
		/// afterwards, so the source's method is kept. The endpoint field is assigned directly, so
		/// both messages share one IPEndPoint instance.
		/// </summary>
		public override void CopyTo(XrtdMessage message)
		{
			base.CopyTo (message);

			XrtdRequest request = message as XrtdRequest;
			if(request!=null)
			{
				request.Url = this.Url;
                request.Method = this.Method;
				request.remoteIpEndPoint = this.remoteIpEndPoint;
			}
		}

		/// <summary>
		/// Only spaces are escaped and only "%20" is unescaped, so a URL that holds a literal "%20"
		/// comes back with a space after a round trip.
		/// </summary>
		public static string EncodeUrl(string url)
		{
			if(url==null) return null;
			return url.Replace(" ","%20");
		}

		public static string DecodeUrl(string url)
		{
			if(url==null) return null;
			return url.Replace("%20"," ");
		}

		public IPEndPoint RemoteIpEndPoint
		{
			get	{ return this.remoteIpEndPoint; }
		}

		public void SetRemoteIpEndPoint(IPEndPoint remoteIpEndPoint)
		{
			// Stores a new IPEndPoint with the same address and port, so later changes to the
			// argument's port do not reach this request.
			this.remoteIpEndPoint = new IPEndPoint(remoteIpEndPoint.Address,remoteIpEndPoint.Port);
		}

		public override string InitialLine
		{
			get
			{
				// Uses the raw field, so an empty URL yields "METHOD " rather than "/". Example:
				// method RTD::DATA and url "/a b" give "RTD::DATA /a%20b"; the version is appended
				// only for the Http scheme.
				StringBuilder sb = new StringBuilder(method);
				sb.Append(" ");
				sb.Append(EncodeUrl(this.url));
				if(Scheme==XrtdScheme.Http)
				{
					sb.Append(" ");
					sb.Append(this.Version);
				}

				return sb.ToString();
			}
		}

		public string Method
		{
			get { return method; }
			set	{ method = value; }
		}

		public string Url
		{
			get
			{
				// An unset or empty URL reads as "/".
				if(url==null || url==string.Empty)
					return "/";
				else
					return this.url;
			}
			set
			{
				// Everything after the first '?' goes into Headers instead of the stored URL.
				// Example: "/s?method=data&a=1" stores "/s", sets Method to DATA and adds header a
				// with value 1.
				int index = value.IndexOf('?');
				if(index<0)
				{
					url = value;
				}
				else
				{
					this.url = value.Substring(0,index);
					string query = value.Substring(index+1,value.Length-(index+1));

					// Each name and value is unescaped after the split, so an escaped '&' or '='
					// stays within its value.
					string[] parameters = query.Split(new char[]{'&'});
					for(int i=0;i<parameters.Length;i++)
					{
						index = parameters[i].IndexOf('=');
						// Pairs without '=', or with an empty name, are dropped.
						if(index>0)
							Headers.Add(HexUnescape(parameters[i].Substring(0,index)).Trim(),HexUnescape(parameters[i].Substring(index+1,parameters[i].Length-(index+1))).Trim());
					}

					// A "method" query parameter overrides Method in upper case and is not kept as
					// a header.
					string m = Headers["method"];
					if(m!=null)
					{
						method = m.ToUpper();
						Headers.Remove("method");
					}
				}
			}
		}

		// Helper functions:
		public byte[] CreateHash(bool hashUrl, bool hashBody,params string[] hashHeaders)
		{
			// The URL and then the listed header values are joined without separators, lowercased
			// and written as UTF-16, and the body bytes follow unchanged. Sign and VerifySignature
			// must pass the same flags and the same header names in the same order to produce the
			// same hash.
			StringBuilder sb = new StringBuilder();
			if(hashUrl)
				sb.Append(Url);

			foreach(string s in hashHeaders)
				sb.Append(Headers[s]);

			MemoryStream ms = new MemoryStream();
			StreamWriter sw = new StreamWriter(ms,Encoding.Unicode);
			sw.Write(sb.ToString().ToLower());
			sw.Flush();

			if(hashBody && Body != null)
				Privifen.Library.Tools.StreamTools.CopyStream (this.Body,ms);

			byte[] buf = ms.ToArray();
			ms.Close();

			return AsymmetricEncryption.CreateHash(buf);
		}

		public void Sign(string keyInfo, bool hashUrl, bool hashBody,params string[] hashHeaders)
		{
			Signature = AsymmetricEncryption.SignToString(keyInfo,CreateHash(hashUrl,hashBody,hashHeaders));
		}

		public bool VerifySignature(string keyInfo, bool hashUrl, bool hashBody, params string[] hashHeaders)
		{
			// A missing or empty signature fails without hashing.
			if(Signature==null || Signature.Length<1)
				return false;

			return AsymmetricEncryption.VerifySignature(keyInfo,CreateHash(hashUrl,hashBody,hashHeaders),Signature);
		}

	}



	public class XrtdResponse : XrtdMessage
	{
		private int statusCode;
		private string statusDescrip;

		public XrtdResponse()
		{
		}

		public override void CopyTo(XrtdMessage message)
		{
			base.CopyTo (message);

            XrtdResponse response = message as XrtdResponse;
			if(response!=null)
			{
				response.StatusCode = this.StatusCode;
				response.StatusDescription = this.StatusDescription;
			}
		}

		public override string InitialLine
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				// Example: code 404 outside Http gives "RESPONSE 404 " followed by the
				// description.
				if(Scheme==XrtdScheme.Http)
					sb.Append(Version);
				else
					sb.Append("RESPONSE");

				sb.Append(" ");
				sb.Append(statusCode.ToString());
				sb.Append(" ");
				sb.Append(statusDescrip);

				return sb.ToString();
			}
		}

		public int StatusCode
		{
			get	{ return statusCode; }
			// The description is filled only while none is set, so a later code change keeps the
			// old text; SetStatus always replaces both.
			set
			{
				statusCode = value;
				if(statusDescrip==null)
					statusDescrip = XrtdStatus.StatusMessage(statusCode);
			}
		}

		public string StatusDescription
		{
			get	{ return statusDescrip; }
			set	{ statusDescrip = value; }
		}

		public void SetStatus(int status)
		{
			statusCode = status;
			statusDescrip = XrtdStatus.StatusMessage(status);
		}

		// Helper Functions:
		public void BuildHttpErrorPage()
		{
			// Does nothing outside Http or when a body exists. A 200 with no body becomes
			// CodeNoContent through the setter, which keeps any description already set; other
			// codes below 300 are left alone.
			if(Scheme!=XrtdScheme.Http ||
				Body!=null)
				return;

			if(StatusCode<300)
			{
				if(StatusCode==XrtdStatus.CodeOk && Body==null)
					StatusCode = XrtdStatus.CodeNoContent;

				return;
			}

			// Codes of 300 and above get a small HTML page showing "code description" in its title
			// and heading, with ContentLength set to the page's ASCII byte count.
			StringBuilder sb = new StringBuilder();
			sb.Append("<HTML>\r\n");
			sb.Append("\t<HEAD>\r\n");
			sb.Append("\t\t<TITLE>");
			sb.Append(string.Format("{0} {1}",StatusCode.ToString(),StatusDescription));
			sb.Append("</TITLE>\r\n");
			sb.Append("\t</HEAD>\r\n");
			sb.Append("\t<BODY>\r\n");
			sb.Append("\t\t<H1>");
			sb.Append(string.Format("{0} {1}",StatusCode.ToString(),StatusDescription));
			sb.Append("</H1>\r\n");
			sb.Append("\t</BODY>\r\n");
			sb.Append("</HTML>\r\n");

			byte[] buf = Encoding.ASCII.GetBytes(sb.ToString());

			Body = new MemoryStream(buf);
			ContentLength = buf.Length.ToString();
			ContentType = "text/html";
		}
	}



	public class XrtdContext
	{
		private XrtdRequest request;
		private XrtdResponse response;

		public XrtdContext()
		{}

		public XrtdContext(XrtdRequest request, XrtdResponse response)
		{
			this.request = request;
			this.response = response;
		}

		public XrtdRequest Request
		{
			get { return request; }
			set	{ request = value; }
		}

		public XrtdResponse Response
		{
			get { return response; }
			set	{ response = value; }
		}
	}



	public class XrtdReader
	{
		private TextReader textReader;
		/// <summary>
		/// The string-based constructors keep ASCII, which then encodes any body read through a
		/// non-stream reader.
		/// </summary>
		private Encoding encoding = Encoding.ASCII;

		public XrtdReader(Stream stream, Encoding encoding)
		{
			this.textReader = new StreamReader(stream,encoding);
			this.encoding = encoding;
		}

		public XrtdReader(StreamReader reader)
		{
			this.textReader = reader;
			this.encoding = reader.CurrentEncoding;
		}

		public XrtdReader(string text)
		{
			this.textReader = new StringReader(text);
		}

		public XrtdReader(StringReader reader)
		{
			this.textReader = reader;
		}

		private XrtdMessage ReadMessage(XrtdMessage message, bool readBody)
		{
			// Returns null when nothing but blank lines remains before the end of input.
			string line = textReader.ReadLine();
			if(line == null)
				return null;

			while(line != null && line.Length==0)
			{
				line = textReader.ReadLine();
				if(line==null)
					return null;
			}

			string method = string.Empty;
			string url = string.Empty;
			XrtdRequest request = message as XrtdRequest;
			XrtdResponse response = message as XrtdResponse;


			// read the initial line:
			// (method uri version)?
			line = line.Trim();
			// Splits on single spaces, so doubled spaces make empty parts and shift the later
			// fields.
			string[] parts = line.Split(new char[]{' '});
			if(request!=null)
			{
				if(parts.Length>0)
					method = parts[0].ToUpper();

				if(parts.Length>1)
					url = XrtdRequest.DecodeUrl(parts[1]);

				request.Method = method;
				// The Url setter moves any query into headers and may replace the method set just
				// above.
				request.Url = url;
			}
			else if(response!=null)
			{
				if(parts.Length>1)
				{
					int sc = 0;
					// An unparsable status token leaves the code unset.
					if(int.TryParse(parts[1],out sc))
						response.StatusCode = sc;
				}
			}

			if(parts.Length>2)
			{
				string version = parts[2].ToUpper();
				// A third token starting with HTTP, in any case, sets the Http scheme and stores
				// the version in upper case.
				if(version.StartsWith("HTTP"))
				{
					message.Scheme = XrtdScheme.Http;
					message.Version = version;
				}
			}

			// read the headers:
			// (header: value)?
			line = textReader.ReadLine();
			// Headers end at the first empty line or at end of input. A whitespace-only line is
			// not empty, so it is trimmed, has no colon and is skipped.
			while(line != null && line.Length>0)
			{
				line = line.Trim();
				// Splits at the first colon, so values may contain colons; lines without a colon
				// are ignored.
				int index = line.IndexOf(':');
				if(index>=0)
				{
					string key = line.Substring(0,index).Trim();
					index++;
					string val = line.Substring(index,line.Length-index).Trim();
					message.Headers.Add(key,val);
				}
				line = textReader.ReadLine();
			}

			if(!readBody)
				return message;

			// read the body:
			int length = Convert.ToInt32(message.ContentLength);
			if(length>0)
			{
				StreamReader streamReader = textReader as StreamReader;
				if(streamReader != null)
				{
					int size=1;
					if(encoding is UnicodeEncoding)
						size = 2;

					// StreamReader reads ahead into its own buffer, so the position in the base
					// stream is moved back by the characters read into it and not yet consumed.
					// The count is doubled for UTF-16, where each character is 2 bytes.
					// The fields are named _charPos and _charLen in Mono's StreamReader.
					System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic;
					// Needs a seekable base stream and these private fields in the runtime's
					// StreamReader.
					System.Reflection.FieldInfo charPosField = typeof(StreamReader).GetField("charPos",flags) ?? typeof(StreamReader).GetField("_charPos",flags);
					System.Reflection.FieldInfo charLenField = typeof(StreamReader).GetField("charLen",flags) ?? typeof(StreamReader).GetField("_charLen",flags);
					int charPos = (int)charPosField.GetValue(streamReader);
					streamReader.BaseStream.Position -= ((int)charLenField.GetValue(streamReader)-charPos)*size;

					// The body was written as text in the reader's encoding, a character for each
					// byte, so Content-Length counts characters.
					length *= size;
					long available = streamReader.BaseStream.Length - streamReader.BaseStream.Position;
					// Clamped to the bytes left, so a short stream gives a shorter body instead of
					// an error. Example: length 10 in UTF-16 becomes 20 bytes, decoded to 10
					// characters and stored as 10 ASCII bytes.
					if(available<length)
						length = (int)Math.Max(0,available);

					byte[] buf = new byte[length];
					streamReader.BaseStream.Read(buf,0,length);
					message.Body = new MemoryStream(size==1 ? buf : Encoding.ASCII.GetBytes(encoding.GetString(buf)));
				}
				else
				{
					StringBuilder text = new StringBuilder();
					// Reads in blocks of at most 4096 characters until length characters are read
					// or input ends, then encodes them with the reader's encoding.
					char[] c = new char[Math.Min(length,4096)];
					int remaining = length;
					while(remaining>0)
					{
						int read = textReader.ReadBlock(c,0,Math.Min(remaining,c.Length));
						if(read<1)
							break;
						text.Append(c,0,read);
						remaining -= read;
					}
					message.Body = new MemoryStream(encoding.GetBytes(text.ToString()));
				}
			}

			return message;
		}

		public XrtdRequest ReadRequest()
		{
			return ReadRequest(true);
		}

		public XrtdRequest ReadRequest(bool readBody)
		{
			XrtdRequest request = new XrtdRequest();
			// Null once the input has ended.
			if(this.ReadMessage(request,readBody)==null)
				return null;
			return request;
		}


		public XrtdResponse ReadResponse()
		{
			return ReadResponse(true);
		}

		public XrtdResponse ReadResponse(bool readBody)
		{
			XrtdResponse response = new XrtdResponse();
			// Null once the input has ended.
			if(this.ReadMessage(response,readBody)==null)
				return null;
			return response;
		}
	}



	public class XrtdWriter
	{
		private TextWriter textWriter;
		private Encoding encoding = Encoding.ASCII;

		public XrtdWriter(Stream stream, Encoding encoding)
		{
			this.textWriter = new StreamWriter(stream,encoding);
			this.encoding = encoding;
		}

		public XrtdWriter(StringBuilder sb)
		{
			this.textWriter = new StringWriter(sb);
		}

		public XrtdWriter(StreamWriter writer)
		{
			this.textWriter = writer;
			this.encoding = writer.Encoding;
		}

		public XrtdWriter(StringWriter writer)
		{
			this.textWriter = writer;
		}

		public void WriteRequest(XrtdRequest request)
		{
			// ToString holds the body, decoded as ASCII.
			textWriter.Write(request.ToString());
			// Flushed after each message, so its text reaches the underlying stream or builder
			// before the method returns.
			textWriter.Flush();
		}

		public void WriteResponse(XrtdResponse response)
		{
			textWriter.Write(response.ToString());
			textWriter.Flush();
		}

	}
}
