/*
 * Checks LinearProgramming: simplex solves with inequality and equality rows, infeasible and
 * unbounded problems, objective value and slack, sensitivity grids, scenario shifts, and the
 * construction and solution of the dual. Constraint rows hold the variable coefficients followed
 * by a constant, so a row [c, d] stands for c.x + d >= 0, or = 0 in the equality array. The shared
 * static arrays describe one problem whose optimum is (4, 0) with value 12.
 */
using System;
using PrireTec.COM.Math.Optimization;
using PrireTec.COM.Math.Optimization.LinearProgramming;
using Xunit;

namespace Optimization.Tests
{
    public class LinearProgrammingTests
    {
        // Maximise 3x + 2y with x + y <= 4 and x + 3y <= 6: a row [c, d] means c.x + d >= 0.
        private static readonly double[] Coefficients = { 3, 2 };
        /// <summary>
        /// The rows read -x - y + 4 &gt;= 0 and -x - 3y + 6 &gt;= 0. The region's corners are (0,
        /// 0), (4, 0), (3, 1) and (0, 2), and 3x + 2y is largest at (4, 0): 12 against 11 at (3,
        /// 1).
        /// </summary>
        private static readonly double[,] Inequalities = { { -1, -1, 4 }, { -1, -3, 6 } };

