using System;
using System.Configuration;
using Microsoft.Win32;
using System.Net;

namespace Privifen.Library.Tools.Persistence
{
	/// <summary>
	/// Persists machine id and name with the machine.config file.
	/// </summary>
	public class MachineConfiguration : NamedValueXmlHandler {

        private const string machineConfigFile = "MachineConfig.xml";

        private string persistPath = null;

		/// <summary>
		/// Provides a registry backup.
		/// </summary>
        private const string propertiesSubKey = @"Software\Privifen\Common\MachineProperties";

		/// <summary>
		/// The machine id value name.
		/// </summary>
		public const string MachineIdValueName = "MachineId";
		
		/// <summary>
		/// The collection name value.
		/// </summary>
		public const string NameValueName = "MachineName";

		/// <summary>
		/// Creates a new machine configuration.
		/// </summary>
		public MachineConfiguration() {
		}

		/// <summary>
        /// Gets or sets a machine ID guid.
        /// </summary>
        public Guid MachineId
        {
			get {
                // An empty or missing value reads as Guid.Empty; a malformed string throws
                // FormatException from the Guid constructor.
                string guidString = Items[MachineIdValueName];
                if (guidString == null || guidString.Length < 1)
                    return Guid.Empty;

                return new Guid(guidString);
			}
			set {
                Items[MachineIdValueName] = value.ToString();
			}
		}

		/// <summary>
		/// Gets or sets a the machine name.
		/// </summary>
        public string Name
        {
			get {
                // Never returns null, so callers can use the name without a null check.
                string value = Items[NameValueName];
                if (value == null)
                    value = String.Empty;
                return value;
			}
			set {
                // Calling ToString on a null value throws, so a null name cannot be stored.
                Items[NameValueName] = value.ToString();
			}
		}


        #region NamedValueXmlHandler

        /// <summary>
        /// Path where it can be persisted.
        /// </summary>
        public override string PersistPath
        {
            // The path is computed once per instance and cached; the directory is created on first
            // access.
            get
            {
                // Use the cached version if we already have it.
                if (persistPath != null)
                    return persistPath;

                // Where the heck does it go?
                string commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // Under the common application data folder this resolves to the Privifen\Common
                // subfolder, shared by all users on the machine.
                string dakConfig = System.IO.Path.Combine(commonAppDataPath, dakConfigCommon);

                // Thread safe directory creation.
                lock (typeof(MachineConfiguration))
                {
                    // Make sure the common path exists first.
                    if (!System.IO.Directory.Exists(dakConfig))
                    {
                        // Create now.
                        System.IO.Directory.CreateDirectory(dakConfig);
                    }
                }

                // Combine the path.
                persistPath = System.IO.Path.Combine(dakConfig, machineConfigFile);
                return persistPath;
            }
        }

        /// <summary>
        /// The name of the root element.
        /// </summary>
        public override string RootElementName
        {
            get { return "Configuration"; }
        }

        /// <summary>
        /// The name of the configuration element.
        /// </summary>
        public override string ConfigElementName
        {
            get { return "Machine"; }
        }

        /// <summary>
        /// Sets default members if the machine id or name is not found.
        /// </summary>
        protected override void SetDefaults()
        {
            // Do not hold onto the key for registry persisted values.
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(propertiesSubKey))
            {
                // See if we have a machine id
                if (Items[MachineIdValueName] == null)
                {
                    // Try loading from the registry.
                    if (registryKey != null)
                    {
                        // Found it.
                        string machineId = registryKey.GetValue(MachineIdValueName) as string;
                        // An empty registry value is ignored so a fresh Guid is generated instead;
                        // a malformed one throws.
                        if (machineId != null && machineId.Length > 0)
                        {
                            MachineId = new Guid(machineId);
                        }
                    }

                    // Still not loaded so make a new one.
                    if (Items[MachineIdValueName] == null)
                    {
                        // Only reached when neither the XML file nor the registry supplied an id,
                        // so an existing id is never replaced.
                        Items[MachineIdValueName] = Guid.NewGuid().ToString();
                    }
                }

                // The name is resolved the same way: XML first, then registry, then the DNS host
                // name.
                if (Items[NameValueName] == null)
                {
                    // Try loading from the registr.
                    if (registryKey != null)
                    {
                        // Found it.
                        string name = registryKey.GetValue(NameValueName) as string;
                        if (name != null && name.Length > 0)
                        {
                            Name = name;
                        }
                    }

                    // Still not loaded so make a new one.
                    if (Items[NameValueName] == null)
                    {
                        Items[NameValueName] = Dns.GetHostName();
                    }
                }
            }
        }

        /// <summary>
        /// Allows you to save a registry backup.
        /// </summary>
        protected override void SaveRegistryBackup()
        {
            // Reliability.  There's no telling what will happen with the configuration file.
            if (MachineId != Guid.Empty)
            {
                // This is a nice cross-platform back up of configuration strings.
                using (RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(propertiesSubKey))
                {
                    // CreateSubKey under LocalMachine needs write access to that hive.
                    if (registryKey == null)
                        return;

                    // Save the machine Id.
                    registryKey.SetValue(MachineIdValueName, MachineId);

                    // Save the machine name.
                    registryKey.SetValue(NameValueName, Name);
                }
            }
        }
        #endregion
	}
}
