/*
 * Adapts lambdas to the library's function interfaces and supplies fixed test functions with known
 * extrema. Values and VectorValues give values only. WithDerivative and WithGradient add the
 * Derivative or Gradient interface, whose presence the other tests rely on to steer solvers
 * towards derivative-based methods. Scenario adapts a vector function for sensitivity analysis.
 * Each Functions factory returns a new instance.
 */
using System;
using System.Runtime.Serialization;
using PrireTec.COM.Math.Optimization.MultiDimensional;
using PrireTec.COM.Math.Optimization.SensitivityAnalysis;
using PrireTec.COM.Math.Optimization.UniDimensional;

namespace Optimization.Tests
{
    /// <summary>A one-variable function given by its values only.</summary>
    public class Values : UniDimensionalFunction
    {
        /// <summary>
        /// Called on every evaluation; any exception it throws passes straight to the caller.
        /// </summary>
        private readonly Func<double, double> value;
        public Values(Func<double, double> value) { this.value = value; }
        public double GetValueAt(double x) { return value(x); }
    }

    /// <summary>A one-variable function with its derivative.</summary>
    public class WithDerivative : Values, Derivative
    {
        private readonly Func<double, double> derivative;
        public WithDerivative(Func<double, double> value, Func<double, double> derivative) : base(value) { this.derivative = derivative; }
        public double GetDerivativeAt(double x) { return derivative(x); }
    }

    /// <summary>A many-variable function given by its values only.</summary>
    public class VectorValues : MultiDimensionalFunction
    {
        private readonly Func<double[], double> value;
        private readonly int dimensions;
        /// <summary>
        /// The dimension count is reported as given and is not checked against the lambda.
        /// </summary>
        public VectorValues(int dimensions, Func<double[], double> value) { this.dimensions = dimensions; this.value = value; }
        public double GetValueAtVector(double[] x) { return value(x); }
        public int GetNoDimensions() { return dimensions; }
    }

    /// <summary>A many-variable function with its gradient.</summary>
    public class WithGradient : VectorValues, Gradient
    {
        /// <summary>
        /// Must return one entry per dimension, in the same order as the value's variables.
        /// </summary>
        private readonly Func<double[], double[]> gradient;
        public WithGradient(int dimensions, Func<double[], double> value, Func<double[], double[]> gradient) : base(dimensions, value) { this.gradient = gradient; }
        public double[] GetGradientAtVector(double[] x) { return gradient(x); }
    }

    public class Scenario : SensitivityAnalysisFunction
    {
        private readonly Func<double[], double> value;
        /// <summary>
        /// NVariables is fixed by the constructor, and its setter is private.
        /// </summary>
        public Scenario(int variables, Func<double[], double> value) { NVariables = variables; this.value = value; }
        public int NVariables { get; private set; }
        public double GetValueAtVector(double[] x) { return value(x); }
        public void GetObjectData(SerializationInfo info, StreamingContext context) { }
    }

    public static class Functions
    {
        /// <summary>(x-1)^2 + 2(y+2)^2 + 1: least value 1 at (1, -2).</summary>
        public static WithGradient Bowl()
        {
            // The gradient (2(x - 1), 4(y + 2)) vanishes only at (1, -2).
            return new WithGradient(2, x => (x[0] - 1) * (x[0] - 1) + 2 * (x[1] + 2) * (x[1] + 2) + 1,
                x => new[] { 2 * (x[0] - 1), 4 * (x[1] + 2) });
        }

        /// <summary>3 - (x-1)^2 - 2(y+2)^2: greatest value 3 at (1, -2).</summary>
        public static WithGradient Hill()
        {
            // Hill is 4 minus Bowl, so both have their optimum at (1, -2), and their gradients
            // have opposite signs.
            return new WithGradient(2, x => 3 - (x[0] - 1) * (x[0] - 1) - 2 * (x[1] + 2) * (x[1] + 2),
                x => new[] { -2 * (x[0] - 1), -4 * (x[1] + 2) });
        }

        /// <summary>(x-a)^2 + (y-b)^2.</summary>
        public static WithGradient Distance(double a, double b)
        {
            // Least value 0 at (a, b); the gradient is (2(x - a), 2(y - b)).
            return new WithGradient(2, x => (x[0] - a) * (x[0] - a) + (x[1] - b) * (x[1] - b),
                x => new[] { 2 * (x[0] - a), 2 * (x[1] - b) });
        }

        /// <summary>-(x-2)^2 + 3: greatest value 3 at 2.</summary>
        public static WithDerivative Cap()
        {
            // The derivative -2(x - 2) is positive left of 2 and negative right of it.
            return new WithDerivative(x => -(x - 2) * (x - 2) + 3, x => -2 * (x - 2));
        }

        public static WithDerivative Sine()
        {
            // Sin with Cos as its derivative: from 0 the nearest maximum is pi/2 and the nearest
            // minimum is -pi/2.
            return new WithDerivative(Math.Sin, Math.Cos);
        }

        /// <summary>x^4 - 3x^2 + x: minima at -1.300840 and 1.130901, a maximum at 0.169938.</summary>
        public static WithDerivative Quartic()
        {
            // The derivative 4x^3 - 6x + 1 is 1 at 0 and 0.404 at 0.1, so the function rises at
            // both of the start points the tests use.
            return new WithDerivative(x => x * x * x * x - 3 * x * x + x, x => 4 * x * x * x - 6 * x + 1);
        }

        /// <summary>x sin x: on [0, 10] greatest near 7.9787, least at the end 10.</summary>
        public static WithDerivative XSinX()
        {
            // The derivative follows from the product rule: sin x + x cos x.
            return new WithDerivative(x => x * Math.Sin(x), x => Math.Sin(x) + x * Math.Cos(x));
        }
    }
}
