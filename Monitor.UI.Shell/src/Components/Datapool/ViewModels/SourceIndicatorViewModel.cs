/*
 * Works out which source icon and tooltip to show for a datapool item, based on the item's mode
 * and link state as read from its observable. The constructor subscribes the instance to the
 * observable and computes the tooltip once. Each OnValueChanged call recomputes the tooltip, and
 * SetProperty raises change notification for it. Indicator is recomputed on every read and raises
 * no notification of its own. Unsubscribe detaches the instance from the observable.
 */
using System;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Service.Namespace;
using Jaldanex.Guide.Monitor.Ui.Components.Datapool.Utilities;
using Jaldanex.Guide.Monitor.Utilities;
using Jaldanex.Guide.Ui.Controls.Formatting;
using Prism.Mvvm;
using Resources = Jaldanex.Guide.Monitor.Properties.Resources;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    /// <summary>
    /// Indicates where a datapool item's value originates from.
    /// </summary>
    internal class SourceIndicatorViewModel : BindableBase, ISourceIndicatorViewModel, IDatapoolItemObserver
    {
        private readonly IDatapoolItemObservable _observable;
        private readonly INamespaceService _namespaceService;
        private FormattedString _toolTip;

        public SourceIndicator Indicator => GetIndicator();
        public FormattedString IconToolTip
        {
            get => _toolTip;
            set => SetProperty(ref _toolTip, value);
        }

        public SourceIndicatorViewModel(IDatapoolItemObservable observable, INamespaceService namespaceService)
        {
            _observable = observable;
            _namespaceService = namespaceService;
            _observable.Subscribe(this);
            // The tooltip is computed here so that a bound view has one before any value change
            // arrives.
            IconToolTip = GetIconTooltip();
        }

        public void Unsubscribe()
        {
            _observable.Unsubscribe(this);
        }

        private SourceIndicator GetIndicator()
        {
            var datapoolItem = _observable.Item;
            // The mode checks take priority, so a language-support item reports Language even if
            // it is linked. Skin import comes next, and only then is Link or Default chosen.
            if (datapoolItem.ItemMode == DpItemMode.LanguageSupport)
            {
                return SourceIndicator.Language;
            }

            if (datapoolItem.ItemMode == DpItemMode.SkinImport)
            {
                return SourceIndicator.Skin;
            }

            return datapoolItem.IsLinked() ? SourceIndicator.Link : SourceIndicator.Default;
        }

        private FormattedString GetIconTooltip()
        {
            var datapoolItem = _observable.Item;

            // This uses the same priority order as GetIndicator, so the tooltip agrees with the
            // icon.
            if (datapoolItem.ItemMode == DpItemMode.LanguageSupport)
            {
                return Resources.DatapoolItem_LanguageSupportTooltip;
            }

            if (datapoolItem.ItemMode == DpItemMode.SkinImport)
            {
                return Resources.DatapoolItem_SkinSupportTooltip;
            }

            // A plain, unlinked item has no tooltip.
            if (!datapoolItem.IsLinked())
            {
                return null;
            }

            var linkTargetName = CreateLinkTargetName();
            // A linked item whose referenced item is null gets an empty name here and therefore no
            // tooltip.
            if (string.IsNullOrEmpty(linkTargetName))
            {
                return null;
            }

            // The tooltip shows a bold label, then a line break, then the full path to the link
            // target.
            var result = new FormattedString();
            result.Add(new Bold(Resources.DatapoolItem_LinkTargetTooltip));
            result.Add(NewLine.Instance);
            result.Add(new TextRun(linkTargetName));
            return result;
        }

        public void OnValueChanged(IDatapoolItemObservable source, ModelValue value)
        {
            IconToolTip = GetIconTooltip();
        }

        private string CreateLinkTargetName()
        {
            // ReferencedItem can be null, and in that case an empty string is returned for
            // GetIconTooltip to treat as no target.
            Model.Datapools.DatapoolItem item = _observable.ReferencedItem;
            if (item == null)
            {
                return String.Empty;
            }
            Model.Namespace itemNamespace = _namespaceService.GetNamespace(item.NamespaceId);
            var namespacePath = _namespaceService.GetNamespacePath(itemNamespace);
            return NamespaceUtility.GetNamespacePathStringToItem(namespacePath, item.Name);
        }
    }
}
