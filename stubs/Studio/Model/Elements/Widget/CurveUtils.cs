// Stand-in for the Studio editor (host program, not in this repository): animation curves. A curve is a
// widget in an animation container; its "target" property links it to the widget property or datapool
// item it animates, its "duration" and "delay" (ms) place it in time. The stand-in's target knows the
// curve types below; a new curve gets their default values.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.TypeSystem;
using LanguageExt;

namespace Jaldanex.Guide.Studio.Model.Elements.Widget
{
    public static class CurveUtils
    {
        public const string TARGET = "target";

        private static readonly IType FloatType = new ModelType("float");
        private static readonly IType IntType = new ModelType("int");

        internal static readonly IReadOnlyList<CurveType> CurveTypes = new[]
        {
            new CurveType("GtfConstCurveFloat", FloatType, "value"),
            new CurveType("GtfConstCurveS32", IntType, "value"),
            new CurveType("GtfLinearCurveFloat", FloatType, "velocity"),
            new CurveType("GtfLinearInterpolationCurveFloat", FloatType, "start", "end"),
            new CurveType("GtfQuadraticCurveFloat", FloatType, "acceleration", "velocity"),
            new CurveType("GtfSinusCurveFloat", FloatType, "frequency", "phase"),
            new CurveType("GtfFastStartCurveFloat", FloatType, "start", "end"),
            new CurveType("GtfSlowStartCurveFloat", FloatType, "start", "end"),
        };

        public static IEnumerable<IWidgetType> GetCurveTypes(IProjectContext projectContext)
        {
            return CurveTypes;
        }

        /// <summary>The member a curve of the type animates (its type is the type of the values it gives), or null for other types.</summary>
        public static ITypeMember GetTargetMember(IWidgetType curveType)
        {
            return CurveTypes.FirstOrDefault(type => type.Name == curveType?.Name)?.TargetMember;
        }

        public static bool IsCurve(IWidget widget)
        {
            return GetTargetMember(widget?.WidgetType) != null;
        }

        public static void SetCurveTargetToWidgetProperty(IPropertyContainer target, IWidgetPropertyHandle property, IWidget curve)
        {
            curve.SetPropertyValue(curve.FindPropertyByName(TARGET), new PropertyLinkModelValue(target, property));
        }

        public static void SetCurveTargetToDatapool(IWidget curve, IDpItem item)
        {
            curve.SetPropertyValue(curve.FindPropertyByName(TARGET), new DatapoolLinkModelValue(item));
        }

        public static ModelValue GetCurveTarget(this IWidget curve)
        {
            return curve.GetPropertyValue(curve.FindPropertyByName(TARGET));
        }

        public static Option<int> GetIntPropertyValue(this IPropertyContainer container, string propertyName)
        {
            return container.GetPropertyValue(container.FindPropertyByName(propertyName)) is IntModelValue value ? Prelude.Some(value.Value) : Option<int>.None;
        }

        /// <summary>The property's plain value (a number, bool or string), if it has one of type T.</summary>
        public static Option<T> GetPlainPropertyValue<T>(this IPropertyContainer container, string propertyName)
        {
            object value;
            switch (container.GetPropertyValue(container.FindPropertyByName(propertyName)))
            {
                case IntModelValue number:
                    value = number.Value;
                    break;
                case FloatModelValue number:
                    value = number.Value;
                    break;
                case BoolModelValue flag:
                    value = flag.Value;
                    break;
                case StringModelValue text:
                    value = text.Value;
                    break;
                default:
                    return Option<T>.None;
            }

            return value is T typed ? Prelude.Some(typed) : Option<T>.None;
        }

        internal class CurveType : WidgetType
        {
            public CurveType(string name, IType valueType, params string[] parameters) : base(name)
            {
                TargetMember = new TypeMember(TARGET, valueType);
                DefaultValues["duration"] = _ => new IntModelValue(1000);
                DefaultValues["delay"] = _ => new IntModelValue(0);
                foreach (string parameter in parameters)
                {
                    DefaultValues[parameter] = _ => valueType == IntType ? (ModelValue)new IntModelValue(0) : new FloatModelValue(0);
                }
            }

            public ITypeMember TargetMember { get; }
        }
    }
}

namespace Jaldanex.Guide.Studio.TypeSystem
{
    /// <summary>A member of a type: its name and the type of its values.</summary>
    public interface ITypeMember
    {
        string Name { get; }

        IType Type { get; }
    }

    public class TypeMember : ITypeMember
    {
        public TypeMember(string name, IType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public IType Type { get; }
    }
}
