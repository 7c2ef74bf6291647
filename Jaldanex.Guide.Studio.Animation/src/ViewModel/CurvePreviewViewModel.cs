/*
 * The preview of a curve that the curve model draws: the curve's function sampled over the curve's
 * duration and normalised into the unit square (PointCollectionNormalizedToRealPointsConverter scales it
 * to the row). It samples again when a property of the curve changes; a frozen copy keeps its points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Jaldanex.Guide.Studio.Animation.Model;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Utilities;
using LanguageExt.UnsafeValueAccess;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal class CurvePreviewViewModel : Ui.Mvvm.ViewModel, ICurvePreviewViewModel
    {
        public const int SAMPLE_COUNT = 50;

        private readonly Func<IWidget, int, ICurveFunction> _createFunction;
        private readonly IDispatcher _dispatcher;
        private IEnumerable<Point> _points;

        public CurvePreviewViewModel(IWidget curve, Func<IWidget, int, ICurveFunction> createFunction, IDispatcher dispatcher)
        {
            Curve = curve;
            _createFunction = createFunction;
            _dispatcher = dispatcher;
            Points = Sample();
            Curve.PropertyChanged += OnCurvePropertyChanged;
        }

        private CurvePreviewViewModel(IWidget curve, IEnumerable<Point> points)
        {
            Curve = curve;
            Points = points;
        }

        public IWidget Curve { get; }

        /// <summary>The sampled curve, normalised: x and y from 0 to 1, y downwards.</summary>
        public IEnumerable<Point> Points
        {
            get => _points;
            private set => SetProperty(ref _points, value);
        }

        public ICurvePreviewViewModel CreateFrozenCopy()
        {
            return new CurvePreviewViewModel(Curve, Points) { Parent = Parent };
        }

        public void Dispose()
        {
            if (_createFunction != null)
            {
                Curve.PropertyChanged -= OnCurvePropertyChanged;
            }
        }

        private IEnumerable<Point> Sample()
        {
            int duration = Math.Max(1, Curve.GetIntPropertyValue("duration").ValueUnsafe());
            return PointNormalizer.NormalizePoints(CurveSampler.SampleCurve(SAMPLE_COUNT, duration, _createFunction(Curve, duration)).ToList());
        }

        private void OnCurvePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _dispatcher.InvokeAsync(() => Points = Sample());
        }
    }
}
