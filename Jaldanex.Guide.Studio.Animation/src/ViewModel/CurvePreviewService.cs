using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel {
    public interface ICurvePreviewFactory {

        /// <summary>
        /// Determines whether this instance can handle the specified curve.
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns></returns>
        bool CanHandle(IWidget curve);

        /// <summary>
        /// Creates the preview.
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns></returns>
        ICurvePreviewViewModel CreatePreview(IWidget curve);
    }

    public interface ICurvePreviewViewModel : IViewModel, INotifyPropertyChanged, IDisposable {

        /// <summary>
        /// Gets the curve.
        /// </summary>
        IWidget Curve {
            get;
        }

        /// <summary>
        /// Creates the frozen copy.
        /// </summary>
        /// <returns></returns>
        ICurvePreviewViewModel CreateFrozenCopy();
    }
}
