/*
 * Declares multi-variable optimizers that all work on a function given through SetFunction, the
 * only member that accepts one. Each search takes an extremum type and a starting point and
 * returns a point as double[]. The line-search methods are Powell, the gradient-based ones and one
 * annealing overload. They share a tail of one-dimensional bracketing and locate algorithms, plus
 * distance, bracketing, tolerance, iteration and fractional-tolerance settings, so one line-search
 * setup can be reused across them.
 */
using System;

namespace PrireTec.COM.Math.Optimization.MultiDimensional
{
    public interface COM_MultiDimensionalSolver
    {
        void SetFunction(MultiDimensionalFunction instanceOfMultiDimensionalFunction);

        double[] NelderMead(ExtremumTypes extremumType, double[] initialPoint, double tolerance);

        /// <summary>
        /// Among the line-search methods, only Powell also takes a matrix of initial directions.
        /// </summary>
        double[] Powell(ExtremumTypes extremumType, double[] initialPoint, double[,] initialDirections,
            UniDimensional.BracketingAlgorithm bracketingAlgorithm, UniDimensional.LocateAlgorithm locateAlgorithm,
            double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance);

        double[] DerivSteepestDescent(ExtremumTypes extremumType, double[] initialPoint,
            UniDimensional.BracketingAlgorithm bracketingAlgorithm, UniDimensional.LocateAlgorithm locateAlgorithm,
            double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance);

        double[] DerivFletcherPowell(ExtremumTypes extremumType, double[] initialPoint,
            UniDimensional.BracketingAlgorithm bracketingAlgorithm, UniDimensional.LocateAlgorithm locateAlgorithm,
            double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance);

        double[] DerivBFGS(ExtremumTypes extremumType, double[] initialPoint, 
            UniDimensional.BracketingAlgorithm bracketingAlgorithm, UniDimensional.LocateAlgorithm locateAlgorithm,
            double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance);

        double[] DerivPolakRiviere(ExtremumTypes extremumType, double[] initialPoint, 
            UniDimensional.BracketingAlgorithm bracketingAlgorithm, UniDimensional.LocateAlgorithm locateAlgorithm,
            double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance);

        double[] DerivFletcherReeves(ExtremumTypes extremumType, double[] initialPoint,
            UniDimensional.BracketingAlgorithm bracketingAlgorithm, UniDimensional.LocateAlgorithm locateAlgorithm,
            double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance);

        /// <summary>
        /// Takes a general coefficient matrix with its constants, the indices of simple bounds with
        /// their lower bounds, and a projection tolerance. It has none of the line-search
        /// parameters.
        /// </summary>
        double[] LinearConstraintRosen(ExtremumTypes extremumType, double[] initialPoint, double[,] coeffGeneral, double[] constGeneral,
            int[] simpleIndex, double[] lowerBounds, double projectionTolerance);

        double[] GlobalAnnealing(ExtremumTypes extremumType, double[] initialPoint, 
            int annealingSteps, double initialTemperature, double alpha, double radius, double fractionalTolerance, int stepIterations);

        /// <summary>
        /// This overload replaces the radius and step-iteration count of the first one with the
        /// shared line-search settings and an AnnealingAlgorithmTypes selector.
        /// </summary>
        double[] GlobalAnnealing(ExtremumTypes extremumType, double[] initialPoint,
            int annealingSteps, double initialTemperature, double alpha, UniDimensional.BracketingAlgorithm bracketingAlgorithm,
            UniDimensional.LocateAlgorithm locateAlgorithm,
            double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance,
            AnnealingAlgorithmTypes algorithmUsed);
    }
}
