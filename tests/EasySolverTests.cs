/*
 * Exercises EasySolver, which chooses an optimisation method from the kind of function, the
 * extremum type, the global flag and any constraints, and reports the name of the method it used.
 * Each test configures a solver, calls Solve, then reads the method name, the solution and the
 * value at the extremum. The last test expects the solution getter to throw until Solve has run.
 * RemoveAllConstraints clears constraints added earlier.
 */
using System;
using PrireTec.COM.Math.Optimization;
using PrireTec.COM.Math.Optimization.MultiDimensional;
using Xunit;

namespace Optimization.Tests
{
    public class EasySolverTests
    {
        /// <summary>
        /// Builds a solver from the three settings every test varies; the initial point and the
        /// bounds keep their defaults.
        /// </summary>
        private static EasySolver Solver(Function f, ExtremumTypes type, bool global)
        {
            EasySolver solver = new EasySolver();
            solver.SetFunction(f);
            solver.SetExtremumType(type);
            solver.SetGlobal(global);
            return solver;
        }

        /// <summary>
        /// Solve must run first, because the getters read what it stored. The method name is
        /// compared exactly, so it pins which algorithm EasySolver chose.
        /// </summary>
        private static void AssertUni(EasySolver solver, string method, double x, double value, int precision)
        {
            solver.Solve();
            Assert.Equal(method, solver.GetMethodUsed());
            Assert.Equal(x, solver.GetUniDimensionalSolution(), precision);
            Assert.Equal(value, solver.GetValueAtExtremum(), precision);
        }

        /// <summary>
        /// Same check as AssertUni for two variables; solution[0] is x and solution[1] is y.
        /// </summary>
        private static void AssertMulti(EasySolver solver, string method, double x, double y, double value, int precision)
        {
            solver.Solve();
            Assert.Equal(method, solver.GetMethodUsed());
            double[] solution = solver.GetMultiDimensionalSolution();
            Assert.Equal(x, solution[0], precision);
            Assert.Equal(y, solution[1], precision);
            Assert.Equal(value, solver.GetValueAtExtremum(), precision);
        }

        [Fact]
        public void OneVariableLocal()
        {
            // The default type is MAXIMUM.
            EasySolver solver = new EasySolver();
            // Cap carries a derivative, so the derivative-based local search is expected; its
            // maximum is 3 at x = 2.
            solver.SetFunction(Functions.Cap());
            AssertUni(solver, "UniDimensional.SeekNextExtremeDeriv", 2, 3, 5);

            // A values-only function gets the plain SeekNextExtreme; (x-2)^2 + 1 has least value 1
            // at 2.
            solver = Solver(new Values(x => (x - 2) * (x - 2) + 1), ExtremumTypes.MINIMUM, false);
            solver.SetInitialPoint(-1.0);
            AssertUni(solver, "UniDimensional.SeekNextExtreme", 2, 1, 5);
        }

        [Fact]
        public void OneVariableGlobalBetweenTheBounds()
        {
            // Without a derivative the global search uses GlobalExtreme over six pieces of [0,
            // 10]; the expected value 7.9167 is 7.9787 * sin(7.9787).
            EasySolver solver = Solver(new Values(x => x * Math.Sin(x)), ExtremumTypes.MAXIMUM, true);
            solver.SetConstraints(0, 10);
            solver.SetNoSubIntervals(6);
            AssertUni(solver, "UniDimensional.GlobalExtreme", 7.9787, 7.9167, 3);

            // XSinX has a derivative, hence GlobalExtremeDeriv. The minimum falls on the bound 10
            // because 10 sin 10 is about -5.44, below the inner minimum near 4.9132 of about
            // -4.81.
            solver = Solver(Functions.XSinX(), ExtremumTypes.MINIMUM, true);
            solver.SetConstraints(0, 10);
            solver.SetNoSubIntervals(6);
            AssertUni(solver, "UniDimensional.GlobalExtremeDeriv", 10, 10 * Math.Sin(10), 6);
        }

