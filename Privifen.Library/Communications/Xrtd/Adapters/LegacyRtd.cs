/*
 * Turns a framed byte protocol into XrtdRequest objects. Bytes come in whole through
 * ProcessMessage, or piece by piece through ProcessData, which passes each byte to ProcessByte.
 * ProcessByte builds frames in the shared buffer from start and end bytes and counted binary
 * blocks, then hands each complete frame to ProcessBuffer. ProcessBuffer chooses the standard or
 * enhanced decoder by the frame's first byte. Each decoder appends to the shared requests
 * collection, and FinishProcessing stamps every request with the source ID.
 */
using System;
using System.IO;
using Privifen.Library.Communications.Xrtd;
using System.Text;
using Privifen.Library.Security;
using Privifen.Library.Tools;


namespace Privifen.Library.Communications.Xrtd.Adapters
{
	public class LegacyRtd:ProtocolAdapterBase
	{
		/// <summary>
		/// A frame that is still growing when it reaches this size is dropped, and framing waits
		/// for the next start byte.
		/// </summary>
		const int maxBufferSize = 128*1024;
		/// <summary>
		/// An enhanced frame holds the ASCII count of a binary block at bytes 2 to 8. An STX opens
		/// the block only once the buffer holds at least 13 bytes, counting that STX.
		/// </summary>
		const int binaryCountOffset = 2;
		const int binaryCountLength = 7;
		const int binarySizeMinimum = 13;
		/// <summary>
		/// A standard frame needs 8 header bytes plus its end byte; shorter frames give no request.
		/// </summary>
		const int minSrtdLength = 9;
		/// <summary>
		/// Enhanced parameters begin right after the three-digit command at bytes 10 to 12. Every
		/// enhanced length check also counts 4 trailing bytes: one byte before the checksum, the
		/// two checksum characters and the end byte.
		/// </summary>
		const int eRtdParamsOffset = 13;
		const int eRtdCommandOffset = 10;
		/// <summary>
		/// BlankRtd carries this many pairs of five-digit offset and length.
		/// </summary>
		const int blankDataItemCount = 10;

		const byte EOT = 0x04;
		const byte STX = 0x02;
		const byte srtdStart = 0x0D;
		const byte srtdEnd = EOT;
		const byte ertdStart = 0x16;
		const byte ertdEnd = 0x17;

		public const string BlankSignMethod = "RTD::BLANKSIGN";
		public const string DimmingMethod = "RTD::DIMMING";
		public const string StartSequenceMethod = "RTD::STARTSEQUENCE";
		public const string SelectFrameMethod = "RTD::SELECTFRAME";
		public const string DataMethod = "RTD::DATA";
		public const string CaptureMethod = "RTD::CAPTURE";
		public const string StartScheduleMethod = "RTD::STARTSCHEDULE";
		public const string EndScheduleMethod = "RTD::ENDSCHEDULE";
		public const string BlankDataMethod = "RTD::BLANKDATA";
		public const string OpenWindowMethod = "RTD::OPENWINDOW";
		public const string PauseMethod = "RTD::PAUSE";
		public const string ResumeMethod = "RTD::RESUME";
		public const string LoopQueueMethod = "RTD::LOOPQUEUE";
		public const string UnloopQueueMethod = "RTD::UNLOOPQUEUE";
		public const string QueueSequenceMethod = "RTD::QUEUESEQUENCE";
		public const string QueueWindowMethod = "RTD::QUEUEWINDOWMETHOD";
		public const string QueueNextMethod = "RTD::QUEUENEXT";
		public const string QueueClearMethod = "RTD::QUEUECLEAR";

		/// <summary>
		/// Command codes are read as three ASCII digits. The members take the implicit values 0 to
		/// 21 in declaration order, so inserting a member shifts every later code; only
		/// TabSeparatedData is pinned at 101.
		/// </summary>
		internal enum ErtdCommands
		{
			BlankSign,
			Dimming,
			StartSequence,
			SelectFrame,
			Data,
			CaptureRtd,
			StartSchedule,
			EndSchedule,
			BlankRtd,

			StartSequenceLong,
			StartScheduleLong,
			CaptureRtdLong,
			UnicodeData,
			OpenWindow,
			Pause,
			Resume,
			LoopQueue,
			UnloopQueue,
			QueueSequence,
			QueueWindow,
			QueueNext,
			QueueClear,

