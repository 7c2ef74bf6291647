/*
 * Converts animation values that drive a spot light's inner or outer cone angle from radians to
 * degrees. For each version-66 parallel animation, Migrate walks the entries of its children list
 * and keeps those whose target property is named coneAngleInner or coneAngleOuter.
 * ConvertAnimationValues then picks the members to convert by the animation's type name. Script
 * curves can't be converted numerically, so their script text gets a warning line instead. The
 * conversion helpers live in ConvertPropertyValueFromRadToDeg, which the step for the spot light's
 * own properties also uses.
 */
using Jaldanex.Guide.Studio.Migration;
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Studio.Migration.From66.Convert3DSpotLightAngle
{
    [Export(typeof(IMigrationStep))]
    class Convert3DSpotLightAngleAnimationToDegStep : MigrationStepBase
    {
        public override ApplicationVersion SourceVersion
        {
            get { return DefinedMigrationVersions.SourceVersion66; }
        }

        public override void Migrate(IMigrationObject migrationObj)
        {
            if (migrationObj.TypeNameEquals(TypeNames66.PARALLEL_ANIMATION))
            {
                // A missing children list yields an empty sequence, so the loop then does nothing.
                var childrenList = migrationObj.GetChildren().FirstOrDefault(p => p.TypeNameEquals(TypeNames66.CHILDREN_LIST))?.GetChildren() ?? Enumerable.Empty<IMigrationObject>();

                foreach (var child in childrenList)
                {
                    if (HasReferenceToSpotLightAngle(child))
                    {
                        ConvertAnimationValues(child);
                    }
                }
            }
        }

        /// <summary>
        /// Types not listed in the switch are left unchanged. The helpers skip a member that is
        /// missing or holds the wrong value type, because they check for null.
        /// </summary>
        private static void ConvertAnimationValues(IMigrationObject animationNode)
        {
            switch (animationNode.TypeName)
            {
                case TypeNames66.CONST_CURVE_FLOAT:
                    {
                        ConvertPropertyValueFromRadToDeg.ConvertFloat(animationNode.FindProperty(TypeMemberNames66.VALUE));
                        break;
                    }
                case TypeNames66.LINEAR_KEY_VALUE_INTERPOLATION_FLOAT:
                    {
                        ConvertPropertyValueFromRadToDeg.ConvertFloatList(animationNode.FindProperty(TypeMemberNames66.VALUES));
                        // Jumps on to convert start and end as well, so a key-value interpolation
                        // has its values list and both endpoints converted.
                        goto case TypeNames66.LINEAR_INTERPOLATION_FLOAT;
                    }
                case TypeNames66.LINEAR_INTERPOLATION_FLOAT:
                case TypeNames66.SLOW_START_FLOAT:
                case TypeNames66.FAST_START_FLOAT:
                    {
                        ConvertPropertyValueFromRadToDeg.ConvertFloat(animationNode.FindProperty(TypeMemberNames66.START));
                        ConvertPropertyValueFromRadToDeg.ConvertFloat(animationNode.FindProperty(TypeMemberNames66.END));
                        break;
                    }
                case TypeNames66.QUADRATIC_CURVE_FLOAT:
                    {
                        ConvertPropertyValueFromRadToDeg.ConvertFloat(animationNode.FindProperty(TypeMemberNames66.ACCELERATION));
                        // Jumps on so a quadratic curve also has its velocity and constant
                        // converted, the same as a linear curve.
                        goto case TypeNames66.LINEAR_CURVE_FLOAT;
                    }
                case TypeNames66.LINEAR_CURVE_FLOAT:
                    {
                        ConvertPropertyValueFromRadToDeg.ConvertFloat(animationNode.FindProperty(TypeMemberNames66.VELOCITY));
                        ConvertPropertyValueFromRadToDeg.ConvertFloat(animationNode.FindProperty(TypeMemberNames66.CONSTANT));
                        break;
                    }
                case TypeNames66.SINUS_CURVE_FLOAT:
                    {
                        ConvertPropertyValueFromRadToDeg.ConvertFloat(animationNode.FindProperty(TypeMemberNames66.AMPLITUDE));
                        ConvertPropertyValueFromRadToDeg.ConvertFloat(animationNode.FindProperty(TypeMemberNames66.CONSTANT));
                        break;
                    }
                case TypeNames66.SCRIPT_CURVE_FLOAT:
                    {
                        // The script sits on a child object named curve, not on the animation node
                        // itself.
                        var scriptCurve = animationNode.GetChildByName(TypeMemberNames66.CURVE);
                        ConvertPropertyValueFromRadToDeg.ConvertString(scriptCurve.FindProperty(TypeMemberNames66.SCRIPT));
                        break;
                    }
            }
        }

        private static bool HasReferenceToSpotLightAngle(IMigrationObject animationNode)
        {
            var target = animationNode.FindProperty(TypeMemberNames66.TARGET);
            // The null-conditional covers both a missing target property and a target that
            // references nothing; in either case the animation is not converted.
            var reference = target?.GetReferencedProperty();
            if (reference == null)
            { return false; }

            return reference.Name.Equals(TypeMemberNames66.CONE_ANGLE_INNER) || reference.Name.Equals(TypeMemberNames66.CONE_ANGLE_OUTER);
        }
    }
}
