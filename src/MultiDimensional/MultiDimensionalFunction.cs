/*
 * A Function evaluated at a vector, which also reports its number of dimensions.
 */
using System;

namespace PrireTec.COM.Math.Optimization.MultiDimensional
{
    public interface MultiDimensionalFunction: Function
    {
        double GetValueAtVector(double[] x);

        int GetNoDimensions();
    }
}
