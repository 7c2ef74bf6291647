// Stand-in for the Studio editor (host program, not in this repository): copy and paste of events, datapool
// items, state machines and templates through the Studio's own clipboard; a pasted copy gets a free name in the
// target namespace (for a state machine or template: also that of a target of its kind).
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.ObjectDatabase;

namespace Jaldanex.Guide.Studio.Model.Actions.Service
{
    /// <summary>What lies on the clipboard.</summary>
    public class CopyContext
    {
        /// <summary>The name of the copied element's type.</summary>
        public string ElementType { get; set; }

        public IModelElement Element { get; set; }
    }

    public class PasteContext
    {
        /// <summary>Whether what lies on the clipboard may be pasted here; null: anything.</summary>
        public Func<CopyContext, bool> TargetPredicate { get; set; }

        public IModelElement TargetElement { get; set; }

        public IProjectContext ProjectContext { get; set; }
    }

    public interface ICopyPasteService
    {
        bool CanCopy(IProjectContext projectContext, IModelElement element);

        Task Copy(IProjectContext projectContext, IModelElement element);

        bool CanPaste(PasteContext context);

        Task<IModelElement> Paste(PasteContext context);
    }

    [Export(typeof(ICopyPasteService))]
    public class CopyPasteService : ICopyPasteService
    {
        private static CopyContext _clipboard;

        public bool CanCopy(IProjectContext projectContext, IModelElement element)
        {
            return element is Event || element is DpItem || element is StateMachine || element is WidgetTemplate || Widget.AnimationModel.CanCopy(element) || WidgetCopy.CanCopy(element);
        }

        public Task Copy(IProjectContext projectContext, IModelElement element)
        {
            _clipboard = new CopyContext { ElementType = (element as ModelElement)?.TypeName, Element = element };
            return Task.CompletedTask;
        }

        public bool CanPaste(PasteContext context)
        {
            if (_clipboard != null && Widget.AnimationModel.CanCopy(_clipboard.Element))
            {
                return Widget.AnimationModel.CanPaste(_clipboard.Element, context.TargetElement);
            }

            if (_clipboard != null && WidgetCopy.CanCopy(_clipboard.Element))
            {
                return WidgetCopy.CanPaste(_clipboard.Element, context.TargetElement);
            }

            return _clipboard != null && TargetNamespace(_clipboard.Element, context.TargetElement) != null
                   && (context.TargetPredicate == null || context.TargetPredicate(_clipboard));
        }

        public Task<IModelElement> Paste(PasteContext context)
        {
            if (!CanPaste(context))
            {
                return Task.FromResult<IModelElement>(null);
            }

            if (Widget.AnimationModel.CanCopy(_clipboard.Element))
            {
                return ModelAction.Execute(context.ProjectContext, session => Widget.AnimationModel.Paste(session, _clipboard.Element, context.TargetElement));
            }

            if (WidgetCopy.CanCopy(_clipboard.Element))
            {
                return ModelAction.Execute(context.ProjectContext, session => WidgetCopy.Paste(session, _clipboard.Element, context.TargetElement));
            }

            Namespace target = TargetNamespace(_clipboard.Element, context.TargetElement);
            return ModelAction.Execute(context.ProjectContext, session =>
            {
                IModelPart copy = CreateCopy(_clipboard.Element);
                ((ModelElement)copy).Name = ModelNames.MakeUnique(((ModelElement)copy).Name, ModelNames.NamesOfKind(target, copy));
                target.AddPart(copy);
                session.SaveHierarchy(target);
                return (IModelElement)copy;
            });
        }

        private static IModelPart CreateCopy(IModelElement element)
        {
            if (element is Event @event)
            {
                var copy = new Event(new ObjectId(), @event.Name) { EventGroup = @event.EventGroup };
                foreach (var parameter in @event.Parameters)
                {
                    copy.AddParameter(new EventParameter(new ObjectId(), parameter.Name, parameter.Type));
                }

                return copy;
            }

            if (element is StateMachine stateMachine)
            {
                return stateMachine is DynamicStateMachine
                    ? new DynamicStateMachine(new ObjectId(), stateMachine.Name, stateMachine.TypeName)
                    : new StateMachine(new ObjectId(), stateMachine.Name, stateMachine.TypeName);
            }

            if (element is WidgetTemplate template)
            {
                return new WidgetTemplate(new ObjectId(), template.Name, WidgetCopy.Copy(template.Root));
            }

            var item = (DpItem)element;
            var itemCopy = new DpItem(new ObjectId(), item.Name, item.TypeName) { ItemType = item.ItemType };
            itemCopy.Value = CopyValue(itemCopy, item.Value);
            return itemCopy;
        }

        /// <summary>The target namespace, or for a state machine or template the namespace of a target of its kind.</summary>
        private static Namespace TargetNamespace(IModelElement copied, IModelElement target)
        {
            bool ofItsKind = copied is IStateMachine ? target is IStateMachine : copied is IWidgetTemplate && target is IWidgetTemplate;
            return target as Namespace ?? (ofItsKind ? (Namespace)((IModelPart)target).GetNamespace() : null);
        }

        /// <summary>The value, with the language or skin values it holds copied into the item's copy.</summary>
        private static ModelValue CopyValue(DpItem itemCopy, ModelValue value)
        {
            return CopyVariants<LanguageTag>(itemCopy, value) ?? CopyVariants<SkinTag>(itemCopy, value) ?? value;
        }

        private static ModelValue CopyVariants<T>(DpItem itemCopy, ModelValue value)
        {
            if (!((value as ElementModelValue)?.Element is VariantValues<T> values))
            {
                return null;
            }

            var valuesCopy = itemCopy.Add(new VariantValues<T>(values.TypeName));
            foreach (IVariantValueItem<T> variant in values.Values)
            {
                valuesCopy.Add(new VariantValueItem<T>(variant.Variant, CopyValue(itemCopy, variant.Value)));
            }

            return new ElementModelValue(valuesCopy);
        }
    }
}
