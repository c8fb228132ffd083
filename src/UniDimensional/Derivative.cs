/*
 * Adds a derivative at a point to a one-variable function.
 */
using System;

namespace PrireTec.COM.Math.Optimization.UniDimensional
{
    public interface Derivative: UniDimensionalFunction
    {
        double GetDerivativeAt(double x);
    }
}
