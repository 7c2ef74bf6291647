/*
 * Converts a configuration_profile object into its newer form. First, the library_name values of
 * the library_configuration children under library_configurations are split by their location
 * (FW_PATH or MODEL_PATH), and a port is parsed from the message configuration whose
 * message_identifier equals 305. Inside the transaction given by ExecuteSpecial, these values
 * become two indented JSON strings, added as the string properties platform_configuration and
 * model_configuration. The private nested classes only shape that JSON through their JsonProperty
 * names. Afterwards both source children are removed from the profile.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;
using Newtonsoft.Json;

namespace Jaldanex.Guide.Studio.Migration.From641
{
    [Export(typeof(IMigrationStep))]
    public class ConfigurationProfileMigrationStep : IMigrationStep
    {
        /// <summary>
        /// Stored for a configuration that has nothing to write, so both new properties are added
        /// even on a profile with no libraries and no port.
        /// </summary>
        private const string EMPTY_JSON = "{}";
        /// <summary>
        /// Compared with the message_identifier IntValue to pick the message configuration that
        /// carries the port parameter.
        /// </summary>
        private const int MESSAGE_IDENTIFIER_MONITOR = 305;

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion641;

        public void Migrate(IMigrationObject migrationObj)
        {
            if (IsConfigurationProfile(migrationObj))
            {
                var libraryConfigurations = migrationObj.GetChildByName("library_configurations");
                var customPlatformLibraries = GetCustomLibraryConfigurationsValues(libraryConfigurations, "FW_PATH");
                var customModelLibraries = GetCustomLibraryConfigurationsValues(libraryConfigurations, "MODEL_PATH");

                // Library names are gathered before the transaction, but the port is read later,
                // inside AddConfigurations, from message_configurations.
                migrationObj.ExecuteSpecial(t => AddConfigurations(customPlatformLibraries, customModelLibraries, migrationObj, t));

                // Removal follows the ExecuteSpecial call because its action still reads
                // message_configurations to find the port.
                migrationObj.RemoveProperty("library_configurations");
                migrationObj.RemoveProperty("message_configurations");
            }
        }

        private bool IsConfigurationProfile(IMigrationObject migrationObj)
        {
            return migrationObj.TypeNameEquals("configuration_profile");
        }

        /// <summary>
        /// Keeps the library_configuration children whose location string equals libraryPath
        /// exactly, using case-sensitive comparison. It returns every library_name value of those
        /// children, in child order, as a new list. A child with several library_name properties
        /// contributes each of them.
        /// </summary>
        private static IList<string> GetCustomLibraryConfigurationsValues(IMigrationObject migrationObj,
            string libraryPath)
        {
            var customLibraries = migrationObj.GetChildrenByType("library_configuration");

            var librariesInPath = customLibraries.Where(cl => IsMatchingLibraryPath(cl, libraryPath));
            var libraries = librariesInPath.SelectMany(cl => cl.GetProperties()).Where(l => l.Name.Equals("library_name"))
                .Select(l => l.Value<StringValue>().Data).ToList();

            return libraries;
        }

        /// <summary>
        /// A missing location property, or a null StringValue for it, counts as no match rather
        /// than raising an error.
        /// </summary>
        private static bool IsMatchingLibraryPath(IMigrationObject customLibrary, string libraryPath)
        {
            var location = customLibrary.FindProperty("location");
            if (location == null)
            {
                return false;
            }

            var locationStringValue = location.Value<StringValue>();
            if (locationStringValue == null)
            {
                return false;
            }

            return locationStringValue.Data.Equals(libraryPath);
        }

        /// <summary>
        /// Serialized shape of platform_configuration: gtf.core.pluginstoload lists the plugins and
        /// gtf.servicemapper.port holds the port; a null ServiceMapper is omitted because
        /// SerializeObject ignores nulls.
        /// </summary>
        private class PlatformJson
        {
            [JsonProperty(PropertyName = "gtf")]
            public Gtf Gtf { get; set; }
        }

        private class Gtf
        {
            [JsonProperty(PropertyName = "core")]
            public Core Core { get; set; }

            [JsonProperty(PropertyName = "servicemapper")]
            public ServiceMapper ServiceMapper { get; set; }
        }

        private class Core
        {
            [JsonProperty(PropertyName = "pluginstoload")]
            public IEnumerable<string> PluginsToLoad { get; set; }
        }

        private class ServiceMapper
        {
            [JsonProperty(PropertyName = "port")]
            public int Port { get; set; }
        }

        /// <summary>
        /// Serialized shape of model_configuration, holding only gtf.model.pluginstoload.
        /// </summary>
        private class ModelJson
        {
            [JsonProperty(PropertyName = "gtf")]
            public GtfModel GtfModel { get; set; }
        }

        private class GtfModel
        {
            [JsonProperty(PropertyName = "model")]
            public Model Model { get; set; }
        }

        private class Model
        {
            [JsonProperty(PropertyName = "pluginstoload")]
            public IList<string> PluginsToLoad { get; set; }
        }

        /// <summary>
        /// Both properties are added to the profile by its id within the given transaction, and
        /// both use the same string LoadingType.
        /// </summary>
        private void AddConfigurations(IList<string> platformCustomLibraries, IList<string> modelCustomLibraries, IMigrationObject profile, ITransaction transaction)
        {
            var stringType = new LoadingType(new DefaultTypeLoader("string"));

            var platformConfiguration = CreatePlatformConfig(platformCustomLibraries, profile);
            transaction.AddProperty(profile.Id, "platform_configuration",
                new StringValue(platformConfiguration, stringType));

            var modelConfiguration = CreateModelConfig(modelCustomLibraries);
            transaction.AddProperty(profile.Id, "model_configuration",
                new StringValue(modelConfiguration, stringType));
        }

        /// <summary>
        /// An empty list yields "{}" instead of a model object with an empty plugin array.
        /// </summary>
        private string CreateModelConfig(IList<string> modelCustomLibraries)
        {
            if (!modelCustomLibraries.Any())
            {
                return EMPTY_JSON;
            }

            return CreateModelConfigurationJson(modelCustomLibraries);
        }

        private string CreateModelConfigurationJson(IList<string> modelCustomLibraries)
        {
            var configuration = new ModelJson
            {
                GtfModel = new GtfModel
                {
                    Model = new Model
                    {
                        PluginsToLoad = modelCustomLibraries
                    }
                }
            };
            return SerializeObject(configuration);
        }

        /// <summary>
        /// Produces indented output and drops null members; this drop is what leaves servicemapper
        /// out when no port was found.
        /// </summary>
        private string SerializeObject(object toSerialize)
        {
            return JsonConvert.SerializeObject(toSerialize, Formatting.Indented, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
        }

        /// <summary>
        /// Adds GtfService to customLibraries itself when a port exists, so the caller's list is
        /// changed. Example: port 8080 and no FW_PATH libraries give pluginstoload ["GtfService"]
        /// plus servicemapper port 8080. No port with libraries ["A"] gives pluginstoload ["A"] and
        /// no servicemapper. No port and no libraries give "{}".
        /// </summary>
        private string CreatePlatformConfig(IList<string> customLibraries, IMigrationObject profile)
        {
            var port = GetMonitorPortConfiguration(profile);
            if (port.HasValue)
            {
                customLibraries.Add("GtfService");
            }

            if (!customLibraries.Any() && !port.HasValue)
            {
                return EMPTY_JSON;
            }

            return CreatePlatformConfigurationJson(customLibraries, port);
        }

        private string CreatePlatformConfigurationJson(IList<string> customLibraries, int? port)
        {
            var config = new PlatformJson
            {
                Gtf = new Gtf
                {
                    Core = new Core{PluginsToLoad = customLibraries},
                    ServiceMapper = port == null ? null : new ServiceMapper {Port = port.Value}
                }
            };
            return SerializeObject(config);
        }

        /// <summary>
        /// Follows message_configurations, then its first child whose message_identifier is 305,
        /// then that child's parameters string. Any missing link along the way returns null, which
        /// means no port and no GtfService entry.
        /// </summary>
        private static int? GetMonitorPortConfiguration(IMigrationObject profile)
        {
            var messageConfigurations = profile.GetChildByName("message_configurations");
            if (messageConfigurations == null)
            {
                return null;
            }

            var monitorMessageConfiguration = messageConfigurations.GetChildren().FirstOrDefault(HasMonitorMessageIdentifier);
            if (monitorMessageConfiguration == null)
            {
                return null;
            }

            var parameters = monitorMessageConfiguration.FindProperty("parameters");
            if (parameters == null)
            {
                return null;
            }

            var parametersValue = parameters.Value<StringValue>();
            if (parametersValue == null)
            {
                return null;
            }

            return ParsePortNumber(parametersValue.Data);
        }

        /// <summary>
        /// Accepts text that starts, after optional whitespace, with UINT16, whitespace and digits,
        /// and returns those digits as an int. Example: "  UINT16 8080 x" gives 8080, and "UINT8
        /// 12" fails the match. "UINT16 99999999999" matches but overflows int, so TryParse fails
        /// and null is returned.
        /// </summary>
        private static int? ParsePortNumber(string parametersValue)
        {
            var match = Regex.Match(parametersValue, @"^\s*UINT16\s+([0-9]+)");
            if (!match.Success)
            {
                return null;
            }

            var portString = match.Groups[1];
            if (!int.TryParse(portString.Value, out var port))
            {
                return null;
            }

            return port;
        }

        /// <summary>
        /// Used as the FirstOrDefault predicate; a missing identifier or a null IntValue counts as
        /// not matching, so such children are skipped.
        /// </summary>
        private static bool HasMonitorMessageIdentifier(IMigrationObject messageConfiguration)
        {
            var messageIdentifier = messageConfiguration.FindProperty("message_identifier");
            if (messageIdentifier == null)
            {
                return false;
            }

            var messageIdentifierValue = messageIdentifier.Value<IntValue>();
            if (messageIdentifierValue == null)
            {
                return false;
            }

            return messageIdentifierValue.Data == MESSAGE_IDENTIFIER_MONITOR;
        }
    }
}