			TabSeparatedData = 101
		}

		/// <summary>
		/// Counts the binary-block bytes still to be copied verbatim. While it is above zero, no
		/// byte is tested as a start or an end.
		/// </summary>
		int receiveBinaryBytes;
		/// <summary>
		/// ProcessData returns this same instance, and the next ProcessData or ProcessMessage call
		/// clears it, so callers must finish with it before calling again.
		/// </summary>
		XrtdMessageCollection requests = new XrtdMessageCollection();
		/// <summary>
		/// In streaming mode byte 0 is the frame's start byte, which IsStart, IsEnd and the
		/// decoders read through GetBuffer; only bytes below Length are meaningful.
		/// </summary>
		MemoryStream buffer = new MemoryStream();

		public LegacyRtd(XrtdSource source):base(source)
		{
		}

		public override XrtdRequest ProcessMessage(byte[] message)
		{
			return ProcessMessage(new MemoryStream(message));
		}

		/// <summary>
		/// Clears the buffer, which discards any partial frame left by ProcessData, then decodes
		/// the whole stream as one frame without scanning for start or end bytes. Only the first
		/// request comes back: for a standard frame with dimming, that is the dimming request. A
		/// FormatException from a decoder reaches the caller here, while ProcessData swallows it.
		/// </summary>
		public override XrtdRequest ProcessMessage(Stream message)
		{
			buffer.SetLength(0);
			requests.Clear();

			Privifen.Library.Tools.StreamTools.CopyStream (message,buffer);
			ProcessBuffer();

			// Cleared again so that later ProcessData bytes do not append to this message.
			buffer.SetLength(0);

			if(FinishProcessing())
				return requests[0] as XrtdRequest;
			else
				return null;
		}

		/// <summary>
		/// Feeds the first bytes entries of data to the framer, and a frame may span several calls.
		/// Returns the requests of every frame completed in this chunk together, or null when none
		/// completed.
		/// </summary>
		public override XrtdMessageCollection ProcessData(byte[] data, int bytes)
		{
			requests.Clear();

			for(int i=0;i<bytes;i++)
				ProcessByte(data[i]);

			if(FinishProcessing())
				return requests;
			else
				return null;
		}

		/// <summary>
		/// The cast holds because the decoders add only XrtdRequest objects.
		/// </summary>
		private bool FinishProcessing()
		{
			foreach(XrtdMessage message in requests)
			{
				XrtdRequest request = (XrtdRequest)message;
				request.ID = Source.ID;
			}

			return requests.Count>0;
		}

		/// <summary>
		/// Inside a binary block nothing is a start. Inside an enhanced frame only the enhanced
		/// start byte restarts, so the standard start byte may appear in enhanced data. Inside a
		/// standard frame either start byte restarts it.
		/// </summary>
		private bool IsStart(byte by)
		{
			if(receiveBinaryBytes>0)
				return false;

			if(buffer.Length>0 && buffer.GetBuffer()[0]==ertdStart && by!=ertdStart)
				return false;

			if(by==ertdStart || by==srtdStart)
				return true;

			return false;
		}

		/// <summary>
		/// Only the end byte that matches the frame's own start byte closes it.
		/// </summary>
		private bool IsEnd(byte by)
		{
			if(receiveBinaryBytes>0)
				return false;

			byte[] buf = buffer.GetBuffer();
			if(buf[0]==srtdStart && by==srtdEnd)
				return true;

			if(buf[0]==ertdStart && by==ertdEnd)
				return true;

			return false;
		}

		private void ProcessByte(byte by)
		{
			// A start byte or the size limit resets both the buffer and the binary count.
			bool isStart = this.IsStart(by);
			if(isStart || buffer.Length>=maxBufferSize)
			{
				buffer.SetLength(0);
				receiveBinaryBytes = 0;
			}

			// Bytes between frames are ignored. After a size-limit reset the buffer is empty, so
			// the current byte is dropped too unless it is a start byte.
			if(buffer.Length<1 && !isStart)
				return;

			buffer.WriteByte(by);

			// we are receiving a binary block, so don't process anything
			if(HandleBinaryBlock(by))
				return;

			//  have we hit an end block?
			if(!IsEnd(by))
				return;

			// A frame whose number fields are not digits gives no request, and the bytes after it
			// are still read.
			try{ ProcessBuffer(); }
			catch(FormatException)
			{}

			// Cleared whether or not a request was decoded, so the next frame starts empty.
			buffer.SetLength(0);
		}

