/*
 * Base for curve preview factories: a subclass supplies its type name, CanHandle matches widgets
 * against it, and CreatePreview builds the preview.
 */
using System;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Utilities;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace Jaldanex.Guide.Studio.Animation.ViewModel {
    internal abstract class CurvePreviewFactory : ICurvePreviewFactory {
        protected abstract string CurveType { get; }
        public abstract ICurvePreviewViewModel CreatePreview(IWidget curve);

        protected IDispatcher Dispatcher { get; }
        protected CurvePreviewFactory(IDispatcher dispatcher) {
            Dispatcher = dispatcher;
        }

        protected static double GetPlainValue<T>(string propertyNames, IWidget curve) {
            // Reads the property without checking that it is present, then widens it to double.
            return Convert.ToDouble(curve.GetPlainPropertyValue<T>(propertyNames).ValueUnsafe());
        }

        public bool CanHandle(IWidget curve) {
            var curveType = curve?.WidgetType.Name;
            // A null curve yields a null name, which matches only when CurveType is also null.
            return Equals(curveType, CurveType);
        }
    }
}
