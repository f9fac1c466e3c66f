/*
 * Stores setup settings in configuration.xml in the application base directory through
 * XmlSerializer. Save writes a fresh copy with Key encrypted, and Get reads it back and decrypts
 * Key. Validate then requires an existing database file and a key equal to the built-in product
 * key, ignoring case.
 */
using System;
using System.Xml.Serialization;
using System.IO;


namespace Website.MonitorDataService
{
	/// <summary>
	/// Properties used for setting up the applicaiton
	/// </summary>
	public class SetupProperties
	{
		/// <summary>
		/// Private, so it is never written to configuration.xml.
		/// </summary>
		string productKey = "ILPBVM-7707";
			
		private XmlSerializer serializer;
		private string configurationPath;

        public string Key;
		public string MachineName;
		public string DatabasePath;
        public string Carbon;
        public DisabledChannel[] DisabledChannels;

		public SetupProperties()
		{
			serializer = new XmlSerializer(typeof(SetupProperties));
            configurationPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "configuration.xml");
		}
		/// <summary>
		///  Save the settings
		/// </summary>
		public void Save()
		{

			TextWriter writer = new StreamWriter(configurationPath);

			// A separate instance is serialized so this object's Key stays unencrypted after
			// saving.
			SetupProperties properties = new SetupProperties();
			properties.Key = Encryption.Encrypt(Key);			
			properties.MachineName = MachineName;
			properties.DatabasePath = DatabasePath;
            properties.DisabledChannels = DisabledChannels;
            properties.Carbon = Carbon;
			
			serializer.Serialize(writer, properties);
			writer.Close();

		}

		/// <summary>
		/// Get the settings
		/// </summary>
		public SetupProperties Get()
		{

			// Opened outside the try, so a missing file throws instead of returning defaults.
			FileStream fileStream = File.OpenRead(configurationPath);

			System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fileStream);
					
			// A file the serializer cannot read, or any failure while decrypting, yields an empty
			// SetupProperties.
			try
			{
				bool result;			
				result = serializer.CanDeserialize(reader);

				if(result == true)
				{		
					SetupProperties prop = (SetupProperties)serializer.Deserialize(reader);
					prop.Key = Encryption.Decrypt(prop.Key);						
					reader.Close();
					fileStream.Close();
					return prop;
				}
			}
			catch
			{

			}
			reader.Close();
			fileStream.Close();
			return new SetupProperties();
		}

		/// <summary>
		/// Validate the contents
		/// </summary>
		/// <returns></returns>
		public bool Validate()
		{
			bool valid = false;						

			// The database path is checked first; Key is read only when the file exists, and it
			// must not be null there since IsValidKey calls ToUpper on it.
			if(ValidateDBPath(DatabasePath))
			{
				if(!IsValidKey(Key))
				{
					 valid = false;
				}else
				{
					valid = true;
				}
			}else
			{
				valid = false;
			}

			return valid;
		}

		/// <summary>
		/// Validate the database path
		/// </summary>
		/// <param name="dbPath"></param>
		/// <returns></returns>
		public bool ValidateDBPath(string dbPath)
		{           
			bool valid = File.Exists(dbPath);
			return valid;
		}

		/// <summary>
		/// Is key valid
		/// </summary>
		/// <param name="pKey"></param>
		/// <returns></returns>
		public bool IsValidKey(string pKey)
		{
			if(pKey.ToUpper() == productKey.ToUpper())
			{
				return true;
			}else
				return false;	
	    }
	}
}
