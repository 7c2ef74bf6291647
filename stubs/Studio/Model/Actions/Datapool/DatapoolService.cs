// Stand-in for the Studio editor (host program, not in this repository): the datapool service: creates
// items and changes where an item's value comes from (plain value, script, link to another item,
// language or skin variants, one font or several).
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Actions.Datapool
{
    public interface IDatapoolService
    {
        IDpItem CreateDatapoolItem(IWriteSession session, IProjectContext projectContext, INamespace @namespace, IType type);

        void SetDatapoolLink(IWriteSession session, IProjectContext projectContext, IDpItem item, IDpItem target, ModelValue index);

        void RemoveDatapoolLink(IWriteSession session, IProjectContext projectContext, IDpItem item);

        void ConvertToScript(IWriteSession session, IProjectContext projectContext, IDpItem item);

        void ConvertToPlainValue(IWriteSession session, IProjectContext projectContext, IDpItem item);

        void AddLanguageSupport(IWriteSession session, IProjectContext projectContext, IDpItem item);

        void RemoveLanguageSupport(IWriteSession session, IProjectContext projectContext, IDpItem item);

        void AddSkinSupport(IWriteSession session, IProjectContext projectContext, IDpItem item);

        void RemoveSkinSupport(IWriteSession session, IProjectContext projectContext, IDpItem item);

        void ConvertFontToMultiFont(IWriteSession session, IDpItem item);

        void ConvertMultiFontToFont(IWriteSession session, IDpItem item);
    }

    [Export(typeof(IDatapoolService))]
    public class DatapoolService : IDatapoolService
    {
        public IDpItem CreateDatapoolItem(IWriteSession session, IProjectContext projectContext, INamespace @namespace, IType type)
        {
            string name = ModelNames.MakeUnique(type.Name, @namespace.DpItems.Items.Select(i => i.Name));
            var item = new DpItem(new ObjectId(), name, type.Name) { ItemType = type, Value = DefaultValue(type) };
            ((Namespace)@namespace).AddPart(item);
            session.SaveHierarchy(@namespace);
            return item;
        }

        public void SetDatapoolLink(IWriteSession session, IProjectContext projectContext, IDpItem item, IDpItem target, ModelValue index)
        {
            SetValue(session, item, new DatapoolLinkModelValue(target));
        }

        /// <summary>The item keeps the linked item's present value.</summary>
        public void RemoveDatapoolLink(IWriteSession session, IProjectContext projectContext, IDpItem item)
        {
            if (item.Value is DatapoolLinkModelValue link)
            {
                SetValue(session, item, link.Item.Value);
            }
        }

        public void ConvertToScript(IWriteSession session, IProjectContext projectContext, IDpItem item)
        {
            SetValue(session, item, new ScriptModelValue(ToScript(item.Value)));
        }

        /// <summary>A script that is a literal of the item's type becomes that value; any other becomes the type's default value.</summary>
        public void ConvertToPlainValue(IWriteSession session, IProjectContext projectContext, IDpItem item)
        {
            if (item.Value is ScriptModelValue script)
            {
                SetValue(session, item, FromScript(script.Script, item.ItemType));
            }
        }

        public void AddLanguageSupport(IWriteSession session, IProjectContext projectContext, IDpItem item)
        {
            AddVariants(session, item, new VariantValues<LanguageTag>(ProjectFile.LANGUAGE_PREFIX + item.ItemType.Name), projectContext.Project.Languages.Items.Cast<IModelElement>().ToArray());
        }

        /// <summary>The item keeps the default language's value.</summary>
        public void RemoveLanguageSupport(IWriteSession session, IProjectContext projectContext, IDpItem item)
        {
            RemoveVariants(session, item, item.GetVariantValues<LanguageTag>());
        }

        /// <summary>The stand-in's project has one skin, the default one (variant null).</summary>
        public void AddSkinSupport(IWriteSession session, IProjectContext projectContext, IDpItem item)
        {
            AddVariants(session, item, new VariantValues<SkinTag>(item.ItemType.Name), new IModelElement[] { null });
        }

        public void RemoveSkinSupport(IWriteSession session, IProjectContext projectContext, IDpItem item)
        {
            RemoveVariants(session, item, item.GetVariantValues<SkinTag>());
        }

        public void ConvertFontToMultiFont(IWriteSession session, IDpItem item)
        {
            SetValue(session, item, new MultiFontModelValue(new[] { item.Value }));
        }

        public void ConvertMultiFontToFont(IWriteSession session, IDpItem item)
        {
            if (item.Value is MultiFontModelValue multiFont)
            {
                SetValue(session, item, multiFont.Fonts.FirstOrDefault());
            }
        }

        private static void AddVariants<T>(IWriteSession session, IDpItem item, VariantValues<T> values, IModelElement[] variants)
        {
            var dpItem = (DpItem)item;
            ModelValue value = item.Value;
            dpItem.Add(values);
            foreach (IModelElement variant in variants)
            {
                values.Add(new VariantValueItem<T>(variant, value));
            }

            SetValue(session, item, new ElementModelValue(values));
        }

        private static void RemoveVariants<T>(IWriteSession session, IDpItem item, IVariantValues<T> values)
        {
            if (values == null)
            {
                return;
            }

            ((DpItem)item).Remove((ModelElement)values);
            SetValue(session, item, values.Values.FirstOrDefault()?.Value);
        }

        private static void SetValue(IWriteSession session, IDpItem item, ModelValue value)
        {
            ((DpItem)item).Value = value;
            session.SaveHierarchy(item);
        }

        private static ModelValue DefaultValue(IType type)
        {
            switch (type)
            {
                case IListType listType:
                    return new ListModelValue(listType, Enumerable.Empty<ModelValue>());
                default:
                    return FromScript(string.Empty, type);
            }
        }

        private static string ToScript(ModelValue value)
        {
            switch (value)
            {
                case StringModelValue text:
                    return "\"" + text.Value.Replace("\"", "\\\"") + "\"";
                case IntModelValue number:
                    return number.Value.ToString(CultureInfo.InvariantCulture);
                case FloatModelValue number:
                    return number.Value.ToString(CultureInfo.InvariantCulture);
                case BoolModelValue flag:
                    return flag.Value ? "true" : "false";
                case ListModelValue list:
                    return string.Join("\n", list.List.Select(ToScript));
                default:
                    return string.Empty;
            }
        }

        private static ModelValue FromScript(string script, IType type)
        {
            string literal = script.Trim();
            switch (type?.Name)
            {
                case "int":
                    return new IntModelValue(int.TryParse(literal, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0);
                case "float":
                    return new FloatModelValue(float.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0);
                case "bool":
                    return BoolModelValue.FromBool(literal == "true");
                default:
                    if (type is IListType listType)
                    {
                        var lines = literal.Split('\n').Where(line => line.Length > 0);
                        return new ListModelValue(listType, lines.Select(line => FromScript(line, null)));
                    }

                    return new StringModelValue(literal.Length >= 2 && literal.StartsWith("\"") && literal.EndsWith("\"")
                        ? literal.Substring(1, literal.Length - 2).Replace("\\\"", "\"")
                        : literal);
            }
        }
    }
}
