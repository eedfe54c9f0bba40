using System;
using System.ComponentModel;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using EVRANO.General;

namespace EVRANO
{
	/// <summary>
	/// Message dispatch service component
	/// </summary>
	public class MessageDispatcher : Component
	{
		/// <summary>
		/// Message dispatch background worker.
		/// </summary>
		private BackgroundWorker backgroundWorker;
		private System.ComponentModel.IContainer components;

		#region Constructor
		/// <summary>
		/// Default constructor.
		/// </summary>
		public MessageDispatcher()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructor with a IContainer parameter.
		/// </summary>
		/// <param name="container">Container object that can control service lifetime for MessageDispatcher</param>
		public MessageDispatcher(IContainer container)
		{
			container.Add(this);

			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			// 
			// backgroundWorker
			// 
			this.backgroundWorker.WorkerSupportsCancellation = true;
		}
		#endregion

		/// <summary>
		/// Shuts down the dispatcher service and releases waiting update tasks.
		/// </summary>
		public void Shutdown()
		{
			// Signal the server to do shutdown, and cancel long-belt operations
			this.backgroundWorker.CancelAsync();

			// Abandon all messages when evrano is closing, including pending N/A read, N/A write and other tasks
			Globals.UpdateEvent.Set();
		}

		#region Excel Messages
		/// <summary>
		/// Generate Ex message for updating transmission indicator and queue.
		/// </summary>
		/// <param name="setting">Range definition</param>
		/// <param name="state">Transmission state</param>
		internal void DispatchUpdateIndicatorMessage2Excel(RangeSetting setting, TransmissionState state)
		{
			Object thisLock;

			// Acquire lock for editing the message queue
			Monitor.Enter(thisLock = Globals.Messages2Excel.SyncRoot);
			try
			{
				// Message fields: [MessageType: Integer, RangeSetting, TransmissionState]
				object[] eventargs = new object[3];

				eventargs[0] = EVRANO_Message.UpdateIndicator;
				eventargs[1] = setting;
				eventargs[2] = state;

				// Enqueue message
				Globals.Messages2Excel.Enqueue(eventargs);
			}
			finally
			{
				// Release queue lock
				Monitor.Exit(thisLock);
			}
		}

		/// <summary>
		/// Generate Ex notification message and queue.
		/// </summary>
		/// <param name="message">Notification message string</param>
		internal void DispatchNotificationMessage2Excel(string message)
		{
			Object thisLock;

			// Acquire lock for editing the message queue
			Monitor.Enter(thisLock = Globals.Messages2Excel.SyncRoot);
			try
			{
				// Message fields: [MessageType: Integer, Message: String]
				object[] eventargs = new object[2];
				eventargs[0] = EVRANO_Message.Notification;
				eventargs[1] = message;

				// Enqueue message
				Globals.Messages2Excel.Enqueue(eventargs);
			}
			finally
			{
				// Release queue lock
				Monitor.Exit(thisLock);
			}
		}

		/// <summary>
		/// Generate Ex message for changing highlight title range and queue.
		/// </summary>
		/// <param name="rangeSetting">Range definition</param>
		internal void DispatchHighlightTitleRangeMessage2Excel(RangeSetting rangeSetting)
		{
			Object thisLock;

			// Acquire lock for editing the message queue
			Monitor.Enter(thisLock = Globals.Messages2Excel.SyncRoot);
			try
			{
				// Message fields: [MessageType: Integer, RangeSetting]
				object[] eventargs = new object[2];
				eventargs[0] = EVRANO_Message.HighlightTitleRange;
				eventargs[1] = rangeSetting;

				// Enqueue message
				Globals.Messages2Excel.Enqueue(eventargs);
			}
			finally
			{
				// Release queue lock
				Monitor.Exit(thisLock);
			}
		}

		/// <summary>
		/// Generate Ex message for refreshing data range and queue.
		/// </summary>
		/// <param name="setting">Range definition</param>
		/// <param name="range">Range changed</param>
		internal void DispatchRefreshDataMessage2Excel(RangeSetting setting, UpdateRange range)
		{
			Object thisLock;

			// Acquire lock for editing the message queue
			Monitor.Enter(thisLock = Globals.Messages2Excel.SyncRoot);
			try
			{
				// Message fields: [MessageType: Integer, RangeSetting, Range]
				object[] eventargs = new object[3];
				eventargs[0] = EVRANO_Message.RefreshData;
				eventargs[1] = setting;
				eventargs[2] = range;

				// Enqueue message
				Globals.Messages2Excel.Enqueue(eventargs);
			}
			finally
			{
				// Release queue lock
				Monitor.Exit(thisLock);
			}
		}

