/*
 * Tests UniDimensionalSolver: one-way and two-way bracket-then-locate searches, the nearest
 * extremum of a chosen type with or without a derivative, and global extremes over an interval.
 * Each search pairs a bracketing object with a locate object. The numbers after the pair are the
 * first step, the expansion factor, the tolerance and an iteration bound. Searches that might not
 * end run through Finishes, which puts a time limit on them.
 */
using System;
using System.Threading.Tasks;
using PrireTec.COM.Math.Optimization;
using PrireTec.COM.Math.Optimization.UniDimensional;
using Xunit;

namespace Optimization.Tests
{
    public class UniDimensionalSolverTests
    {
        private static UniDimensionalSolver Solver(UniDimensionalFunction f)
        {
            // A fresh solver per test, so no function carries over between tests.
            UniDimensionalSolver solver = new UniDimensionalSolver();
            solver.SetFunction(f);
            return solver;
        }

        // A search that used to hang runs on its own thread, so a hang fails the test, not the run.
        private static double Finishes(Func<double> search)
        {
            // LongRunning asks for a dedicated thread. If the 5 second wait runs out, the search
            // is left running and only the assertion fails. task.Result rethrows any exception
            // from the search wrapped in AggregateException.
            Task<double> task = Task.Factory.StartNew(search, TaskCreationOptions.LongRunning);
            Assert.True(task.Wait(5000), "the search does not finish");
            return task.Result;
        }

        [Fact]
        public void SeekExtremeUnidirReportsTheBracketsTypeAndPoint()
        {
            UniDimensionalSolver solver = Solver(new Values(x => (x - 2) * (x - 2)));
            // value_Renamed holds the position of the extremum, and type says which kind the
            // bracket found; (x - 2)^2 gives a minimum at 2.
            Extremum minimum = solver.SeekExtremeUnidir(0, new AccelBracketing(), new BrentLocate(), 0.1, 2, 1e-10, 100);
            Assert.Equal(Extremum.MINIMUM, minimum.type);
            Assert.Equal(2, minimum.value_Renamed, 6);

            solver.SetFunction(Functions.Cap());
            Extremum maximum = solver.SeekExtremeUnidir(0, new AccelBracketing(), new BrentLocate(), 0.1, 2, 1e-10, 100);
            Assert.Equal(Extremum.MAXIMUM, maximum.type);
            // SeekExtremeValueUnidir returns only the position, here Cap's maximum at 2.
            Assert.Equal(2, solver.SeekExtremeValueUnidir(0, new AccelBracketing(), new BrentLocate(), 0.1, 2, 1e-10, 100), 6);

            // An expansion factor above 3 keeps the bracket's points in order.
            solver.SetFunction(new Values(x => (x - 30) * (x - 30)));
            // The target lies at 30, reached from 0 with a first step of 1 and a factor of 5.
            Assert.Equal(30, solver.SeekExtremeValueUnidir(0, new AccelBracketing(), new BrentLocate(), 1, 5, 1e-10, 100), 6);

            // A probe that cannot leave 0, or a flat function, gives no bracket: the point is infinite.
            Assert.Equal(double.PositiveInfinity, Finishes(() => solver.SeekExtremeValueUnidir(0, new AccelBracketing(), new BrentLocate(), 0, 2, 1e-10, 100)));
            // A constant 5 with zero derivative, searched with a negative first step. Both
            // bracketing kinds must still give up and return infinity.
            solver.SetFunction(new WithDerivative(x => 5, x => 0));
            Assert.Equal(double.PositiveInfinity, Finishes(() => solver.SeekExtremeValueUnidir(1, new ParabolicBracketing(), new BrentLocate(), -1, 2, 1e-10, 100)));
            Assert.Equal(double.PositiveInfinity, Finishes(() => solver.SeekExtremeValueUnidir(1, new AccelDerivBracketing(), new BrentDerivLocate(), -1, 2, 1e-10, 100)));
        }