		/// <summary>
		/// Called after byLast is appended. Returns true when byLast belongs to a binary block,
		/// either as one of its counted bytes or as the STX that opens it.
		/// </summary>
		private bool HandleBinaryBlock(byte byLast)
		{
			// If we should still be receiving a binary block:
			if(receiveBinaryBytes>0)
			{
				// The block ends by count alone, so start and end bytes inside it are kept as
				// data.
				receiveBinaryBytes--;
				return true;
			}

			// we aren't receiving binary (yet):
			if(byLast!=STX)
				return false;

			//  enhanced rtd, but not minimum eRtd length
			byte[] buf = buffer.GetBuffer();
			if(buf[0]!=ertdStart)
				return false;

			if(buffer.Length<binarySizeMinimum)
				return false;

			// Example: bytes 2 to 8 reading "0000120" give a count of 120, and the next 120 bytes
			// go into the buffer unchecked. Non-digits, or a count below 1, leave the STX as an
			// ordinary byte.
			string len = Encoding.ASCII.GetString(buf,binaryCountOffset,binaryCountLength);
			int count;
			try{ count = Convert.ToInt32(len); }
			catch
			{ count = -1; }

			if(count<1) return false;

			receiveBinaryBytes = count;
			return true;
		}

		/// <summary>
		/// A buffer whose first byte is neither start byte gives no request; only ProcessMessage
		/// can pass such a buffer.
		/// </summary>
		private void ProcessBuffer()
		{
			byte[] buf = buffer.GetBuffer();
			if(buf[0]==srtdStart)
			{
				HandleStandardRtd();
				return;
			}
			if(buf[0]==ertdStart)
			{
				HandleEnhancedRtd();
			}
		}

		/// <summary>
		/// Fields are fixed-width ASCII read from the current position, so each decoder sets
		/// Position before its first read.
		/// </summary>
		private string ReadString(BinaryReader reader, int count)
		{
			return Encoding.ASCII.GetString(reader.ReadBytes(count));
		}

		/// <summary>
		/// Throws FormatException on non-digit text, which abandons the decoding of the whole
		/// frame.
		/// </summary>
		private int ReadInt(BinaryReader reader, int count)
		{
			return Convert.ToInt32(ReadString(reader,count));
		}

		#region RtdAdapter Methods:
		// Standard Rtd
		private void HandleStandardRtd()
		{
			if(this.buffer.Length<minSrtdLength) return;

			BinaryReader reader = new BinaryReader(buffer);
			buffer.Position = 2;
			// Example: bytes 2 to 5 reading "1234" give frame 12 and dim 3, and then the frame
			// becomes 12 + 400 = 412. Bytes 6 and 7 are skipped.
			int frame = this.ReadInt(reader,2);
			int dim = this.ReadInt(reader,1);
			frame += (100*ReadInt(reader,1));
			buffer.Position += 2;
			// The body runs from byte 8 up to, but not including, the end byte, so a 9-byte frame
			// gives an empty body.
			MemoryStream body = new MemoryStream(reader.ReadBytes((int)(buffer.Length-buffer.Position-1)));

			// Only dim values 2 and 3 add a dimming request, so a standard frame yields two or
			// three requests, in the order dimming, data, select frame.
			if(dim==2 || dim==3)
			{
				XrtdRequest dimmingRequest = new XrtdRequest();
				dimmingRequest.Method = DimmingMethod;
				dimmingRequest.Headers[RtdHeaders.Dimming] = dim.ToString();
				requests.Add(dimmingRequest);
			}

			XrtdRequest dataRequest = new XrtdRequest();
			dataRequest.Method = DataMethod;
			dataRequest.Headers[RtdHeaders.Offset] = "0";
			dataRequest.Body = body;
			requests.Add(dataRequest);

			XrtdRequest selectFrameRequest = new XrtdRequest();
			selectFrameRequest.Method = SelectFrameMethod;
			selectFrameRequest.Headers[RtdHeaders.Frame] = frame.ToString();
			requests.Add(selectFrameRequest);
		}

