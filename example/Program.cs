/*
 * Runs three demonstrations: one EasySolver first maximises a one-dimensional function from 0,
 * then is given a two-dimensional function and asked for its minimum, and finally a linear program
 * is solved directly by the simplex method. Each result is printed with its value.
 */
using System;
using PrireTec.COM.Math.Optimization;
using PrireTec.COM.Math.Optimization.LinearProgramming;
using PrireTec.COM.Math.Optimization.MultiDimensional;
using PrireTec.COM.Math.Optimization.UniDimensional;

namespace Example
{
    /// <summary>-(x-2)^2 + 3, with its derivative.</summary>
    class Cap : Derivative
    {
        public double GetValueAt(double x) { return -(x - 2) * (x - 2) + 3; }
        /// <summary>
        /// Must be the derivative of GetValueAt; it is zero only at x = 2, where the value is 3,
        /// the expected maximum.
        /// </summary>
        public double GetDerivativeAt(double x) { return -2 * (x - 2); }
    }

    /// <summary>(x-1)^2 + 2(y+2)^2, with its gradient.</summary>
    class Bowl : Gradient
    {
        public int GetNoDimensions() { return 2; }
        public double GetValueAtVector(double[] x) { return (x[0] - 1) * (x[0] - 1) + 2 * (x[1] + 2) * (x[1] + 2); }
        /// <summary>
        /// The gradient vanishes only at (1, -2), where the value is 0, the expected minimum.
        /// </summary>
        public double[] GetGradientAtVector(double[] x) { return new[] { 2 * (x[0] - 1), 4 * (x[1] + 2) }; }
    }

    static class Program
    {
        static void Main()
        {
            EasySolver solver = new EasySolver();
            solver.SetFunction(new Cap());
            solver.SetExtremumType(ExtremumTypes.MAXIMUM);
            solver.SetInitialPoint(0.0);
            solver.Solve();
            Console.WriteLine("Maximum of -(x-2)^2+3 from 0: x = {0:F6}, value {1:F6} ({2})",
                solver.GetUniDimensionalSolution(), solver.GetValueAtExtremum(), solver.GetMethodUsed());

            // EasySolver tells the two function kinds apart by type, so the same solver takes Bowl
            // after Cap.
            solver.SetFunction(new Bowl());
            solver.SetExtremumType(ExtremumTypes.MINIMUM);
            solver.Solve();
            double[] point = solver.GetMultiDimensionalSolution();
            Console.WriteLine("Minimum of (x-1)^2+2(y+2)^2: ({0:F6}, {1:F6}), value {2:F6} ({3})",
                point[0], point[1], solver.GetValueAtExtremum(), solver.GetMethodUsed());

            // Maximise 3x + 2y with x + y <= 4 and x + 3y <= 6; a row [c, d] means c.x + d >= 0.
            double[] optimum = new LinearProgramming().MultiLinearSimplex(ExtremumTypes.MAXIMUM, new double[] { 3, 2 },
                new double[,] { { -1, -1, 4 }, { -1, -3, 6 } }, null);
            // The feasible corners (0,0), (4,0), (3,1) and (0,2) give 0, 12, 11 and 4, so the
            // expected optimum is (4, 0) with value 12.
            Console.WriteLine("Maximum of 3x+2y with x+y<=4, x+3y<=6: ({0}, {1}), value {2}",
                optimum[0], optimum[1], 3 * optimum[0] + 2 * optimum[1]);
        }
    }
}
