using System;
using PrireTec.COM.Math.Optimization;
using PrireTec.COM.Math.Optimization.UniDimensional;
using Xunit;

namespace Optimization.Tests
{
    public class UniDimensionalSolverTests
    {
        private static UniDimensionalSolver Solver(UniDimensionalFunction f)
        {
            UniDimensionalSolver solver = new UniDimensionalSolver();
            solver.SetFunction(f);
            return solver;
        }

        [Fact]
        public void SeekExtremeUnidirReportsTheBracketsTypeAndPoint()
        {
            UniDimensionalSolver solver = Solver(new Values(x => (x - 2) * (x - 2)));
            Extremum minimum = solver.SeekExtremeUnidir(0, new AccelBracketing(), new BrentLocate(), 0.1, 2, 1e-10, 100);
            Assert.Equal(Extremum.MINIMUM, minimum.type);
            Assert.Equal(2, minimum.value_Renamed, 6);

            solver.SetFunction(Functions.Cap());
            Extremum maximum = solver.SeekExtremeUnidir(0, new AccelBracketing(), new BrentLocate(), 0.1, 2, 1e-10, 100);
            Assert.Equal(Extremum.MAXIMUM, maximum.type);
            Assert.Equal(2, solver.SeekExtremeValueUnidir(0, new AccelBracketing(), new BrentLocate(), 0.1, 2, 1e-10, 100), 6);
        }

        [Fact]
        public void SeekExtremeBidirSearchesTheFallingSide()
        {
            UniDimensionalSolver solver = Solver(new Values(x => (x + 3) * (x + 3)));
            Assert.Equal(-3, solver.SeekExtremeBidir(0, new AccelBracketing(), new BrentLocate(), 0.1, 2, 1e-10, 100), 6);

            // Descent lies to the left of 0.1, so the bracket runs backwards.
            solver.SetFunction(Functions.Quartic());
            Assert.Equal(-1.300840, solver.SeekExtremeBidir(0.1, new AccelDerivBracketing(), new BrentDerivLocate(), 0.05, 1.6, 1e-9, 200), 5);
        }

        // The bracket AccelBracketing builds from 0 with 0.1 and 1.6 for -(x-2)^2+3 is
        // [1.229, 1.966, 3.146]: both locate classes must find the maximum, not leave it.
        [Fact]
        public void LocateClassesFindAMaximum()
        {
            UniDimensionalSolver solver = Solver(Functions.Cap());
            Assert.Equal(2, solver.SeekExtremeValueUnidir(0, new AccelBracketing(), new ParabolicIterativeLocate(), 0.1, 1.6, 1e-8, 100), 6);
            Assert.Equal(2, solver.SeekExtremeValueUnidir(0, new AccelBracketing(), new BrentDerivLocate(), 0.1, 1.6, 1e-10, 100), 6);

            solver.SetFunction(Functions.Sine());
            Assert.Equal(Math.PI / 2, solver.SeekExtremeValueUnidir(0, new AccelBracketing(), new BrentDerivLocate(), 0.1, 1.6, 1e-10, 100), 6);

            // From 0 the quartic rises towards its maximum at 0.169938.
            solver.SetFunction(Functions.Quartic());
            Extremum maximum = solver.SeekExtremeUnidir(0, new ParabolicBracketing(), new BrentLocate(), 0.05, 1.6, 1e-9, 100);
            Assert.Equal(Extremum.MAXIMUM, maximum.type);
            Assert.Equal(0.169938, maximum.value_Renamed, 5);
            Assert.Equal(0.169938, solver.SeekExtremeValueUnidir(0, new AccelBracketing(), new ParabolicIterativeLocate(), 0.05, 1.6, 1e-9, 200), 5);
        }