        [Fact]
        public void SeekExtremeBidirSearchesTheFallingSide()
        {
            UniDimensionalSolver solver = Solver(new Values(x => (x + 3) * (x + 3)));
            // From 0 the function falls to the left, so the search goes that way and finds -3.
            Assert.Equal(-3, solver.SeekExtremeBidir(0, new AccelBracketing(), new BrentLocate(), 0.1, 2, 1e-10, 100), 6);

            // Descent lies to the left of 0.1, so the bracket runs backwards.
            solver.SetFunction(Functions.Quartic());
            // The quartic's derivative at 0.1 is 0.004 - 0.6 + 1 = 0.404 > 0, so the falling side
            // is to the left, towards -1.300840 rather than 1.130901.
            Assert.Equal(-1.300840, solver.SeekExtremeBidir(0.1, new AccelDerivBracketing(), new BrentDerivLocate(), 0.05, 1.6, 1e-9, 200), 5);
            // Away from 0 LinearLocate narrows its bracket down to tol.
            Assert.Equal(-1.300840, solver.SeekExtremeBidir(0, new ParabolicBracketing(), new LinearLocate(), 0.05, 1.6, 1e-9, 200), 6);

            // LinearLocate ends at a minimum at 0, and returns its best point when tol is loose.
            solver.SetFunction(new Values(x => x * x + 1));
            // x^2 + 1 searched from 1 with a step of 0.5 must end at 0, where its derivative
            // vanishes.
            Assert.Equal(0, solver.SeekExtremeBidir(1, new AccelBracketing(), new LinearLocate(), 0.5, 2, 1e-8, 200), 6);
            solver.SetFunction(new Values(x => (x - 2) * (x - 2)));
            Assert.Equal(2, solver.SeekExtremeBidir(1, new AccelBracketing(), new LinearLocate(), 0.5, 2, 10, 200), 6);
        }

        // The bracket AccelBracketing builds from 0 with 0.1 and 1.6 for -(x-2)^2+3 is
        // [1.229, 1.966, 3.146]: both locate classes must find the maximum, not leave it.
        [Fact]
        public void LocateClassesFindAMaximum()
        {
            UniDimensionalSolver solver = Solver(Functions.Cap());
            // A parabolic locate and a derivative-based locate both receive the same bracket
            // around 2.
            Assert.Equal(2, solver.SeekExtremeValueUnidir(0, new AccelBracketing(), new ParabolicIterativeLocate(), 0.1, 1.6, 1e-8, 100), 6);
            Assert.Equal(2, solver.SeekExtremeValueUnidir(0, new AccelBracketing(), new BrentDerivLocate(), 0.1, 1.6, 1e-10, 100), 6);

            solver.SetFunction(Functions.Sine());
            // cos 0 is positive, so sine rises from 0 to its maximum at pi/2.
            Assert.Equal(Math.PI / 2, solver.SeekExtremeValueUnidir(0, new AccelBracketing(), new BrentDerivLocate(), 0.1, 1.6, 1e-10, 100), 6);

            // From 0 the quartic rises towards its maximum at 0.169938.
            solver.SetFunction(Functions.Quartic());
            // The type field must report a maximum: the quartic's derivative at 0 is 1, so the
            // search climbs.
            Extremum maximum = solver.SeekExtremeUnidir(0, new ParabolicBracketing(), new BrentLocate(), 0.05, 1.6, 1e-9, 100);
            Assert.Equal(Extremum.MAXIMUM, maximum.type);
            Assert.Equal(0.169938, maximum.value_Renamed, 5);
            Assert.Equal(0.169938, solver.SeekExtremeValueUnidir(0, new AccelBracketing(), new ParabolicIterativeLocate(), 0.05, 1.6, 1e-9, 200), 5);
            // Backwards from 2 the bracket is [0.8, -0.4, -2.8], around the minimum at -1.300840.
            Assert.Equal(-1.300840, solver.SeekExtremeValueUnidir(2, new AccelBracketing(), new ParabolicIterativeLocate(), -0.1, 2, 1e-9, 200), 5);
        }

