/*
 * A Function evaluated at a single double argument.
 */
using System;

namespace PrireTec.COM.Math.Optimization.UniDimensional
{
    public interface UniDimensionalFunction: Function
    {
        double GetValueAt(double x);
    }
}
