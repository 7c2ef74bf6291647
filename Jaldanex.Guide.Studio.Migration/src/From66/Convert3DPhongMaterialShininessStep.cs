/*
 * Rewrites the shininess float of material widgets and PBR Phong material widgets from source
 * version 66 into a relative value. That value is the base-2 logarithm of the old value times 0.1,
 * and anything below 1 becomes 0. The step is exported through MEF as an IMigrationStep and acts
 * only on those two type names.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Migration;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Utilities;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;

namespace Jaldanex.Guide.Studio.Migration.From66
{
    [Export(typeof(IMigrationStep))]
    class Convert3DPhongMaterialShininessStep : IMigrationStep
    {
        public ApplicationVersion SourceVersion { get { return DefinedMigrationVersions.SourceVersion66; } }

        public void Migrate(IMigrationObject migrationObj)
        {
            if (migrationObj.TypeNameEquals(TypeNames66.MATERIAL_WIDGET) || migrationObj.TypeNameEquals(TypeNames66.PBR_PHONG_MATERIAL_WIDGET))
            {
                var shininessProperty = migrationObj.FindProperty(TypeMemberNames66.SHININESS);
                if (shininessProperty != null)
                {
                    // A property whose value is not a FloatValue is left untouched.
                    var oldShininessValue = shininessProperty.Value<FloatValue>();
                    if (oldShininessValue == null)
                    { return; }

                    float shininessValue = oldShininessValue.Data;
                    LoadingType floatType = new LoadingType(new DefaultTypeLoader(TypeNames66.FLOAT));
                    // The replacement value gets a freshly built LoadingType for
                    // TypeNames66.FLOAT, so it stays a float.
                    shininessProperty.SetValue(new FloatValue(ConvertToRelative(shininessValue), floatType));
                }
            }
        }

        private static float ConvertToRelative(float data)
        {
            // Example: 256 gives log2 256 = 8, times 0.1 = 0.8. An input of 1 gives 0, and 0.5, 0
            // and negative input also give 0, which keeps Math.Log away from zero and negative
            // arguments.
            return (data >= 1) ? ((float)Math.Log(data, 2) * 0.1f) : 0;
        }
    }
}
