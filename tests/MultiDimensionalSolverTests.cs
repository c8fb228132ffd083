/*
 * Tests the methods of MultiDimensionalSolver: Nelder-Mead, Powell, five gradient methods, Rosen's
 * method under linear constraints, and simulated annealing. A solver holds one function, which
 * SetFunction replaces between cases, and each method takes the extremum type and a start point,
 * followed by its own tuning arguments. Bowl and Hill share the optimum (1, -2), so one expected
 * point covers both the minimum and the maximum case. The gradient methods and the annealing types
 * are listed as strings and resolved by reflection, so one theory runs each of them.
 */
using System;
using PrireTec.COM.Math.Optimization;
using PrireTec.COM.Math.Optimization.MultiDimensional;
using PrireTec.COM.Math.Optimization.UniDimensional;
using Xunit;

namespace Optimization.Tests
{
    public class MultiDimensionalSolverTests
    {
        /// <summary>
        /// The dimension is checked first, so a result of the wrong length fails clearly instead of
        /// indexing past its end.
        /// </summary>
        private static void AssertPoint(double x, double y, double[] point, int precision)
        {
            Assert.Equal(2, point.Length);
            Assert.Equal(x, point[0], precision);
            Assert.Equal(y, point[1], precision);
        }

        [Fact]
        public void NelderMeadFindsBothTypes()
        {
            MultiDimensionalSolver solver = new MultiDimensionalSolver(Functions.Bowl());
            // The tolerance 1e-10 is far finer than the 4 digits compared.
            AssertPoint(1, -2, solver.NelderMead(ExtremumTypes.MINIMUM, new double[] { 0, 0 }, 1e-10), 4);
            solver.SetFunction(Functions.Hill());
            AssertPoint(1, -2, solver.NelderMead(ExtremumTypes.MAXIMUM, new double[] { 0, 0 }, 1e-10), 4);
        }

        [Fact]
        public void PowellSearchesAlongTheDirections()
        {
            MultiDimensionalSolver solver = new MultiDimensionalSolver(Functions.Bowl());
            // The rows of the identity matrix are Powell's starting search directions, the
            // coordinate axes. Each line search brackets with AccelBracketing and narrows with
            // BrentLocate.
            double[] found = solver.Powell(ExtremumTypes.MINIMUM, new double[] { 0, 0 }, new double[,] { { 1, 0 }, { 0, 1 } },
                new AccelBracketing(), new BrentLocate(), 0.01, 1.5, 1e-10, 100, 1e-10);
            AssertPoint(1, -2, found, 4);

            // A tilted valley: Powell reaches its floor within 8 passes once it adopts the average direction.
            solver.SetFunction(new VectorValues(2, x =>
            {
                // u and v are both zero where x + y = 3 and x - y = -1, that is at (1, 2). That
                // point is the only minimum, since every term is non-negative.
                double u = x[0] + x[1] - 3, v = x[0] - x[1] + 1;
                return u * u + 10 * v * v + 0.1 * Math.Pow(u, 4);
            }));
            // The pass bound is cut to 8, so the test fails if Powell needs more passes than that.
            found = solver.Powell(ExtremumTypes.MINIMUM, new double[] { -3, 4 }, new double[,] { { 1, 0 }, { 0, 1 } },
                new AccelBracketing(), new BrentLocate(), 0.1, 2, 1e-10, 8, 1e-12);
            AssertPoint(1, 2, found, 6);

            // A line search that leaves the function's domain is reported, not turned into a NaN point.
            solver.SetFunction(new VectorValues(2, x => x[0] - Math.Log(x[0]) + (x[1] - 1) * (x[1] - 1)));
            // x - ln x is undefined for x <= 0, where Math.Log gives NaN or negative infinity. A
            // line search that steps there must raise InvalidUniDimensionalFunctionException.
            Assert.Throws<InvalidUniDimensionalFunctionException>(() => solver.Powell(ExtremumTypes.MINIMUM, new double[] { 3, 0 },
                new double[,] { { 1, 0 }, { 0, 1 } }, new AccelBracketing(), new BrentLocate(), 0.1, 2, 1e-9, 50, 1e-12));
        }