        [Fact]
        public void ManyVariablesLocal()
        {
            // Hill has a gradient, so a Fletcher-Reeves search is expected; its greatest value is
            // 3 at (1, -2).
            EasySolver solver = Solver(Functions.Hill(), ExtremumTypes.MAXIMUM, false);
            AssertMulti(solver, "MultiDimensional.DerivFletcherReeves", 1, -2, 3, 4);

            // Wrapping only Bowl's values hides the gradient, so Nelder-Mead is expected, and only
            // 2 digits are compared.
            solver = Solver(new VectorValues(2, Functions.Bowl().GetValueAtVector), ExtremumTypes.MINIMUM, false);
            solver.SetInitialPoint(new double[] { 3, 3 });
            AssertMulti(solver, "MultiDimensional.NelderMead", 1, -2, 1, 2);
        }

        [Fact]
        public void ManyVariablesGlobal()
        {
            // With global set, both a values-only function and a gradient function are expected to
            // go to GlobalAnnealing.
            EasySolver solver = Solver(new VectorValues(2, Functions.Bowl().GetValueAtVector), ExtremumTypes.MINIMUM, true);
            solver.SetTolerance(1e-12);
            AssertMulti(solver, "MultiDimensional.GlobalAnnealing", 1, -2, 1, 2);

            solver = Solver(Functions.Hill(), ExtremumTypes.MAXIMUM, true);
            AssertMulti(solver, "MultiDimensional.GlobalAnnealing", 1, -2, 3, 4);
        }

        [Fact]
        public void ManyVariablesUnderLinearConstraints()
        {
            // Minimising the squared distance to (3, 3) within x + y <= 4, x >= 0, y >= 0 lands on
            // the edge at (2, 2), with value 1 + 1 = 2.
            EasySolver solver = Solver(Functions.Distance(3, 3), ExtremumTypes.MINIMUM, false);
            solver.AddLessThanInequality(new double[] { 1, 1 }, 4);
            solver.AddLowerBoundConstraint(0, 0);
            solver.AddLowerBoundConstraint(1, 0);
            AssertMulti(solver, "MultiDimensional.LinearConstraintRosen", 2, 2, 2, 4);

            // After clearing, only x <= 1 holds, so the best point is (1, 3) at squared distance
            // 4.
            solver.RemoveAllConstraints();
            solver.AddUpperBoundConstraint(0, 1);
            AssertMulti(solver, "MultiDimensional.LinearConstraintRosen", 1, 3, 4, 4);

            // x^2 + (y-3)^2 on x + y = 2.
            solver = Solver(Functions.Distance(0, 3), ExtremumTypes.MINIMUM, true);
            // Even with global set, a constrained problem reports Rosen's method. On x + y = 2 the
            // nearest point to (0, 3) is (-0.5, 2.5), with value 0.25 + 0.25 = 0.5.
            solver.AddEqualityConstraint(new double[] { 1, 1 }, 2);
            solver.SetInitialPoint(new double[] { 2, 0 });
            AssertMulti(solver, "MultiDimensional.LinearConstraintRosen", -0.5, 2.5, 0.5, 4);
        }

        [Fact]
        public void ConstraintErrors()
        {
            // x + y has no gradient. With a bound constraint set, Solve is expected to refuse it
            // with ArgumentException, and so is adding a further inequality.
            EasySolver solver = Solver(new VectorValues(2, x => x[0] + x[1]), ExtremumTypes.MINIMUM, false);
            solver.AddLowerBoundConstraint(0, 0);
            Assert.Throws<ArgumentException>(() => solver.Solve());
            Assert.Throws<ArgumentException>(() => solver.AddGreaterThanInequality(new double[] { 2, 0 }, 1));

            solver.SetFunction(Functions.Distance(3, 3));
            // The start (-1, 0) breaks the x >= 0 bound added above, and this is reported as a
            // MultiDimensionalException.
            solver.SetInitialPoint(new double[] { -1, 0 });
            Assert.Throws<MultiDimensionalException>(() => solver.Solve());
        }

        [Fact]
        public void ErrorsBeforeAFunctionOrASolution()
        {
            EasySolver solver = new EasySolver();
            // Without a function, Solve has nothing to choose a method from. A null function and a
            // NaN start are refused by the setters themselves.
            Assert.Throws<EasySolverException>(() => solver.Solve());
            Assert.Throws<EasySolverException>(() => solver.SetFunction(null));
            Assert.Throws<ArgumentException>(() => solver.SetInitialPoint(double.NaN));
            // A function alone is not enough: the solution getter throws until Solve has run.
            solver.SetFunction(Functions.Cap());
            Assert.Throws<EasySolverException>(() => solver.GetUniDimensionalSolution());
        }
    }
}
