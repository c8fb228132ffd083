using System;

namespace PrireTec.COM.Math.Optimization
{
    /// <summary>
    /// Common base of UniDimensionalFunction and MultiDimensionalFunction. It has no members:
    /// EasySolver takes either kind through it and tells them apart with a type test.
    /// </summary>
    public interface Function
    {
    }
}