        /// <summary>
        /// Each name must match a public method of MultiDimensionalSolver exactly, because Deriv
        /// looks it up with GetMethod.
        /// </summary>
        public static TheoryData<string> DerivMethods = new TheoryData<string>
        {
            "DerivSteepestDescent", "DerivFletcherPowell", "DerivBFGS", "DerivPolakRiviere", "DerivFletcherReeves"
        };

        /// <summary>
        /// All five methods share one signature, so one argument array serves them all: the type,
        /// the start, the bracketing and locate objects, then the numeric settings. An exception
        /// thrown inside a method reaches the test wrapped in TargetInvocationException.
        /// </summary>
        private static double[] Deriv(string method, MultiDimensionalSolver solver, ExtremumTypes type)
        {
            object[] arguments = { type, new double[] { 0, 0 }, new AccelDerivBracketing(), new CubicDerivLocate(), 1e-5, 1.5, 1e-10, 300, 1e-12 };
            return (double[])typeof(MultiDimensionalSolver).GetMethod(method).Invoke(solver, arguments);
        }

        [Theory]
        [MemberData(nameof(DerivMethods))]
        public void DerivMethodsFindBothTypes(string method)
        {
            MultiDimensionalSolver solver = new MultiDimensionalSolver(Functions.Bowl());
            AssertPoint(1, -2, Deriv(method, solver, ExtremumTypes.MINIMUM), 4);
            solver.SetFunction(Functions.Hill());
            AssertPoint(1, -2, Deriv(method, solver, ExtremumTypes.MAXIMUM), 4);

            // Near the minimum (15/11, -8/11, 2) a first step of 0.01 passes it: the line search looks both ways.
            solver.SetFunction(new WithGradient(3, x => (x[0] - 1) * (x[0] - 1) + 3 * (x[1] + 0.5) * (x[1] + 0.5) + 2 * (x[2] - 2) * (x[2] - 2) + x[0] * x[1],
                x => new[] { 2 * (x[0] - 1) + x[1], 6 * (x[1] + 0.5) + x[0], 4 * (x[2] - 2) }));
            // A separate array is needed here because this function has three variables, a
            // different start and a different locate object.
            object[] arguments = { ExtremumTypes.MINIMUM, new double[] { -1, 1, 0 }, new AccelDerivBracketing(), new BrentDerivLocate(), 0.01, 1.6, 1e-9, 200, 1e-12 };
            double[] found = (double[])typeof(MultiDimensionalSolver).GetMethod(method).Invoke(solver, arguments);
            // Each coordinate may differ by up to 1e-3. Setting the gradient to zero gives z = 2,
            // y = 2 - 2x and 15 - 11x = 0, so x = 15/11 and y = -8/11.
            Assert.Equal(new[] { 15.0 / 11, -8.0 / 11, 2 }, found, (expected, actual) => Math.Abs(expected - actual) < 1e-3);
        }

