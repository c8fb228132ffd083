/*
 * Checks SensitivityAnalysis on linear functions whose terms are weighted 1, 10 and 100, or 1 and
 * 1000, so each variable's shift can be read off the result. It also checks that errors thrown by
 * the function reach the caller unchanged.
 */
using System;
using PrireTec.COM.Math.Optimization.SensitivityAnalysis;
using Xunit;

namespace Optimization.Tests
{
    public class SensitivityAnalysisTests
    {
        [Fact]
        public void EvaluateGridShiftsTheTwoSelectedVariables()
        {
            Scenario f = new Scenario(3, x => x[0] + 10 * x[1] + 100 * x[2]);
            // The arguments are 3 rows, 4 columns, centre cell [1, 1], variables 0 and 2, steps of
            // 50% and 10%, and the base point (1, 2, 3). The centre cell is the base value: 1 + 20
            // + 300 = 321.
            double[,] grid = new SensitivityAnalysis().EvaluateGrid(f, 3, 4, 1, 1, 0, 2, 50, 10, new double[] { 1, 2, 3 });
            Assert.Equal(3, grid.GetLength(0));
            Assert.Equal(4, grid.GetLength(1));
            Assert.Equal(321, grid[1, 1], 9);
            // x0 = 1 - 0.5, x1 = 2, x2 = 3 + 2 * 0.3.
            Assert.Equal(0.5 + 20 + 360, grid[0, 3], 9);
        }

        [Fact]
        public void ScenarioAnalysisEvaluatesTheShiftedPoint()
        {
            Scenario f = new Scenario(2, x => x[0] + 1000 * x[1]);
            // Shifts of -10% and +20% turn (50, 5) into 45 and 6. Here the percentages come before
            // the base point, unlike in EvaluateGrid.
            Assert.Equal(45 + 1000 * 6, new SensitivityAnalysis().ScenarioAnalysis(f, new double[] { -10, 20 }, new double[] { 50, 5 }), 9);
        }

        [Fact]
        public void AThrowingFunctionsErrorReachesTheCaller()
        {
            Scenario f = new Scenario(2, x => { throw new InvalidOperationException(); });
            SensitivityAnalysis analysis = new SensitivityAnalysis();
            Assert.Throws<InvalidOperationException>(() => analysis.ScenarioAnalysis(f, new double[] { 10, 10 }, new double[] { 1, 1 }));
            Assert.Throws<InvalidOperationException>(() => analysis.EvaluateGrid(f, 2, 2, 0, 0, 0, 1, 10, 10, new double[] { 1, 1 }));
        }
    }
}
