/*
 * Builds the preview shown for a search hit inside a script function. CreatePreview resolves the
 * function from the hit, along with its owning parent, a title, the hit's text location and the
 * context widget. It also picks a sub-script label through runtime overload resolution on the
 * parent's type. A fresh breadcrumb view model is filled by the injected path controller.
 * Functions owned by a datapool item get an extended title and a hidden breadcrumb.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Editor.Script;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.StandardTypes;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// The <see cref="ISearchPreviewFactory"/> for <see cref="IScriptFunction"/> instances
    /// </summary>
    [Export(typeof(ISearchPreviewFactory))]
    internal class ScriptPreviewFactory : ISearchPreviewFactory
    {
        /// <summary>
        /// Supplied through the MEF importing constructor and used to fill a new path view model
        /// for each preview.
        /// </summary>
        readonly IModelPathController _modelPathController;

        /// <summary>
        /// Creates a new instance of the <see cref="ScriptPreviewFactory"/> class
        /// </summary>
        /// <param name="modelPathController">the model pathController</param>
        [ImportingConstructor]
        public ScriptPreviewFactory(IModelPathController modelPathController)
        {
            _modelPathController = modelPathController;
        }

        /// <inheritdoc />
        public bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            // Accepts any hit from which a script function can be resolved, not only text-location
            // parts.
            return ScriptUtils.GetScriptFunction(modelPart) != null;
        }

        /// <inheritdoc />
        public ISearchPreviewViewModel CreatePreview(
            IProjectContext projectContext, IModelPart modelPart)
        {
            // CanHandleResult guarantees a non-null function, which the calls below dereference.
            IScriptFunction scriptFunction = ScriptUtils.GetScriptFunction(modelPart);
            IModelPart scriptParent = ScriptUtils.GetScriptParent(scriptFunction);
            string scriptTitle = GetScriptTitle(projectContext, scriptFunction, scriptParent);
            TextLocation location = ScriptUtils.GetLocation(modelPart);
            IWidget contextWidget = scriptFunction.GetContextWidget();
            // Casting Parent to dynamic selects the GetSubPartDynamic overload from the parent's
            // runtime type: conditional scripts, scripted values and scripted list values get
            // their slot checks, and any other part falls back to the null overload. For example,
            // a function that is the Write script of an IScriptedValue yields the write-script
            // label.
            dynamic subScript = GetSubPartDynamic((dynamic)scriptFunction.Parent, scriptFunction);

            ModelPathViewModel modelPath = new ModelPathViewModel();
            // Init fills the newly created path view model for this function in the current
            // project.
            _modelPathController.Init(modelPath, projectContext, scriptFunction);

            // The breadcrumb is shown for every parent except a datapool item.
            bool isScriptParentTrunk = !(scriptParent is IDpItem);

            var context = new ScriptFunctionEditorContext(
                scriptFunction, 
                contextWidget, 
                projectContext);

            // The preview highlights only the single location of this hit, and IsSubScript is true
            // exactly when a slot label was found.
            var svm = new ScriptPreviewViewModel
            {
                ScriptParent = scriptParent,
                ScriptTitle = scriptTitle,
                Context = context,
                Text = scriptFunction.Script,
                Locations = new[] {location},
                BreadCrumb = modelPath,
                IsBreadCrumbVisible = isScriptParentTrunk,
                SubScript = subScript,
                IsSubScript = subScript != null
            };

            return svm;
        }

        private string GetScriptTitle(IProjectContext projectContext, IScriptFunction scriptFunction, IModelPart scriptParent)
        {
            string readableName = scriptFunction.ToElementName(projectContext);
            // For a datapool parent, the title becomes "name : base type (datapool item label)",
            // using the item's resolved datapool base type.
            if (scriptParent is IDpItem dpItem)
            {
                string dpItemType = dpItem.ResolveType(projectContext).FindDatapoolBaseType().DefaultName;

                readableName =
                    $"{readableName} : {dpItemType} ({UiLibrary.Resources.ElementHeader_DatapoolItem})";
            }

            return readableName;
        }

        /// <summary>
        /// Fallback for parents with no named script slots, so no sub-script label is shown.
        /// </summary>
        private object GetSubPartDynamic(IModelPart scriptParent, IScriptFunction scriptFunction)
        {
            return null;
        }

        private object GetSubPartDynamic(IConditionalScript scriptParent, IScriptFunction scriptFunction)
        {
            // Only the trigger slot is checked, by reference equality with the function.
            if (scriptParent.OnTrigger == scriptFunction)
            {
                return Studio.Editor.Script.Resources.ScriptEditor_OnTriggerScript;
            }

            return null;
        }

        private object GetSubPartDynamic(IScriptedValue scriptParent, IScriptFunction scriptFunction)
        {
            // Slots are tested in the order read, write, trigger, and the first match wins.
            if (scriptParent.Read == scriptFunction)
            {
                return Studio.Editor.Script.Resources.ScriptEditor_ReadScript;
            }

            if (scriptParent.Write == scriptFunction)
            {
                return Studio.Editor.Script.Resources.ScriptEditor_WriteScript;
            }

            if (scriptParent.OnTrigger == scriptFunction)
            {
                return Studio.Editor.Script.Resources.ScriptEditor_OnTriggerScript;
            }

            return null;
        }

        /// <summary>
        /// List values add a length slot between write and trigger.
        /// </summary>
        private object GetSubPartDynamic(IScriptedListValue scriptParent, IScriptFunction scriptFunction)
        {
            if (scriptParent.Read == scriptFunction)
            {
                return Studio.Editor.Script.Resources.ScriptEditor_ReadScript;
            }

            if (scriptParent.Write == scriptFunction)
            {
                return Studio.Editor.Script.Resources.ScriptEditor_WriteScript;
            }

            if (scriptParent.Length == scriptFunction)
            {
                return Studio.Editor.Script.Resources.ScriptEditor_LengthScript;
            }

            if (scriptParent.OnTrigger == scriptFunction)
            {
                return Studio.Editor.Script.Resources.ScriptEditor_OnTriggerScript;
            }

            return null;
        }
    }
}