        [Fact]
        public void DerivMethodsNeedAValidGradient()
        {
            // A VectorValues offers no gradient, so gradient methods such as DerivBFGS refuse it.
            MultiDimensionalSolver solver = new MultiDimensionalSolver(new VectorValues(2, x => x[0] * x[0] + x[1] * x[1]));
            Assert.Throws<MultiDimensionalException>(() => solver.DerivBFGS(ExtremumTypes.MINIMUM, new double[] { 1, 1 },
                new AccelDerivBracketing(), new CubicDerivLocate(), 1e-5, 1.5, 1e-10, 300, 1e-12));

            // A gradient that fails along the line is reported, not taken for the start point's optimum.
            solver.SetFunction(new WithGradient(2, x => (x[0] - 3) * (x[0] - 3) + x[1] * x[1],
                x => x[0] > 3.5 ? throw new InvalidOperationException() : new[] { 2 * (x[0] - 3), 2 * x[1] }));
            // From (0, 1) the descent direction is (6, -2), and the line minimum lies at x = 3.
            // Bracketing past that point can reach x > 3.5, where the gradient throws.
            Assert.Throws<InvalidUniDimensionalFunctionException>(() => solver.DerivFletcherReeves(ExtremumTypes.MINIMUM, new double[] { 0, 1 },
                new AccelDerivBracketing(), new BrentDerivLocate(), 0.1, 2, 1e-9, 100, 1e-12));
        }

        [Fact]
        public void LinearConstraintRosenStopsAtTheConstraints()
        {
            // (x-3)^2 + (y-3)^2 with x + y <= 4 (as -x - y >= -4), x >= 0 and y >= 0.
            MultiDimensionalSolver solver = new MultiDimensionalSolver(Functions.Distance(3, 3));
            // After the start come the matrix and right-hand sides of A x >= b, the indices of the
            // variables with lower bounds, those bounds, and the tolerance. The free minimum (3,
            // 3) breaks x + y <= 4, so the answer is the nearest edge point, (2, 2).
            double[] found = solver.LinearConstraintRosen(ExtremumTypes.MINIMUM, new double[] { 0, 0 },
                new double[,] { { -1, -1 } }, new double[] { -4 }, new[] { 0, 1 }, new double[] { 0, 0 }, 1e-8);
            AssertPoint(2, 2, found, 6);

            // The maximum of -f with only x >= 2 binding.
            solver.SetFunction(new WithGradient(2, x => -(x[0] * x[0]) - (x[1] - 1) * (x[1] - 1), x => new[] { -2 * x[0], -2 * (x[1] - 1) }));
            // Null matrices mean no general constraints; only variable 0 is bounded, below by 2.
            // The free maximum (0, 1) breaks x >= 2, so the answer is (2, 1).
            found = solver.LinearConstraintRosen(ExtremumTypes.MAXIMUM, new double[] { 5, 5 }, null, null, new[] { 0 }, new double[] { 2 }, 1e-8);
            AssertPoint(2, 1, found, 6);
        }

        [Fact]
        public void LinearConstraintRosenRefusesAStartOutsideOrNoGradient()
        {
            MultiDimensionalSolver solver = new MultiDimensionalSolver(Functions.Distance(3, 3));
            // At (3, 3) the row gives -6, which is below -4, so the start lies outside the region
            // and is refused.
            Assert.Throws<MultiDimensionalException>(() => solver.LinearConstraintRosen(ExtremumTypes.MINIMUM, new double[] { 3, 3 },
                new double[,] { { -1, -1 } }, new double[] { -4 }, null, null, 1e-8));

            // x + y has no gradient, which Rosen's method needs.
            solver.SetFunction(new VectorValues(2, x => x[0] + x[1]));
            Assert.Throws<MultiDimensionalException>(() => solver.LinearConstraintRosen(ExtremumTypes.MINIMUM, new double[] { 1, 1 },
                null, null, new[] { 0 }, new double[] { 0 }, 1e-8));
        }

        [Fact]
        public void GlobalAnnealingWithTheSimplex()
        {
            MultiDimensionalSolver solver = new MultiDimensionalSolver(Functions.Bowl());
            // Annealing results are compared to only 2 digits.
            AssertPoint(1, -2, solver.GlobalAnnealing(ExtremumTypes.MINIMUM, new double[] { 5, 5 }, 50, 10, 3, 4, 1e-12, 200), 2);
            solver.SetFunction(Functions.Hill());
            AssertPoint(1, -2, solver.GlobalAnnealing(ExtremumTypes.MAXIMUM, new double[] { 5, 5 }, 50, 10, 3, 4, 1e-12, 200), 2);
        }

