/*
 * Holds three independent ordered migration steps for version 6.7.4 models, together with the
 * TypeNames674 constants and type-name predicates they use. One step corrects type names on
 * objects and on property value types. Another rewrites the platform configuration JSON of
 * configuration profiles to add a fixed resource decoding setup. The third switches a visual
 * scene's DirectX renderer feature to the OpenGL3 renderer type. Each step acts only on the single
 * object passed to Migrate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Utilities;
using Newtonsoft.Json.Linq;

namespace Jaldanex.Guide.Studio.Migration.From674
{
    /// <summary>
    /// Replaces invalid working version type names with the current ones.
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class FixTypeNamesMigrationStep : IOrderedMigrationStep
    {
        /// <summary>
        /// Exact, case-sensitive lookup. A match here takes precedence and returns before the
        /// generic-bracket check runs.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, string> TypesToRename = new Dictionary<string, string>()
        {
            {"file", "string"},
        };

        public ApplicationVersion SourceVersion =>
            DefinedMigrationVersions.SourceVersion674;

        public int Order => MigrationStepOrder.FIX_TYPE_NAMES;

        /// <summary>
        /// Renames the object's own type first, then each property's value type, each through its
        /// own rename callback.
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            RenameType(migrationObj.TypeName, migrationObj.RenameType);

            foreach (var property in migrationObj.GetProperties())
            {
                RenameType(property.ValueTypeName, property.RenameValueType);
            }
        }

        private static void RenameType(string name, Action<string> rename)
        {
            if (name == null)
            {
                return;
            }

            if (TypesToRename.TryGetValue(name, out var newName))
            {
                rename(newName);
                return;
            }

            if (IsGenericType(name))
            {
                RenameGenericType(name, rename);
            }
        }

        /// <summary>
        /// Any '(' in the name counts. Names already written with angle brackets are left
        /// unchanged.
        /// </summary>
        private static bool IsGenericType(string name)
        {
            return name.Contains('(');
        }

        private static void RenameGenericType(string name, Action<string> rename)
        {
            // Generic types are written using angled brackets instead of round brackets.
            var correctedName = name.Replace('(', '<').Replace(')', '>');
            rename(correctedName);
        }
    }

    /// <summary>
    /// Extend project setting configurations with resource decoding settings.
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class AddDefaultResourceDecodersStep : IOrderedMigrationStep
    {
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion674;

        public int Order => MigrationStepOrder.ADD_DEFAULT_RESOURCE_DECODERS;

        /// <summary>
        /// Only configuration_profile objects are changed. The platform_configuration property is
        /// expected to exist and to hold a JSON string.
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            if (migrationObj.TypeNameEquals(TypeNames674.CONFIGURATION_PROFILE))
            {
                var platformConfigProp = migrationObj.FindProperty("platform_configuration");
                var platformConfigJsonValue = platformConfigProp.Value<StringValue>();
                var platformConfigJsonString = platformConfigJsonValue.Data;

                var platformJson = new Configuration.PlatformJson();
                platformJson.Deserialize(platformConfigJsonString);

                // Creates the Gtf section when the deserialized JSON has none, so ResourceSystem
                // can be assigned.
                if (platformJson.Gtf == null)
                {
                    platformJson.Gtf = new Configuration.Gtf();
                }

                // Replaces any existing resource system settings completely rather than merging
                // with them.
                platformJson.Gtf.ResourceSystem = CreateResourceConfiguration();

                platformConfigJsonString = platformJson.Serialize();
                // The new StringValue keeps the original property's value type.
                platformConfigProp.SetValue(new StringValue(platformConfigJsonString, platformConfigJsonValue.ValueType));
            }
        }

        /// <summary>
        /// Builds nine input-to-output decoder pairs that chain together. For example, an image
        /// descriptor goes DescriptorResource::image → ImagePath → EncodedMemImage → MemImage →
        /// NinePatchImage through successive pairs.
        /// </summary>
        private static Configuration.ResourceSystem CreateResourceConfiguration()
        {
            var toGtfEncodedImage = new Configuration.DefaultDecodingFormats()
            {
                InputFormat = "gtf::decoder::ImagePath",
                OutputFormat = "gtf::decoder::EncodedMemImage",
            };

            var toGtfEncodedMesh = new Configuration.DefaultDecodingFormats()
            {
                InputFormat = "gtf::decoder::MeshPath",
                OutputFormat = "gtf::decoder::EncodedMeshData",
            };

            var toGtfEncodedIbl = new Configuration.DefaultDecodingFormats()
            {
                InputFormat = "gtf::decoder::IBLPath",
                OutputFormat = "gtf::decoder::EncodedIBLData",
            };

            var toMemImage = new Configuration.DefaultDecodingFormats()
            {
                InputFormat = "gtf::decoder::EncodedMemImage",
                OutputFormat = "gtf::decoder::MemImage",
            };

            var toFontData = new Configuration.DefaultDecodingFormats()
            {
                InputFormat = "gtf::decoder::DescriptorResource::font",
                OutputFormat = "gtf::decoder::FontData",
            };

            var toScriptableMemImage = new Configuration.DefaultDecodingFormats()
            {
                InputFormat = "gtf::decoder::DescriptorResource::image",
                OutputFormat = "gtf::decoder::ImagePath",
            };

            var toScriptableIbl = new Configuration.DefaultDecodingFormats()
            {
                InputFormat = "gtf::decoder::DescriptorResource::ibl",
                OutputFormat = "gtf::decoder::IBLPath",
            };

            var toScriptableMesh = new Configuration.DefaultDecodingFormats()
            {
                InputFormat = "gtf::decoder::DescriptorResource::mesh",
                OutputFormat = "gtf::decoder::MeshPath",
            };

            var toMemScdrImage = new Configuration.DefaultDecodingFormats()
            {
                InputFormat = "gtf::decoder::MemImage",
                OutputFormat = "gtf::scdr::decoder::NinePatchImage",
            };

            // JObject.FromObject serializes each pair by its DefaultDecodingFormats property
            // names, and the JArray keeps this order.
            var defaultDecoders = new List<object>()
            {
                JObject.FromObject(toGtfEncodedImage),
                JObject.FromObject(toGtfEncodedMesh),
                JObject.FromObject(toGtfEncodedIbl),
                JObject.FromObject(toMemImage),
                JObject.FromObject(toFontData),
                JObject.FromObject(toScriptableMemImage),
                JObject.FromObject(toScriptableIbl),
                JObject.FromObject(toScriptableMesh),
                JObject.FromObject(toMemScdrImage),
            };

            // Stored as plain strings; all four entries also appear as formats in the decoder
            // pairs above.
            var residentFormats = new List<string>()
            {
                "gtf::decoder::FontData",
                "gtf::decoder::IBLPath",
                "gtf::decoder::ImagePath",
                "gtf::decoder::MeshPath",
            };

            var resourceConfig = new Configuration.ResourceSystem()
            {
                DefaultDecoding = new JArray(defaultDecoders),
                ResidentFormats = new JArray(residentFormats),
            };

            return resourceConfig;
        }
    }

    /// <summary>
    /// Applies rendering platform changes to Scenes (e.g. Scene DirectXRenderer becomes OpenGL3Renderer).
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class ReplaceDirectXWithOpenGl3Step : IOrderedMigrationStep
    {
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion674;

        public int Order => MigrationStepOrder.REPLACE_DX_WITH_OPEN_GL;

        /// <summary>
        /// Acts only on GtfVisualScene objects with a child named "features". Only the first
        /// property whose value type exactly equals DirectXRenderer is renamed; other properties
        /// stay as they are.
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            if (migrationObj.TypeNameEquals(TypeNames674.GTF_VISUAL_SCENE))
            {
                IMigrationObject feature = migrationObj.GetChildByName("features");
                IMigrationProperty rendererProperty = feature?.GetProperties().FirstOrDefault(p => p.ValueTypeName.Equals(TypeNames674.DIRECTX_RENDERER));
                if (rendererProperty != null)
                {
                    rendererProperty.RenameValueType(TypeNames674.OPENGL3_RENDERER);
                }
            }
        }
    }

    /// <summary>
    /// Known type names of version 6.7.4.
    /// </summary>
    public static class TypeNames674
    {
        public const string INT = "int";
        public const string BOOL = "bool";
        public const string FLOAT = "float";
        public const string STRING = "string";
        public const string COLOR = "color";
        public const string BOOL_LIST = "boollist";
        public const string INT_LIST = "intlist";
        public const string FLOAT_LIST = "floatlist";
        public const string STRING_LIST = "stringlist";
        public const string COLOR_LIST = "colorlist";
        public const string IMAGE = "image";
        public const string FONT = "font";
        public const string MESH = "mesh";
        public const string IBL = "ibl";
        public const string IMAGE_LIST = "imagelist";
        public const string FONT_LIST = "fontlist";
        public const string MESH_LIST = "meshlist";
        public const string IBL_LIST = "ibllist";
        public const string TRIGGER_LIST = "trigger_list";
        /// <summary>
        /// Together with OPENGL3_RENDERER, this is the pair ReplaceDirectXWithOpenGl3Step uses for
        /// its rename.
        /// </summary>
        public const string DIRECTX_RENDERER = "DirectXRenderer";
        public const string GTF_VISUAL_SCENE = "GtfVisualScene";
        public const string GTF_SCENE_GRAPH = "GtfSceneGraph";
        public const string GTF_AMBIENT_TEXTURE_FEATURE = "GtfAmbientTextureFeature";
        public const string GTF_EMISSIVE_TEXTURE_FEATURE = "GtfEmissiveTextureFeature";
        public const string GTF_SPECULAR_TEXTURE_FEATURE = "GtfSpecularTextureFeature";
        public const string OPENGL3_RENDERER = "OpenGL3Renderer";
        public const string CONFIGURATION_PROFILES = "profiles";
        public const string CONFIGURATION_PROFILE = "configuration_profile";
        public const string EVENT_GROUPS = "event_groups";
        public const string SKINS = "skins";
        public const string LANGUAGES = "languages";
        public const string MODULE = "module";
        public const string NAMESPACE = "namespace";
        public const string NAMESPACES = "namespaces";
        public const string CONTEXTS = "contexts";
        /// <summary>
        /// Same string as the key in FixTypeNamesMigrationStep.TypesToRename.
        /// </summary>
        public const string FILE = "file";
        public const string TEMPLATES = "templates";
        public const string VIEW_TRANSITION_ANIMATION_CONFIGURATIONS = "view_transition_animation_configurations";
        public const string EXIT_ANIMATIONS = "exit_animations";
        public const string ENTRY_ANIMATIONS = "entry_animations";
        public const string CHANGE_ANIMATIONS = "change_animations";
        public const string POPUP_ON_ANIMATIONS = "popup_on_animations";
        public const string POPUP_OFF_ANIMATIONS = "popup_off_animations";
        public const string STATE_MACHINES = "statemachines";
        public const string SCENE_CONFIGURATIONS = "scene_configurations";
        public const string STATES = "states";
        public const string TRANSITIONS = "transitions";
        public const string CHOICE_TRANSITIONS = "choice_transitions";
        public const string INTERNAL_TRANSITIONS = "internal_transitions";
        public const string LANGUAGE_PREFIX = "language_";
        public const string SKIN_PREFIX = "skin_";
        public const string HAPTIC = "haptic_";
        public const string LOGIC = "logic_";
        public const string VARIANT_VALUE_ITEM_SUFFIX = "item";
        public const string LIST = "list";
        public const string CHILDREN_LIST = "children_list";
        public const string FEATURE_LIST = "feature_list";
        
        /// <summary>
        /// Matches the round-bracket form "dp(". A name already rewritten to "dp&lt;...&gt;" by
        /// FixTypeNamesMigrationStep no longer matches. Null or empty names return false.
        /// </summary>
        public static bool IsDpType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return false;
            }
            return typeName.StartsWith("dp(");
        }
        
        /// <summary>
        /// Exact match only; null or empty return false.
        /// </summary>
        public static bool IsEventType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return false;
            }
            return typeName.Equals("event");
        }
        
        /// <summary>
        /// Suffix match; null or empty return false.
        /// </summary>
        public static bool IsDialogState(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return false;
            }
            return typeName.EndsWith("_dialog_state");
        }

        /// <summary>
        /// The object-based predicates delegate to the object's own type-name comparison and do no
        /// null check of their own.
        /// </summary>
        public static bool IsTriggerList(IMigrationObject migrationObj)
        {
            return migrationObj.TypeNameEquals(TRIGGER_LIST);
        }

        /// <summary>
        /// The "_template" suffix does not match names ending in "_template_instance";
        /// IsTemplateInstance checks those.
        /// </summary>
        public static bool IsTemplate(IMigrationObject migrationObject)
        {
            return migrationObject.TypeNameEndsWith("_template");
        }

        public static bool IsTemplateInstance(IMigrationObject widgetObj)
        {
            return widgetObj.TypeNameEndsWith("_template_instance");
        }

        /// <summary>
        /// Exact match on the singular configuration type name, not the plural collection name in
        /// VIEW_TRANSITION_ANIMATION_CONFIGURATIONS.
        /// </summary>
        public static bool IsVtaConfiguration(IMigrationObject vtaObj)
        {
            return vtaObj.TypeNameEquals("view_transition_animation_configuration");
        }
    }
}