		// Enhanced Rtd
		private void HandleEnhancedRtd()
		{
			// 17 bytes are 13 header bytes plus the 4 trailing bytes, with no parameters.
			if(!IsValidERtdLength(0))
				return;

			BinaryReader reader = new BinaryReader(buffer);

			buffer.Position = 1;
			// The label is parsed before the checksum is tested, so a non-digit label throws even
			// in a frame whose checksum would fail.
			int label = this.ReadInt(reader,1);
			if(!this.IsCheckSumValid())
				return;

			buffer.Position = eRtdCommandOffset;
			// Example: "004" gives Data. A value with no member still casts and falls to default,
			// which adds no request. After this read the position is at the parameters.
			ErtdCommands command = (ErtdCommands)this.ReadInt(reader,3);

			XrtdRequest request = new XrtdRequest();
			request.Headers[RtdHeaders.Label] = label.ToString();
			// The header holds the number without leading zeros, for example "4".
			request.Headers[RtdHeaders.Command] = ((int)command).ToString();

			switch(command)
			{
				case ErtdCommands.BlankSign:
				{
					// If the frame is too short, this request is still added below, carrying only
					// Label and Command and no Method.
					FillRequestWithSingleSignParameter(request,reader,BlankSignMethod);
					break;
				}

				case ErtdCommands.Dimming:
				{
					if(!IsValidERtdLength(4))
						return;

					request.Method = DimmingMethod;
					request.Headers[RtdHeaders.Sign] = this.ReadString(reader,2);
					request.Headers[RtdHeaders.Dimming] = this.ReadString(reader,2);
					break;
				}

				case ErtdCommands.StartSequence:
				case ErtdCommands.StartSequenceLong:
				{
					// 25 is sign 2, mode 1, times 5, drive 1 and two 8-byte names; the long form
					// uses 32-byte names, giving 73.
					if(!IsValidERtdLength(command==ErtdCommands.StartSequenceLong ? 73 : 25))
						return;

					int strLength = (command==ErtdCommands.StartSequenceLong) ? 32 : 8;
					request.Method = StartSequenceMethod;
					request.Headers[RtdHeaders.Sign] = this.ReadString(reader,2);
					request.Headers[RtdHeaders.DisplayMode] = this.ReadString(reader,1);
					request.Headers[RtdHeaders.NumberOfTimes] = this.ReadString(reader,5);
					request.Headers[RtdHeaders.Drive] = this.ReadString(reader,1);
					request.Headers[RtdHeaders.Library] = this.ReadString(reader,strLength);
					request.Headers[RtdHeaders.Sequence] = this.ReadString(reader,strLength);
					break;
				}

				case ErtdCommands.SelectFrame:
				{
					if(!IsValidERtdLength(6))
						return;

					request.Method = SelectFrameMethod;
					request.Headers[RtdHeaders.Sign] = this.ReadString(reader,2);
					request.Headers[RtdHeaders.Frame] = this.ReadString(reader,4);
					break;
				}

				case ErtdCommands.Data:
				case ErtdCommands.UnicodeData:
				case ErtdCommands.TabSeparatedData:
				{
					// 8 is buffer 1, update mode 1, offset 5 and one skipped byte.
					if(!IsValidERtdLength(8))
						return;

					request.Method = DataMethod;

					if(command==ErtdCommands.UnicodeData)
						request.Headers[RtdHeaders.Unicode] = true.ToString();
					else if (command==ErtdCommands.TabSeparatedData)
						request.Headers[RtdHeaders.TabSeparatedData] = true.ToString();

					request.Headers[RtdHeaders.DestinationBuffer] = this.ReadString(reader,1);
					request.Headers[RtdHeaders.UpdateMode] = this.ReadString(reader,1);
					request.Headers[RtdHeaders.Offset] = this.ReadString(reader,5);
					request.ContentType = "dak/rtd";

					buffer.Position += 1;
					// Example: in a 30-byte frame the body starts at byte 21 and takes 30 - 21 - 4
					// = 5 bytes, leaving out the 4 trailing bytes.
					request.Body = new MemoryStream(reader.ReadBytes((int)(buffer.Length-buffer.Position-4)));
					break;
				}

				case ErtdCommands.CaptureRtd:
				case ErtdCommands.CaptureRtdLong:
				{
					// 45 is sign 2, then for both source and destination a drive of 1, two 8-byte
					// names and a 4-byte frame, plus a delete flag of 1; with 32-byte names the
					// total is 141.
					if(!IsValidERtdLength(command==ErtdCommands.CaptureRtdLong ? 141 : 45))
						return;

					request.Method = CaptureMethod;
					int strLength = (command==ErtdCommands.CaptureRtdLong) ? 32 : 8;

					request.Headers[RtdHeaders.Sign] = this.ReadString(reader,2);
					request.Headers[RtdHeaders.SourceDrive] = this.ReadString(reader,1);
					request.Headers[RtdHeaders.SourceLibrary] = this.ReadString(reader,strLength);
					request.Headers[RtdHeaders.SourceSequence] = this.ReadString(reader,strLength);
					request.Headers[RtdHeaders.SourceFrame] = this.ReadString(reader,4);
					request.Headers[RtdHeaders.DestinationDrive] = this.ReadString(reader,1);
					request.Headers[RtdHeaders.DestinationLibrary] = this.ReadString(reader,strLength);
					request.Headers[RtdHeaders.DestinationSequence] = this.ReadString(reader,strLength);
					request.Headers[RtdHeaders.DestinationFrame] = this.ReadString(reader,4);
					request.Headers[RtdHeaders.DeleteExisting] = this.ReadString(reader,1);
					break;
				}

				case ErtdCommands.StartSchedule:
				case ErtdCommands.StartScheduleLong:
				{
					// 19 is sign 2, drive 1 and two 8-byte names; with 32-byte names it is 67.
					if(!IsValidERtdLength(command==ErtdCommands.StartScheduleLong ? 67 : 19))
						return;

					request.Method = StartScheduleMethod;
					int strLength = (command==ErtdCommands.StartScheduleLong) ? 32 : 8;

					request.Headers[RtdHeaders.Sign] = this.ReadString(reader,2);
					request.Headers[RtdHeaders.Drive] = this.ReadString(reader,1);
					request.Headers[RtdHeaders.Library] = this.ReadString(reader,strLength);
					request.Headers[RtdHeaders.Schedule] = this.ReadString(reader,strLength);
					break;
				}

				case ErtdCommands.EndSchedule:
				{
					FillRequestWithSingleSignParameter(request,reader,EndScheduleMethod);
					break;
				}

				case ErtdCommands.BlankRtd:
				{
					// 102 is buffer 1, update mode 1 and ten pairs of five-digit offset and
					// length.
					if(!IsValidERtdLength(102))
						return;

					request.Method = BlankDataMethod;
					request.Headers[RtdHeaders.DestinationBuffer] = this.ReadString(reader,1);
					request.Headers[RtdHeaders.UpdateMode] = this.ReadString(reader,1);

					StringBuilder offset = new StringBuilder();
					StringBuilder size = new StringBuilder();
					// The ten values of each kind are joined with ", ", for example "00000,
					// 00040".
					for(int i=0;i<blankDataItemCount;i++)
					{
						if(offset.Length>0) offset.Append(", ");
						if(size.Length>0) size.Append(", ");
						offset.Append(this.ReadString(reader,5));
						size.Append(this.ReadString(reader,5));
					}

					request.Headers[RtdHeaders.Offsets] = offset.ToString();
					request.Headers[RtdHeaders.Lengths] =size.ToString();
					break;
				}

				case ErtdCommands.OpenWindow:
				{
					if(!IsValidERtdLength(5))
						return;

					request.Method = OpenWindowMethod;

					request.Headers[RtdHeaders.Sign] = this.ReadString(reader,2);
					request.Headers[RtdHeaders.Window] = this.ReadString(reader,2);
					request.Headers[RtdHeaders.WindowCommand] = this.ReadString(reader,1);
					// An EOT right after the window command means row and column are absent. The
					// check for 5 parameter bytes already guarantees this byte lies inside the
					// frame, since the frame is at least 22 bytes and this is byte 18.
					byte by = reader.ReadByte();
					if(by==EOT)
						break;
					// The byte was the first digit of the row.
					buffer.Position -= 1;

					// 17 is the 5 bytes above plus six-character row and column fields.
					if(!IsValidERtdLength(17))
						return;

					request.Headers[RtdHeaders.Row] = this.ReadString(reader,6);
					request.Headers[RtdHeaders.Column] = this.ReadString(reader,6);
					break;
				}

				case ErtdCommands.Pause:
				{
					FillRequestWithSingleSignParameter(request,reader,PauseMethod);
					break;
				}

				case ErtdCommands.Resume:
				{
					FillRequestWithSingleSignParameter(request,reader,ResumeMethod);
					break;
				}

				case ErtdCommands.LoopQueue:
				{
					FillRequestWithSingleSignParameter(request,reader,LoopQueueMethod);
					break;
				}

				case ErtdCommands.UnloopQueue:
				{
					FillRequestWithSingleSignParameter(request,reader,UnloopQueueMethod);
					break;
				}

				case ErtdCommands.QueueSequence:
				{
					// This command always uses the long layout: 32-byte names, 73 bytes in all.
					if(!IsValidERtdLength(73))
						return;

					int strLength = 32;
					request.Method = QueueSequenceMethod;
					request.Headers[RtdHeaders.Sign] = this.ReadString(reader,2);
					request.Headers[RtdHeaders.DisplayMode] = this.ReadString(reader,1);
					request.Headers[RtdHeaders.NumberOfTimes] = this.ReadString(reader,5);
					request.Headers[RtdHeaders.Drive] = this.ReadString(reader,1);
					request.Headers[RtdHeaders.Library] = this.ReadString(reader,strLength);
					request.Headers[RtdHeaders.Sequence] = this.ReadString(reader,strLength);
					break;
				}

				case ErtdCommands.QueueWindow:
				{
					// Same layout as OpenWindow, including the optional row and column.
					if(!IsValidERtdLength(5))
						return;

					request.Method = QueueWindowMethod;
					request.Headers[RtdHeaders.Sign] = this.ReadString(reader,2);
					request.Headers[RtdHeaders.Window] = this.ReadString(reader,2);
					request.Headers[RtdHeaders.WindowCommand] = this.ReadString(reader,1);
					byte by = reader.ReadByte();
					if(by==EOT)
						break;
					// The byte was the first digit of the row.
					buffer.Position -= 1;

					if(!IsValidERtdLength(17))
						return;

					request.Headers[RtdHeaders.Row] = this.ReadString(reader,6);
					request.Headers[RtdHeaders.Column] = this.ReadString(reader,6);
					break;
				}

				case ErtdCommands.QueueNext:
				{
					FillRequestWithSingleSignParameter(request,reader,QueueNextMethod);
					break;
				}

				case ErtdCommands.QueueClear:
				{
					FillRequestWithSingleSignParameter(request,reader,QueueClearMethod);
					break;
				}

				default:
					return;
			}

			// Every listed command reaches this point once its fields are read. Short frames
			// return before it, except for the single-sign commands.
			requests.Add(request);
		}