        public static TheoryData<string> AnnealingTypes = new TheoryData<string>
        {
            "STEEPEST_DESCENT", "FLETCHER_POWELL", "BFGS", "POLAK_RIVIERE", "FLETCHER_REEVES"
        };

        [Theory]
        [MemberData(nameof(AnnealingTypes))]
        public void GlobalAnnealingWithEachDerivativeMethod(string type)
        {
            // Reads the enum member by its name, so the theory data can stay as strings.
            AnnealingAlgorithmTypes algorithm = (AnnealingAlgorithmTypes)typeof(AnnealingAlgorithmTypes).GetField(type).GetValue(null);
            MultiDimensionalSolver solver = new MultiDimensionalSolver(Functions.Hill());
            // The same maximisation runs with each gradient method inside annealing, using the
            // line search settings of the plain gradient tests.
            double[] found = solver.GlobalAnnealing(ExtremumTypes.MAXIMUM, new double[] { 5, 5 }, 20, 10, 3,
                new AccelDerivBracketing(), new CubicDerivLocate(), 1e-5, 1.5, 1e-10, 300, 1e-12, algorithm);
            AssertPoint(1, -2, found, 4);
        }

        // One annealing step runs at temperature 0; where it meets its iteration bound, its partial point is the answer.
        [Fact]
        public void GlobalAnnealingKeepsTheColdStepsPartialPoint()
        {
            MultiDimensionalSolver solver = new MultiDimensionalSolver(Functions.Bowl());
            // The plain method gets only 6 iterations, so it stops short, and its exception
            // carries the point it reached.
            TooManyMultiDimensionalIterationsException bound = Assert.Throws<TooManyMultiDimensionalIterationsException>(() =>
                solver.DerivSteepestDescent(ExtremumTypes.MINIMUM, new double[] { 5, 5 }, new AccelDerivBracketing(), new BrentDerivLocate(), 0.01, 1.6, 1e-9, 6, 1e-12));
            // Same start, method and settings as the plain run above. Assert.Equal on the arrays
            // compares every element exactly.
            double[] found = solver.GlobalAnnealing(ExtremumTypes.MINIMUM, new double[] { 5, 5 }, 1, 10, 3,
                new AccelDerivBracketing(), new BrentDerivLocate(), 0.01, 1.6, 1e-9, 6, 1e-12, AnnealingAlgorithmTypes.STEEPEST_DESCENT);
            Assert.Equal(bound.PartialResultArray, found);
        }

        // (x^2-4)^2/4 + (y-1)^2 + x/2: global minimum near (-2.0602, 1), a local one near (1.9343, 1).
        // A hot step must never hand back a point worse than the plain method reaches.
        [Fact]
        public void GlobalAnnealingKeepsTheGlobalWell()
        {
            MultiDimensionalSolver solver = new MultiDimensionalSolver(new WithGradient(2,
                x => (x[0] * x[0] - 4) * (x[0] * x[0] - 4) / 4 + (x[1] - 1) * (x[1] - 1) + x[0] / 2,
                x => new[] { x[0] * (x[0] * x[0] - 4) + 0.5, 2 * (x[1] - 1) }));
            // Sixteen runs from one start must each end in the deeper well. At -1.5 the x gradient
            // is -1.5 * (2.25 - 4) + 0.5 = 3.125, so plain descent already heads left towards that
            // well.
            for (int run = 0; run < 16; run++)
                AssertPoint(-2.0602, 1, solver.GlobalAnnealing(ExtremumTypes.MINIMUM, new double[] { -1.5, 0 }, 100, 10, 3,
                    new AccelDerivBracketing(), new BrentDerivLocate(), 0.01, 1.6, 1e-9, 200, 1e-10, AnnealingAlgorithmTypes.FLETCHER_POWELL), 3);
        }
    }
}