		/// <summary>
		/// Generate Ex message for refreshing title range and queue.
		/// </summary>
		/// <param name="setting">Range definition</param>
		/// <param name="range">Range changed</param>
		internal void DispatchRefreshTitleMessage2Excel(RangeSetting setting, UpdateRange range)
		{
			Object thisLock;

			// Acquire lock for editing the message queue
			Monitor.Enter(thisLock = Globals.Messages2Excel.SyncRoot);
			try
			{
				// Message fields: [MessageType: Integer, RangeSetting, Range]
				object[] eventargs = new object[3];
				eventargs[0] = EVRANO_Message.RefreshTitle;
				eventargs[1] = setting;
				eventargs[2] = range;

				// Enqueue message
				Globals.Messages2Excel.Enqueue(eventargs);
			}
			finally
			{
				// Release queue lock
				Monitor.Exit(thisLock);
			}
		}

		/// <summary>
		/// Generate Ex message for refreshing highlight cell with current set value and queue.
		/// </summary>
		/// <param name="setting">Range definition</param>
		internal void DispatchHighlightCurrentMessage2Excel(RangeSetting setting)
		{
			Object thisLock;

			// Acquire lock for editing the message queue
			Monitor.Enter(thisLock = Globals.Messages2Excel.SyncRoot);
			try
			{
				// Message fields: [MessageType: Integer, RangeSetting]
				object[] eventargs = new object[2];
				eventargs[0] = EVRANO_Message.HighlightCurrent;
				eventargs[1] = setting;

				// Enqueue message
				Globals.Messages2Excel.Enqueue(eventargs);
			}
			finally
			{
				// Release queue lock
				Monitor.Exit(thisLock);
			}
		}

		/// <summary>
		/// Dispatches messages for updating actual headers and invokes format string switches while titles are changed.
		/// On receipt of this implies the hole data package is formatted or transfered, which produces a paging package 
		/// to output under same settings; for scroll solution, retrieved row data can be formated to output data package 
		/// under REALTIME settings.
		/// Here this method updates the settings, because most formatting algorithms driven by packaging settings according 
		/// to data arrival reception.
		/// </summary>
		/// <param name="header">Updated header setting</param>
		internal void DispatchHeaderMessage2Excel(Header header)
		{
			Object thisLock;

			// Acquire lock for editing the message queue
			Monitor.Enter(thisLock = Globals.Messages2Excel.SyncRoot);
			try
			{
				// Message fields: [MessageType: Integer, HeaderSetting]
				object[] eventargs = new object[2];
				eventargs[0] = EVRANO_Message.UpdateHeader;
				eventargs[1] = header;

				// Enqueue message
				Globals.Messages2Excel.Enqueue(eventargs);
			}
			finally
			{
				// Release queue lock
				Monitor.Exit(thisLock);
			}
		}

		/// <summary>
		/// Dispatches messages for inputting number to corresponding cells.
		/// Mapped fields come as name-value pairs, 0 -> "MilliSeconds","12". Corresponding cell content will changed accordingly.
		/// </summary>
		/// <param name="rangeSetting">Range setting</param>
		/// <param name="values">All the field values that should be inserted</param>
		/// <param name="index">Data cell index</param>
		internal void DispatchDataInputMessage2Excel(RangeSetting rangeSetting, Hashtable values, int index)
		{
			Object thisLock;

			// Acquire lock for editing the message queue
			Monitor.Enter(thisLock = Globals.Messages2Excel.SyncRoot);
			try
			{
				// Message fields: [MessageType: Integer, RangeSetting, Values: HashTable][Columns, Values], Integer
				object[] eventargs = new object[4];
				eventargs[0] = EVRANO_Message.ReflectDataInput;
				eventargs[1] = rangeSetting;
				eventargs[2] = values;
				eventargs[3] = index;

				// Enqueue message
				Globals.Messages2Excel.Enqueue(eventargs);
			}
			finally
			{
				// Release queue lock
				Monitor.Exit(thisLock);
			}
		}

		/// <summary>
		/// Generate toolbar update message and broadcast to queue.
		/// </summary>
		internal void DispatchToolbarUpdateMessage2Excel()
		{
			Object thisLock;

			// Acquire lock for editing the message queue
			Monitor.Enter(thisLock = Globals.Messages2Excel.SyncRoot);
			try
			{
				// Message fields: [MessageType: Integer]
				object[] eventargs = new object[1];
				eventargs[0] = EVRANO_Message.UpdateToolbar;

				// Enqueue message
				Globals.Messages2Excel.Enqueue(eventargs);
			}
			finally
			{
				// Release queue lock
				Monitor.Exit(thisLock);
			}
		}
		#endregion
		
		#region Messager Messages
		/// <summary>
		/// Generate messager center message and broadcast to queue.
		/// </summary>
		/// <param name="align">Alignment</param>
		/// <param name="line">Text line</param>
		internal void DispatchMessage2MessagerCenter(HorizontalAlignment align, string line)
		{
			Object thisLock;

			// Acquire lock for editing the message queue
			Monitor.Enter(thisLock = Globals.Messages2MessagerCenter.SyncRoot);
			try
			{
				// Message fields: [Alignment, Line]
				object[] eventargs = new object[2];
				eventargs[0] = align;
				eventargs[1] = line;

				// Enqueue message
				Globals.Messages2MessagerCenter.Enqueue(eventargs);
			}
			finally
			{
				// Release queue lock
				Monitor.Exit(thisLock);
			}
		}
		#endregion
	}
}
