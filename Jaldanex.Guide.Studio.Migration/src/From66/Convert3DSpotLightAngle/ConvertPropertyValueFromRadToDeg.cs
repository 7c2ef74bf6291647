/*
 * Provides shared helpers that rewrite a migration property's value from radians to degrees. Float
 * and float-list values are converted numerically, while string values, used for script curves,
 * get a warning comment inserted instead. Each method does nothing when the property is null or
 * its value is not of the expected type. Otherwise it writes back a new value with a freshly built
 * LoadingType for the matching type name.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using Jaldanex.Guide.Studio.Migration;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;

namespace Jaldanex.Guide.Studio.Migration.From66.Convert3DSpotLightAngle
{
    public static class ConvertPropertyValueFromRadToDeg
    {
        #region Constants
        /// <summary>
        /// Inserted into the script text right after the first opening brace, so it starts on a new
        /// indented line inside that block.
        /// </summary>
        public const string SCRIPT_CURVE_WARNING_TEXT = "\n    //todo The unit from target property has been changed. Please convert return value from radians to degrees.";
        #endregion

        #region Methods
        public static void ConvertFloat(IMigrationProperty property)
        {
            if (property != null && property.Value<FloatValue>() != null)
            {
                var oldFloatValue = property.Value<FloatValue>();
                float floatValue = oldFloatValue.Data;

                LoadingType floatType = new LoadingType(new DefaultTypeLoader(TypeNames66.FLOAT));
                property.SetValue(new FloatValue(Rad2Deg(floatValue), floatType));
            }
        }

        public static void ConvertFloatList(IMigrationProperty property)
        {
            if (property != null && property.Value<FloatListValue>() != null)
            {
                var oldFloatListValue = property.Value<FloatListValue>();
                var floats = oldFloatListValue.Data;
                // Pre-sized to the source count; each converted value keeps its position in the
                // list.
                List<float> resultFloats = new List<float>(floats.Count);
                foreach (var item in floats)
                {
                    resultFloats.Add(Rad2Deg(item));
                }

                LoadingType floatListType = new LoadingType(new DefaultTypeLoader(TypeNames66.FLOAT_LIST));
                property.SetValue(new FloatListValue(ImmutableList.ToImmutableList(resultFloats), floatListType));
            }
        }

        public static void ConvertString(IMigrationProperty property)
        {
            if (property != null && property.Value<StringValue>() != null)
            {
                var oldStringValue = property.Value<StringValue>();
                var oldString = oldStringValue.Data;
                var pattern = new[] { '{' };
                // If the script contains no '{', IndexOfAny returns -1, so the insert position
                // becomes 0 and the warning lands at the very start of the text.
                var insertIndex = oldString.IndexOfAny(pattern);
                var newString = oldString.Insert(insertIndex + 1, SCRIPT_CURVE_WARNING_TEXT);

                LoadingType stringType = new LoadingType(new DefaultTypeLoader(TypeNames66.STRING));
                property.SetValue(new StringValue(newString, stringType));
            }
        }

        public static float Rad2Deg(float rad)
        {
            // Example: π/2 divided by π is 0.5, times 180 gives 90. One radian gives about 57.3.
            return rad / (float)Math.PI * 180f;
        }
        #endregion
    }
}
