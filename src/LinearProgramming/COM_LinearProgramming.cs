/*
 * Declares linear-programming operations that all use one problem shape: objective coefficients,
 * an inequality matrix and an equality matrix. Beyond solving, it offers objective evaluation, the
 * slack of a solution, two-parameter sensitivity grids, scenario shifts, and building and solving
 * the dual problem.
 */
using System;

namespace PrireTec.COM.Math.Optimization.LinearProgramming
{
    public interface COM_LinearProgramming
    {
        double[] MultiLinearSimplex(ExtremumTypes extremumType, double[] coefficients, double[,] inequalityConstraints, double[,] equalityConstraints);

        /// <summary>
        /// Takes the same inputs as MultiLinearSimplex, plus explicit counts of variables,
        /// inequalities and equalities passed beside the arrays.
        /// </summary>
        double[] MultiLinearSimplexExplicit(ExtremumTypes extremumType, double[] coefficients, int numberOfVariables, 
            double[,] inequalityConstraints, int numberOfInequalities, double[,] equalityConstraints, int numberOfEqualities);

        double FunctionValue(double[] coefficients, double[] coordinateValues);

        double[] SolutionSlack(double[,] inequalities, double[] multiSimplexSolution);

        double[,] SensitivityGrid(ExtremumTypes extremumType, double[] coefficients, double[,] inequalityConstraints, 
            double[,] equalityConstraints, int noShiftsOfFirst, int noShiftsOfSecond, int middleIndexOfFirst, 
            int middleIndexOfSecond, int firstSelectedIndex, int secondSelectedIndex, 
            double percentageShiftOfFirst, double percentageShiftOfSecond);

        /// <summary>
        /// Has the same parameters as ScenarioAnalysis below but returns an array instead of a
        /// single double.
        /// </summary>
        double[] ScenarioAnalysisCor(ExtremumTypes extremumType, double[] coefficients, double[,] inequalityConstraints, 
            double[,] equalityConstraints, double[] percentageShiftsOfCoefficients, double[] shiftsOfInequalities, double[] shiftsOfEqualities);

        double ScenarioAnalysis(ExtremumTypes extremumType, double[] coefficients, double[,] inequalityConstraints, 
            double[,] equalityConstraints, double[] percentageShiftsOfCoefficients, double[] shiftsOfInequalities, double[] shiftsOfEqualities);

        double[] DualCoeff(double[] coefficients, double[,] inequalityConstraints, double[,] equalityConstraints);

        /// <summary>
        /// The dual builders and DualSolve all take the same positivity flags array alongside the
        /// primal coefficients and constraint matrices.
        /// </summary>
        double[,] DualInequal(double[] coefficients, double[,] inequalityConstraints, double[,] equalityConstraints, bool[] positivity);

        double[,] DualEqual(double[] coefficients, double[,] inequalityConstraints, double[,] equalityConstraints, bool[] positivity);

        double[] DualSolve(double[] coefficients, double[,] inequalityConstraints, double[,] equalityConstraints, bool[] positivity);

        double DualSensitivity(double[] dualSolution, double[] boundaryShifts);
    }
}
