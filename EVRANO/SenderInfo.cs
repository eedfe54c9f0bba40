/*
 * Wraps a CommandSetting so it can be sent automatically. It passes through the command row's ID,
 * holding time and record count, and the command's type. The transport string is built once in the
 * constructor. A PortSetting is built too, but only when the command names a port. RangeDisplay's
 * loop uses HoldingTime to decide on which ticks each sender goes out. Sort turns up to three
 * configured sort keys into one comma-separated order clause.
 */
using System;
using System.Text;
using EVRANO.General;

namespace EVRANO
{
    class SenderInfo
    {
        /// <summary>
        /// This public field is never read or set in this class, so callers own its value.
        /// </summary>
        public int CurIndex;//当前发送微代码的位置标记

        private PortSetting port;
        private CommandSetting command;
        private string transport = string.Empty;

        public SenderInfo(CommandSetting command)
        {
            this.command = command;
            // The transport string is formatted even when PortID is -1.
            this.transport = Globals.Configuration.FormatTransportString(this.command.Row.PortID);
            // A PortID of -1 means no port, and Port then stays null.
            if (this.command.Row.PortID != -1)
            {
                this.port = new PortSetting(Globals.Configuration.GetPortRow(this.command.Row.PortID));
            }  
        }

        public int CommandID
        {
            get { return command.Row.ID; }
        }

        public CommandType Type
        {
            get { return command.Type; }
        }

        public int HoldingTime
        {
            get { return command.Row.HoldingTime; }
        }

        public int RecordCount
        {
            get { return command.Row.RecordCount; }
        }

        public string Transport
        {
            get { return transport; }
        }

        public PortSetting Port
        {
            get { return port; }
        }

        public string Sort
        {
            get 
            {
                StringBuilder sb = new StringBuilder();

                // A key counts only when it names a header and its order is not None. Header Index
                // 2 with Desc gives "b2 DESC,a2 DESC". With the other order, the word is left
                // empty and "b2 ,a2 " keeps the spaces.
                if (command.Row.HeaderID1 != -1 && command.Row.Sort1 != (byte)SortOrder.None)
                {
                    EVRANODataSet.HeaderRow hr1 = Globals.Configuration.GetHeaderRow(command.Row.HeaderID1);
                    // The clause uses the header's position in its range, not its ID, to build the
                    // "b" and "a" names.
                    string orderKey = hr1.Index.ToString();
                    string order = string.Empty;
                    if (command.Row.Sort1 == (byte)SortOrder.Desc)
                    {
                        order = "DESC";
                    }

                    sb.Append("b" + orderKey);
                    sb.Append(" ");
                    sb.Append(order);
                    sb.Append(",");
                    sb.Append("a" + orderKey);
                    sb.Append(" ");
                    sb.Append(order);
                }

                if (command.Row.HeaderID2 != -1 && command.Row.Sort2 != (byte)SortOrder.None)
                {
                    EVRANODataSet.HeaderRow hr2 = Globals.Configuration.GetHeaderRow(command.Row.HeaderID2);
                    string orderKey = hr2.Index.ToString();
                    // A comma is added only when an earlier key has already written something, so
                    // skipping key 1 leaves no leading comma.
                    if (sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                    string order = string.Empty;
                    if (command.Row.Sort2 == (byte)SortOrder.Desc)
                    {
                        order = "DESC";
                    }

                    sb.Append("b" + orderKey);
                    sb.Append(" ");
                    sb.Append(order);
                    sb.Append(",");
                    sb.Append("a" + orderKey);
                    sb.Append(" ");
                    sb.Append(order);
                }

                if (command.Row.HeaderID3 != -1 && command.Row.Sort3 != (byte)SortOrder.None)
                {
                    EVRANODataSet.HeaderRow hr3 = Globals.Configuration.GetHeaderRow(command.Row.HeaderID3);
                    string orderKey = hr3.Index.ToString();
                    if (sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                    string order = string.Empty;
                    if (command.Row.Sort3 == (byte)SortOrder.Desc)
                    {
                        order = "DESC";
                    }

                    sb.Append("b" + orderKey);
                    sb.Append(" ");
                    sb.Append(order);
                    sb.Append(",");
                    sb.Append("a" + orderKey);
                    sb.Append(" ");
                    sb.Append(order);
                }

                // With no usable keys, the result is an empty string.
                return sb.ToString();
            }
        }
    }
}
