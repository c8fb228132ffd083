/*
 * Returns a double from a Bracket and a function, within a tolerance and an iteration cap.
 */
using System;

namespace PrireTec.COM.Math.Optimization.UniDimensional
{
    public interface LocateAlgorithm
    {
        double locate(Bracket br, UniDimensionalFunction f, double tol, int maxiter);
    }
}