        [Fact]
        public void SeekNextExtremeFindsTheNearestExtremumOfTheType()
        {
            UniDimensionalSolver solver = Solver(new Values(Math.Sin));
            Assert.Equal(Math.PI / 2, solver.SeekNextExtreme(ExtremumTypes.MAXIMUM, 0, 1e-8, 300), 5);
            Assert.Equal(-Math.PI / 2, solver.SeekNextExtreme(ExtremumTypes.MINIMUM, 0, 1e-8, 300), 5);
            // Already at the extremum.
            Assert.Equal(Math.PI / 2, solver.SeekNextExtreme(ExtremumTypes.MAXIMUM, Math.PI / 2, 1e-8, 300), 5);
        }

        [Fact]
        public void SeekNextExtremeTriesThePairsInOrder()
        {
            UniDimensionalSolver solver = Solver(new Values(x => (x - 2) * (x - 2)));
            // The first pair needs a derivative that the function lacks; the second one works.
            double found = solver.SeekNextExtreme(ExtremumTypes.MINIMUM, 0, 1e-8,
                new BracketingAlgorithm[] { new AccelDerivBracketing(), new ParabolicBracketing() },
                new LocateAlgorithm[] { new BrentDerivLocate(), new BrentLocate() }, 300);
            Assert.Equal(2, found, 5);

            Assert.Throws<InvalidUniDimensionalFunctionException>(() => solver.SeekNextExtreme(ExtremumTypes.MINIMUM, 0, 1e-8,
                new BracketingAlgorithm[] { new AccelDerivBracketing() }, new LocateAlgorithm[] { new CubicDerivLocate() }, 300));
        }

        [Fact]
        public void SeekNextExtremeDerivUsesTheDerivative()
        {
            UniDimensionalSolver solver = Solver(Functions.Sine());
            Assert.Equal(Math.PI / 2, solver.SeekNextExtremeDeriv(ExtremumTypes.MAXIMUM, 0, 1e-8, 300), 5);
            Assert.Equal(-Math.PI / 2, solver.SeekNextExtremeDeriv(ExtremumTypes.MINIMUM, 0, 1e-8, 300), 5);
            Assert.Equal(-Math.PI / 2, solver.SeekNextExtremeDeriv(ExtremumTypes.MINIMUM, 0, 1e-8,
                new BracketingAlgorithm[] { new AccelDerivBracketing() }, new LocateAlgorithm[] { new CubicDerivLocate() }, 300), 3);
        }

        [Fact]
        public void GlobalExtremeComparesThePiecesAndTheEnds()
        {
            UniDimensionalSolver solver = Solver(new Values(x => x * Math.Sin(x)));
            Assert.Equal(7.9787, solver.GlobalExtreme(ExtremumTypes.MAXIMUM, 0, 10, 5, 1e-8, 300), 3);
            Assert.Equal(10, solver.GlobalExtreme(ExtremumTypes.MINIMUM, 0, 10, 5, 1e-8, 300), 6);
            Assert.Equal(4.9132, solver.GlobalExtreme(ExtremumTypes.MINIMUM, 0, 9, 5, 1e-8,
                new BracketingAlgorithm[] { new ParabolicBracketing() }, new LocateAlgorithm[] { new BrentLocate() }, 300), 3);
        }

        [Fact]
        public void GlobalExtremeDerivComparesThePiecesAndTheEnds()
        {
            UniDimensionalSolver solver = Solver(Functions.XSinX());
            Assert.Equal(7.9787, solver.GlobalExtremeDeriv(ExtremumTypes.MAXIMUM, 0, 10, 5, 1e-8, 300), 3);
            Assert.Equal(10, solver.GlobalExtremeDeriv(ExtremumTypes.MINIMUM, 0, 10, 5, 1e-8, 300), 6);
            Assert.Equal(4.9132, solver.GlobalExtremeDeriv(ExtremumTypes.MINIMUM, 0, 9, 5, 1e-8,
                new BracketingAlgorithm[] { new AccelDerivBracketing() }, new LocateAlgorithm[] { new CubicDerivLocate() }, 300), 3);
        }
    }
}
