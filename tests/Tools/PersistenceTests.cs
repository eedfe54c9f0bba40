/*
 * Checks the XML named-value persistence. A subclass supplies the file path and element names.
 * Values with XML special characters survive a save and load, and a save from a second handler
 * merges into the file rather than replacing it. It also round-trips the machine configuration's
 * id and name and puts the machine's earlier state back afterwards.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Privifen.Library.Tools.Persistence;
using Xunit;

namespace Privifen.Tests.Tools
{
    public class PersistenceTests
    {
        /// <summary>
        /// Overrides only the path and the names of the root and per-config elements.
        /// </summary>
        private class PumpSettings : NamedValueXmlHandler
        {
            private readonly string path;

            public PumpSettings(string path)
            {
                this.path = path;
            }

            public override string PersistPath
            {
                get { return this.path; }
            }

            public override string RootElementName
            {
                get { return "Settings"; }
            }

            public override string ConfigElementName
            {
                get { return "Pump"; }
            }
        }

        [Fact]
        public void NamedValuesRoundTripAndASaveKeepsTheOthers()
        {
            // GetTempFileName creates an empty file. Deleting it leaves a unique path that does
            // not yet exist, so the first Save starts from nothing.
            string path = Path.GetTempFileName();
            File.Delete(path);
            try
            {
                PumpSettings settings = new PumpSettings(path);
                settings.Items["Rate"] = "12";
                // Contains <, & and double quotes, which XML must escape.
                settings.Items["Mode"] = "a<b & \"c\"";
                settings.Save();

                // A second handler that sets only Rate. After its save, both its Rate of 13 and
                // the first handler's Mode are read back.
                PumpSettings other = new PumpSettings(path);
                other.Items["Rate"] = "13";
                other.Save();

                PumpSettings read = new PumpSettings(path);
                read.Load();
                Assert.Equal("13", read.Items["Rate"]);
                Assert.Equal("a<b & \"c\"", read.Items["Mode"]);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MachineConfigurationSavesAndReloadsIdAndName()
        {
            // The machine's own file and registry backup: put back what was there, or remove them.
            MachineConfiguration config = new MachineConfiguration();
            // Tells the finally block whether to remove the file, its folder and the registry key,
            // or only to restore the old values.
            bool existed = File.Exists(config.PersistPath);
            config.Load();
            Guid oldId = config.MachineId;
            string oldName = config.Name;
            try
            {
                Guid id = Guid.NewGuid();
                config.MachineId = id;
                config.Name = "Pump house";
                config.Save();

                MachineConfiguration reloaded = new MachineConfiguration();
                reloaded.Load();
                Assert.Equal(id, reloaded.MachineId);
                Assert.Equal("Pump house", reloaded.Name);
            }
            finally
            {
                config.MachineId = oldId;
                config.Name = oldName;
                config.Save();
                if (!existed)
                {
                    File.Delete(config.PersistPath);
                    Directory.Delete(Path.GetDirectoryName(config.PersistPath));
                    // Removes the whole registry subtree the saves wrote.
                    Registry.LocalMachine.DeleteSubKeyTree(@"Software\Privifen");
                }
            }
        }
    }
}
