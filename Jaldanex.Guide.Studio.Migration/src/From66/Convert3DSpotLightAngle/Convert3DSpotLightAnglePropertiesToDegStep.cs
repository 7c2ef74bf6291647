/*
 * Converts the inner and outer cone angle properties of every version-66 spot light from radians
 * to degrees with ConvertPropertyValueFromRadToDeg.ConvertFloat. A missing or non-float property
 * is skipped by that helper. Animations that target these angles are handled by the companion
 * animation step.
 */
using Jaldanex.Guide.Studio.Migration;
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From66.Convert3DSpotLightAngle
{
    [Export(typeof(IMigrationStep))]
    class Convert3DSpotLightAnglePropertiesToDegStep : MigrationStepBase
    {
        public override ApplicationVersion SourceVersion
        {
            get { return DefinedMigrationVersions.SourceVersion66; }
        }

        public override void Migrate(IMigrationObject migrationObj)
        {
            if (migrationObj.TypeNameEquals(TypeNames66.SPOT_LIGHT))
            {
                ConvertPropertyValueFromRadToDeg.ConvertFloat(migrationObj.FindProperty(TypeMemberNames66.CONE_ANGLE_INNER));
                ConvertPropertyValueFromRadToDeg.ConvertFloat(migrationObj.FindProperty(TypeMemberNames66.CONE_ANGLE_OUTER));
            }
        }
    }
}
