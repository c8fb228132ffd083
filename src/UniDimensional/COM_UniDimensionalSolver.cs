/*
 * Declares one-variable optimizers that work on a function set through SetFunction, the only
 * member that accepts one. Searches from an initial point come in one-way, two-way and
 * next-extremum forms. The global searches split a range between a lower and an upper bound into a
 * given number of sub-intervals. Several searches come in pairs, where the longer overload adds
 * arrays of bracketing and locate algorithms. Each Deriv method has the same parameters as its
 * plain counterpart.
 */
using System;

namespace PrireTec.COM.Math.Optimization.UniDimensional
{
    public interface COM_UniDimensionalSolver
    {
        void SetFunction(UniDimensionalFunction instanceOfUniDimensionalFunction);

        double SeekExtremeValueUnidir(double initialPoint,
            BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm,
            double minDistance, double bracketingParameter,
            double tolerance, int maxIterations);
        
        /// <summary>
        /// Takes the same parameters as SeekExtremeValueUnidir above but returns an Extremum
        /// instead of a plain double.
        /// </summary>
        Extremum SeekExtremeUnidir(double initialPoint,
            BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm,
            double minDistance, double bracketingParameter,
            double tolerance, int maxIterations);
        
        /// <summary>
        /// Unlike the next-extremum and global searches, the one-way and two-way searches take no
        /// ExtremumTypes argument.
        /// </summary>
        double SeekExtremeBidir(double initialPoint,
            BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm,
            double minDistance, double bracketingParameter,
            double tolerance, int maxIterations);
        
        double SeekNextExtreme(ExtremumTypes extremumType, 
            double initialPoint, double tolerance, int maxIterations);
        
        double SeekNextExtreme(ExtremumTypes extremumType, 
            double initialPoint, double tolerance,
            BracketingAlgorithm[] bracketingAlgorithm, LocateAlgorithm[] locateAlgorithm, 
            int maxIterations); 
        
        double SeekNextExtremeDeriv(ExtremumTypes extremumType,
            double initialPoint, double tolerance, int maxIterations);

        double SeekNextExtremeDeriv(ExtremumTypes extremumType,
            double initialPoint, double tolerance,
            BracketingAlgorithm[] bracketingAlgorithm, LocateAlgorithm[] locateAlgorithm,
            int maxIterations);

        double GlobalExtremeDeriv(ExtremumTypes extremumType, double lowerBound,
            double upperBound, int noSubIntervals, double tolerance, int maxIterations);

        double GlobalExtremeDeriv(ExtremumTypes extremumType, double lowerBound,
            double upperBound, int noSubIntervals, double tolerance,
            BracketingAlgorithm[] bracketingAlgorithm, LocateAlgorithm[] locateAlgorithm,
            int maxIterations);

        double GlobalExtreme(ExtremumTypes extremumType, double lowerBound,
            double upperBound, int noSubIntervals, double tolerance, int maxIterations);
        
        double GlobalExtreme(ExtremumTypes extremumType, double lowerBound,
            double upperBound, int noSubIntervals, double tolerance,
            BracketingAlgorithm[] bracketingAlgorithm, LocateAlgorithm[] locateAlgorithm, 
            int maxIterations);
    }
}