        [Fact]
        public void SeekNextExtremeFindsTheNearestExtremumOfTheType()
        {
            UniDimensionalSolver solver = Solver(new Values(Math.Sin));
            // sin has slope 1 at 0. The nearest maximum, pi/2, lies to the right and the nearest
            // minimum, -pi/2, to the left.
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

            // With only the derivative pair offered, a values-only function has no fallback, and
            // the error reaches the caller.
            Assert.Throws<InvalidUniDimensionalFunctionException>(() => solver.SeekNextExtreme(ExtremumTypes.MINIMUM, 0, 1e-8,
                new BracketingAlgorithm[] { new AccelDerivBracketing() }, new LocateAlgorithm[] { new CubicDerivLocate() }, 300));
        }

        [Fact]
        public void SeekNextExtremeDerivUsesTheDerivative()
        {
            UniDimensionalSolver solver = Solver(Functions.Sine());
            // Sine carries its derivative, which this variant needs.
            Assert.Equal(Math.PI / 2, solver.SeekNextExtremeDeriv(ExtremumTypes.MAXIMUM, 0, 1e-8, 300), 5);
            Assert.Equal(-Math.PI / 2, solver.SeekNextExtremeDeriv(ExtremumTypes.MINIMUM, 0, 1e-8, 300), 5);
            // Results from CubicDerivLocate are compared to 3 digits only.
            Assert.Equal(-Math.PI / 2, solver.SeekNextExtremeDeriv(ExtremumTypes.MINIMUM, 0, 1e-8,
                new BracketingAlgorithm[] { new AccelDerivBracketing() }, new LocateAlgorithm[] { new CubicDerivLocate() }, 300), 3);
        }

        [Fact]
        public void GlobalExtremeComparesThePiecesAndTheEnds()
        {
            UniDimensionalSolver solver = Solver(new Values(x => x * Math.Sin(x)));
            // Five pieces of [0, 10]; 7.9787 is the inner maximum.
            Assert.Equal(7.9787, solver.GlobalExtreme(ExtremumTypes.MAXIMUM, 0, 10, 5, 1e-8, 300), 3);
            // The minimum is the end point 10: 10 sin 10 is about -5.44, below the inner minimum
            // near 4.9132, which is about -4.81.
            Assert.Equal(10, solver.GlobalExtreme(ExtremumTypes.MINIMUM, 0, 10, 5, 1e-8, 300), 6);
            // On [0, 9] the end value 9 sin 9 is about 3.71, so the inner minimum at 4.9132 wins.
            Assert.Equal(4.9132, solver.GlobalExtreme(ExtremumTypes.MINIMUM, 0, 9, 5, 1e-8,
                new BracketingAlgorithm[] { new ParabolicBracketing() }, new LocateAlgorithm[] { new BrentLocate() }, 300), 3);
        }

        [Fact]
        public void GlobalExtremeDerivComparesThePiecesAndTheEnds()
        {
            UniDimensionalSolver solver = Solver(Functions.XSinX());
            // The same cases with the derivative, which must give the same answers as
            // GlobalExtreme.
            Assert.Equal(7.9787, solver.GlobalExtremeDeriv(ExtremumTypes.MAXIMUM, 0, 10, 5, 1e-8, 300), 3);
            Assert.Equal(10, solver.GlobalExtremeDeriv(ExtremumTypes.MINIMUM, 0, 10, 5, 1e-8, 300), 6);
            Assert.Equal(4.9132, solver.GlobalExtremeDeriv(ExtremumTypes.MINIMUM, 0, 9, 5, 1e-8,
                new BracketingAlgorithm[] { new AccelDerivBracketing() }, new LocateAlgorithm[] { new CubicDerivLocate() }, 300), 3);
        }
    }
}
