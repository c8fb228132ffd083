/*
 * Adds a gradient, returned as an array, to a multi-variable function.
 */
using System;

namespace PrireTec.COM.Math.Optimization.MultiDimensional
{
    public interface Gradient: MultiDimensionalFunction
    {
        double[] GetGradientAtVector(double[] x);
    }
}
