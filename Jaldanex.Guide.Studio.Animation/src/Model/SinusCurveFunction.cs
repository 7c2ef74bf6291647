/*
 * Produces a negated sine wave over time in milliseconds. The frequency is turned into angular
 * frequency (2πf) and the phase from degrees into radians once, in the constructor.
 */
using System;

namespace Jaldanex.Guide.Studio.Animation.Model
{
    internal class SinusCurveFunction : ICurveFunction
    {
        private readonly double _angularFrequency;
        private readonly double _phaseInRadians;

        public SinusCurveFunction(double frequency, double phase)
        {
            _angularFrequency = CalculateAngularFrequency(frequency);
            _phaseInRadians = ToRadians(phase);
        }

        private double ToRadians(double phase)
        {
            return phase * Math.PI / 180;
        }

        private double CalculateAngularFrequency(double frequency)
        {
            return frequency * 2 * Math.PI;
        }

        public double GetYValue(double x)
        {
            //convert ms to s
            x /= 1000;
            // With frequency 1 and phase 90, x 0 gives −sin(π/2) = −1, and x 250 gives −sin(π),
            // which is about 0.
            return -1 * Math.Sin(_angularFrequency * x + _phaseInRadians);
        }
    }
}
