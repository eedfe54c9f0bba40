using System;
using System.Collections.Generic;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// The commands of one key, in the order of their rows' Index.
    /// </summary>
    internal class Script
    {
        private KeySetting parent;
        private List<CommandSetting> commands;

        public Script(KeySetting parent)
        {
            this.parent = parent;
        }

        public KeySetting Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Read from the key's command rows on first use. Setting a list stores its order: each
        /// row's Index becomes its position, from 0.
        /// </summary>
        public List<CommandSetting> Commands
        {
            get
            {
                if (commands == null)
                {
                    EVRANODataSet.CommandRow[] rows = parent.Row.GetCommandRows();
                    Array.Sort(rows, delegate(EVRANODataSet.CommandRow a, EVRANODataSet.CommandRow b) { return a.Index.CompareTo(b.Index); });
                    commands = new List<CommandSetting>();
                    foreach (EVRANODataSet.CommandRow row in rows)
                    {
                        commands.Add(NewCommandSetting(row));
                    }
                }
                return commands;
            }
            set
            {
                commands = value;
                short index = 0;
                foreach (CommandSetting command in commands)
                {
                    command.Row.Index = index++;
                }
            }
        }

        /// <summary>
        /// The setting class that edits a command of the row's type; a type with nothing more to
        /// set than the type itself gets a plain CommandSetting.
        /// </summary>
        public static CommandSetting NewCommandSetting(EVRANODataSet.CommandRow row)
        {
            switch ((CommandType)row.Type)
            {
                case CommandType.SignDimming:
                    return new SignDimmingSetting(row);
                case CommandType.StartSequence:
                    return new StartSequenceSetting(row);
                case CommandType.SelectFrame:
                    return new SelectFrameSetting(row);
                case CommandType.CaptureRtd:
                    return new CaptureRtdSetting(row);
                case CommandType.StartSchedule:
                    return new StartScheduleSetting(row);
                case CommandType.BlankSign:
                case CommandType.EndSchedule:
                    return new ErtdCommandSetting(row);
                case CommandType.Paging:
                    return new PagingSetting(row);
                case CommandType.Scrolling:
                    return new ScrollingSetting(row);
                case CommandType.Grouping:
                    return new GroupSetting(row);
                default:
                    return new CommandSetting(row);
            }
        }
    }
}