        /// <summary>
        /// The lengths are compared before the loop, so a result that is too short or too long
        /// fails here and not through an index error.
        /// </summary>
        private static void AssertVector(double[] expected, double[] actual)
        {
            Assert.Equal(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
                Assert.Equal(expected[i], actual[i], 9);
        }

        [Fact]
        public void MultiLinearSimplexSolvesMaximaMinimaAndEqualities()
        {
            LinearProgramming lp = new LinearProgramming();
            AssertVector(new double[] { 4, 0 }, lp.MultiLinearSimplex(ExtremumTypes.MAXIMUM, Coefficients, Inequalities, null));
            // The explicit overload also takes the row counts, 2 inequalities and 0 equalities,
            // and must agree with the plain call.
            AssertVector(new double[] { 4, 0 }, lp.MultiLinearSimplexExplicit(ExtremumTypes.MAXIMUM, Coefficients, 2, Inequalities, 2, null, 0));

            // Maximise x + y with x + 2y <= 4 and x - y - 1 = 0.
            AssertVector(new double[] { 2, 1 }, lp.MultiLinearSimplex(ExtremumTypes.MAXIMUM, new double[] { 1, 1 },
                new double[,] { { -1, -2, 4 } }, new double[,] { { 1, -1, -1 } }));

            // Minimise 2x + 3y with x + y >= 4 and x <= 3.
            AssertVector(new double[] { 3, 1 }, lp.MultiLinearSimplex(ExtremumTypes.MINIMUM, new double[] { 2, 3 },
                new double[,] { { 1, 1, -4 }, { -1, 0, 3 } }, null));
        }

        [Fact]
        public void MultiLinearSimplexReportsInfeasibleAndUnboundedProblems()
        {
            LinearProgramming lp = new LinearProgramming();
            // x + y <= 1 and x + y >= 3 cannot both hold. The exact message text is part of what
            // is checked.
            LinearProgrammingException infeasible = Assert.Throws<LinearProgrammingException>(() =>
                lp.MultiLinearSimplex(ExtremumTypes.MAXIMUM, new double[] { 1, 1 }, new double[,] { { -1, -1, 1 }, { 1, 1, -3 } }, null));
            Assert.Equal("No solution satisfies the given constraints", infeasible.Message);

            // Only x - y <= 1 limits the region, so x + y grows without bound along x = y.
            LinearProgrammingException unbounded = Assert.Throws<LinearProgrammingException>(() =>
                lp.MultiLinearSimplex(ExtremumTypes.MAXIMUM, new double[] { 1, 1 }, new double[,] { { -1, 1, 1 } }, null));
            Assert.Equal("Unbounded function", unbounded.Message);
        }

        [Fact]
        public void FunctionValueAndSolutionSlack()
        {
            LinearProgramming lp = new LinearProgramming();
            // 3 * 4 + 2 * 0 = 12. A point whose length differs from the coefficient vector is
            // refused.
            Assert.Equal(12, lp.FunctionValue(Coefficients, new double[] { 4, 0 }));
            Assert.Throws<ArgumentException>(() => lp.FunctionValue(Coefficients, new double[] { 4 }));
            // The slack is each row evaluated at the point: -4 + 4 = 0 for the binding first row
            // and -4 + 6 = 2 for the second.
            AssertVector(new double[] { 0, 2 }, lp.SolutionSlack(Inequalities, new double[] { 4, 0 }));
        }

        [Fact]
        public void SensitivityGridSolvesEachShiftedObjective()
        {
            // A 3 by 3 grid centred on cell [1, 1] varies coefficients 0 and 1 in steps of 10%.
            // Row i scales 3 by 1 + (i - 1) * 0.1, column j scales 2 the same way, and each cell
            // holds the optimum of the shifted objective.
            double[,] grid = new LinearProgramming().SensitivityGrid(ExtremumTypes.MAXIMUM, Coefficients, Inequalities, null,
                3, 3, 1, 1, 0, 1, 0.1, 0.1);
            Assert.Equal(12, grid[1, 1], 9);
            // 2.7x + 2y: still (4, 0).
            Assert.Equal(10.8, grid[0, 1], 9);
            // 3.3x + 2.2y: still (4, 0).
            Assert.Equal(13.2, grid[2, 2], 9);
        }

        [Fact]
        public void ScenarioAnalysisSolvesTheShiftedProblem()
        {
            LinearProgramming lp = new LinearProgramming();
            // 3x + 4y with x + y <= 5 and x + 3y <= 6.
            double[,] inequalities = (double[,])Inequalities.Clone();
            // The 100% shift doubles the y coefficient to 4, and the unit shift raises the first
            // constant from 4 to 5. The corner of x + y = 5 and x + 3y = 6 gives y = 0.5 and x =
            // 4.5. The clone lets the test confirm that the matrix passed in is left as it was.
            double[] solution = lp.ScenarioAnalysisCor(ExtremumTypes.MAXIMUM, Coefficients, inequalities, null,
                new double[] { 0, 100 }, new double[] { 1, 0 }, new double[0]);
            AssertVector(new double[] { 4.5, 0.5 }, solution);
            Assert.Equal(Inequalities, inequalities);
            // 14.5 equals 3 * 4.5 + 2 * 0.5, the unshifted coefficients at the shifted problem's
            // solution.
            Assert.Equal(14.5, lp.ScenarioAnalysis(ExtremumTypes.MAXIMUM, Coefficients, Inequalities, null,
                new double[] { 0, 100 }, new double[] { 1, 0 }, new double[0]), 9);
        }

        [Fact]
        public void DualBuildersSolveAndSensitivity()
        {
            LinearProgramming lp = new LinearProgramming();
            // The dual objective is built from the primal rows' constants 4 and 6, negated.
            AssertVector(new double[] { -4, -6 }, lp.DualCoeff(Coefficients, Inequalities, null));
            // Each primal variable gives one dual row, taken from its column, with the negated
            // objective coefficient as the constant: x gives [1, 1, -3] and y gives [1, 3, -2].
            Assert.Equal(new double[,] { { 1, 1, -3 }, { 1, 3, -2 } }, lp.DualInequal(Coefficients, Inequalities, null, null));
            // The flags decide per primal variable: true keeps its dual row among the
            // inequalities, and false moves it to the equalities.
            Assert.Equal(new double[,] { { 1, 1, -3 } }, lp.DualInequal(Coefficients, Inequalities, null, new[] { true, false }));
            Assert.Equal(new double[,] { { 1, 3, -2 } }, lp.DualEqual(Coefficients, Inequalities, null, new[] { true, false }));

            // The dual optimum (3, 0) prices 4 * 3 + 6 * 0 = 12, which equals the primal optimum;
            // DualSensitivity evaluates that same product for the given constants.
            double[] dual = lp.DualSolve(Coefficients, Inequalities, null, null);
            AssertVector(new double[] { 3, 0 }, dual);
            Assert.Equal(12, lp.DualSensitivity(dual, new double[] { 4, 6 }), 9);

            // An empty coefficient vector is refused by both builders.
            Assert.Throws<LinearProgrammingException>(() => lp.DualCoeff(new double[0], Inequalities, null));
            Assert.Throws<LinearProgrammingException>(() => lp.DualInequal(new double[0], Inequalities, null, null));
        }
    }
}
