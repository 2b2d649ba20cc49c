using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.Configuration;
using GARTENO.Model.Interfaces.Serialization;
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Serialization.V1;
using GARTENO.Model.Serialization.V1.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace GARTENO.Model.Serialization
{
    /// <summary>
    /// Saves and loads whole configurations as JSON through an IFileWrapper and always closes the
    /// wrapper afterwards.
    /// </summary>
    internal static class ConfigurationSerializer
    {
        // This magic number is required because the FileStream 
        // is responsible for the IOError "System.IO.IOException: Specified file is currently in use."
        // This number sets the buffer size of the stream writer and reader to 10kB
        // Setting this number to 4Byte (i.e. char) will again throw the exception    
        private const int BufferSize = 10 * 1024;
        /// <summary>
        /// Returned when the version header cannot be read, so no deserializer branch matches.
        /// </summary>
        private const int InvalidSerializerVersion = -1;

        // Capsule serialization
        public static bool SerializeTo(this IConfiguration configuration, IFileWrapper fileWrapper)
        {
            if (fileWrapper == null) { return false; }
            // Write mode creates or truncates the target file.
            if (!fileWrapper.Open(FileOpenMode.Write)) { return false; }

            try
            {
                // The writer leaves the stream open so the wrapper can still use it in Close,
                // which is where ZipWrapper packs the content.
                using (StreamWriter fileWriter = new StreamWriter(fileWrapper.FileStream, Encoding.UTF8, ConfigurationSerializer.BufferSize, true))
                {
                    //For easier refactoring we move the configuration classes into a temporary, flat serialization model              
                    MainFileContent fileContent = new MainFileContent()
                    {
                        FormulaSerializer   = configuration.CustomFormula       .ToSerializer_V1(),
                        ManagerSerializer   = configuration.ChannelManager      .ToSerializer_V1(),
                        PortSerializer      = configuration.PortSettings        .ToSerializer_V1(),
                        SettingsSerializer  = configuration.UserSettings        .ToSerializer_V1(),
                        XmlDriverSerializer = configuration.XmlDriverSettings   .ToSerializer_V1(),
                        VersionSerializer   = configuration.VersionInfo         .ToSerializer_V1()
                    };

                    JsonSerializer serializer = new JsonSerializer();
                    // Enums are written as names, so the file keeps working if enum numbering
                    // changes.
                    serializer.Converters.Add(new StringEnumConverter());
                    serializer.Serialize(fileWriter, fileContent);
                }
            }
            catch (Exception)
            {
                // Any failure is reported as false; a partly written file may remain.
                return false;
            }
            finally
            {
                fileWrapper.Close();
            }

            return true;
        }

        public static bool DeserializeFrom(this IConfiguration configuration, IFileWrapper fileWrapper)
        {
            if (fileWrapper == null) { return false; }
            if (!fileWrapper.Open(FileOpenMode.Read)) { return false; }

            try
            {
                // The first pass reads only Version, then the stream is rewound so the full parse
                // starts at the beginning.
                int serializerVersion = ReadSerializerVersionFrom(fileWrapper.FileStream);

                using (StreamReader sr = new StreamReader(fileWrapper.FileStream, Encoding.UTF8, false, BufferSize, true))
                using (JsonReader reader = new JsonTextReader(sr))
                {
                    // Only version 1 is handled; any other version, including -1, leaves the
                    // configuration untouched and still returns true.
                    if (serializerVersion == 1)
                    {
                        ConfigurationSerializer.Deserialize_V1(configuration, reader);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                fileWrapper.Close();
            }

            return true;
        }

        public static int ReadSerializerVersionFrom(Stream stream)
        {
            try
            {
                // Specifies the JSON serializer that is used to parse the configuration identification file
                using (StreamReader sr = new StreamReader(stream, Encoding.UTF8, false, ConfigurationSerializer.BufferSize, true))
                using (JsonReader reader = new JsonTextReader(sr))
                {
                    // Kept at -1 if the JSON has no Version property, though Deserialize replaces
                    // this instance.
                    SerializationVersionLookup fileContent = new SerializationVersionLookup
                    {
                        Version = ConfigurationSerializer.InvalidSerializerVersion
                    };

                    JsonSerializer serializer = new JsonSerializer();
                    // Deserialize returns null for empty JSON; dereferencing it throws and the
                    // catch returns -1.
                    fileContent = serializer.Deserialize<SerializationVersionLookup>(reader);

                    return fileContent.Version;
                }
            }
            catch (Exception)
            {
                return InvalidSerializerVersion;
            }
            finally
            {
                // Rewinds on every path, so the caller can parse again from the start.
                stream.Seek(0, SeekOrigin.Begin);
            }
        }

        public static void Deserialize_V1(IConfiguration configuration, JsonReader reader)
        {
            //For easier refactoring we move the configuration classes into a temporary flat serialization
            // after the serialization model is parsed, we apply the updates back to the original configuration
            // this way, we can be sure to never have invalid serializations, because the real configuration classes are never serialized
            JsonSerializer serializer = new JsonSerializer();
            serializer.Converters.Add(new StringEnumConverter());
            // Dates are kept as strings so text values are not changed while parsing.
            reader.DateParseHandling = DateParseHandling.None;
            JToken content = JToken.ReadFrom(reader);
            // Type names in the JSON are checked before ToObject, because AssetSettings uses
            // TypeNameHandling.Auto and would otherwise create any named type.
            if (!HasOnlyAssetSettingsTypes(content))
            {
                throw new JsonSerializationException("Unexpected type name in configuration file.");
            }
            MainFileContent fileContent = content.ToObject<MainFileContent>(serializer);

            configuration.CustomFormula     = fileContent.FormulaSerializer .ToCustomFormula_V1();
            configuration.PortSettings      = fileContent.PortSerializer    .ToPortSettings_V1();
            configuration.UserSettings      = fileContent.SettingsSerializer.ToUserSettings_V1();
            configuration.XmlDriverSettings = fileContent.XmlDriverSerializer.ToXmlDriverSettings_V1();

            // Special case begin ---------------------------------------------------------------------------
            // we backup the original group so that it is not overwritten when the user only wants to activate
            // another protocol, but keep the reference to the original
            IChannelManager channelManager  = fileContent.ManagerSerializer .ToManager_V1();
            // The existing channel manager is updated through CopyFrom instead of being replaced,
            // so references to it remain valid.
            configuration.ChannelManager.CopyFrom(channelManager);
            // The file's version goes into FileVersionInfo, not VersionInfo.
            configuration.FileVersionInfo   = fileContent.VersionSerializer.ToVersionInfo_V1();
            // Special case end -----------------------------------------------------------------------------
        }

        private static bool HasOnlyAssetSettingsTypes(JToken content)
        {
            JContainer container = content as JContainer;
            // A plain value holds no $type properties, so it passes.
            if (container == null) { return true; }

            Assembly assembly = typeof(IAssetSettingsSerializer).Assembly;
            foreach (JProperty property in container.Descendants().OfType<JProperty>())
            {
                if (property.Name != "$type") { continue; }
                // A $type that is not a string fails the check.
                if (property.Value.Type != JTokenType.String) { return false; }

                string[] parts = ((string)property.Value).Split(',');
                // A type name needs the form "Type, Assembly". Generic names with brackets are
                // rejected because their commas would split wrongly.
                if (parts.Length < 2 || parts[0].Contains("[")) { return false; }
                // The type must come from the same assembly as IAssetSettingsSerializer.
                if (new AssemblyName(parts[1].Trim()).Name != assembly.GetName().Name) { return false; }

                Type type = assembly.GetType(parts[0].Trim(), false);
                // Only types that exist and implement IAssetSettingsSerializer are accepted.
                if (type == null || !typeof(IAssetSettingsSerializer).IsAssignableFrom(type)) { return false; }
            }
            return true;
        }
    }

    // Specific fileHeader for reading version differences within the file stream
    internal class SerializationVersionLookup
    {
        /// <summary>
        /// Stays 0 if the property is missing from the header.
        /// </summary>
        public int Version { get; set; }
    }
}