		// helper Functions:
		private bool IsValidERtdLength(int paramsBytes)
		{
			// Example: with paramsBytes 6 the frame needs at least 13 + 6 + 4 = 23 bytes.
			if(this.buffer.Length>=(eRtdParamsOffset+paramsBytes+4))
				return true;

			return false;
		}

		/// <summary>
		/// Sums bytes 1 to len-4, skipping the start byte, keeps the low 8 bits and compares them
		/// with the two hex digits at len-3 and len-2, ignoring case. Example: a sum of 0x1A3 keeps
		/// 0xA3, so the digits must read A3 or a3.
		/// </summary>
		private bool IsCheckSumValid()
		{
			int len = (int)buffer.Length;
			byte[] buf = buffer.GetBuffer();

			int check = len-3;
			int sum = 0;
			for(int i=1;i<check;i++)
			{
				sum += buf[i];
			}

			sum = sum & 0xFF;
			string hex = "0123456789ABCDEF";
			if(char.ToUpper((char)buf[len-3])!= hex[(sum >> 4)] ||
				char.ToUpper((char)buf[len-2])!= hex[(sum & 0x0F)])
				return false;

			return true;
		}
		/// <summary>
		/// Needs 2 parameter bytes. In a shorter frame the request is left without Method and Sign,
		/// but the caller still adds it.
		/// </summary>
		private void FillRequestWithSingleSignParameter(XrtdRequest request, BinaryReader reader, string methodName)
		{
			if(!IsValidERtdLength(2))
				return;

			request.Method = methodName;
			request.Headers[RtdHeaders.Sign] = this.ReadString(reader,2);
		}
		#endregion
	}
}
