/*
 * Declares a single contract for an optimizer, covering both its settings and its results. Callers
 * configure the function, the extremum direction, bounds or linear constraints, the tolerance, the
 * iteration and sub-interval counts, and a starting point. They then call Solve and read the
 * results through getters. Scalar and array forms of the initial point and the solution sit side
 * by side, so one-variable and many-variable problems share the same interface.
 */
using System;

namespace PrireTec.COM.Math.Optimization
{
    public interface COM_EasySolver
    {
        bool IsMultiDimensional();

        bool IsUniDimensional();
        
        bool IsDifferentiable();

        bool IsFunctionSet();

        void SetLocal(bool local);

        bool IsLocal();

        void SetGlobal(bool global);

        bool IsGlobal();

        void SetFunction(Function instanceOfFunction);
        
        Function GetFunction();

        void SetExtremumType(ExtremumTypes extremumType);

        ExtremumTypes GetExtremumType();
       
        void SetConstraints(double lowerBound, double upperBound);

        double GetLowerBound();

        double GetUpperBound();

        void AddGreaterThanInequality(double[] coefficients, double greaterThanValue);

        void AddLessThanInequality(double[] coefficients, double lessThanValue);

        void AddEqualityConstraint(double[] coefficients, double equalToValue);

        void AddLowerBoundConstraint(int variableIndex, double greaterThanValue);

        void AddUpperBoundConstraint(int variableIndex, double lessThanValue);

        void RemoveAllConstraints();

        void SetTolerance(double tolerance);

        double GetTolerance();

        void SetMaxIterations(int maxIterations);

        int GetMaxIterations();

        void SetNoSubIntervals(int noSubIntervals);

        int GetNoSubIntervals();

        /// <summary>
        /// SetInitialPoint is overloaded on double versus double[]. The matching getters need
        /// distinct names because C# cannot overload on return type alone.
        /// </summary>
        void SetInitialPoint(double initialPoint);

        double GetUniDimensionalInitialPoint();

        void SetInitialPoint(double[] initialPoint);

        double[] GetMultiDimensionalInitialPoint();

        void Solve();

        string GetMethodUsed();

        bool IsSolutionCalculated();

        double GetUniDimensionalSolution();

        double[] GetMultiDimensionalSolution();

        double GetValueAtExtremum();
    }
}
