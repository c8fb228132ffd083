/*
 * Exposes the one-variable extremum searches through a COM class whose public methods each spend
 * one credit from a process-wide counter and then delegate to a private implementation that holds
 * the current function. Every search brackets an extremum first and then narrows it with a locate
 * algorithm. seekNextExtreme turns the function into a line function so that bracketing always
 * runs forward toward a minimum, and globalExtreme calls seekNextExtreme from the midpoint of each
 * piece of an interval and compares the results with the interval's two ends. After the
 * parameterless constructor, SetFunction has to be called before any search, because the function
 * starts out null.
 */
using System;
using System.Runtime.InteropServices;

namespace PrireTec.COM.Math.Optimization.UniDimensional
{
    /// <summary>
    /// COM wrapper for the one-variable searches. Every public member first spends one demo
    /// credit through payUp and then forwards to the private UniDimensionalSolverImplementation.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class UniDimensionalSolver : COM_UniDimensionalSolver
    {
        private class UniDimensionalSolverImplementation
        {
            public UniDimensionalSolverImplementation(UniDimensionalFunction f) { this.f = f; }

            public virtual void setFunction(UniDimensionalFunction f) { this.f = f; }

            public virtual double seekExtremeValueUnidir(double x, BracketingAlgorithm br_alg, LocateAlgorithm loc_alg,
                                                        double mindist, double bparam, double tol, int maxiter)
            {
                // Only the located point is returned and the extremum's type is dropped. When no
                // bracket is found, the result is positive infinity.
                return seekExtremeUnidir(x, br_alg, loc_alg, mindist, bparam, tol, maxiter).value_Renamed;
            }

            public virtual Extremum seekExtremeUnidir(double x, BracketingAlgorithm br_alg, LocateAlgorithm loc_alg,
                                                     double mindist, double bparam, double tol, int maxiter)
            {
                // Bracketing searches in one direction from x. A null bracket gives an Extremum
                // whose type is left at its default and whose point is positive infinity.
                return locate(br_alg.bracketUnidir(x, f, mindist, bparam), loc_alg, f, tol, maxiter);
            }

            public virtual double seekExtremeBidir(double x, BracketingAlgorithm br_alg, LocateAlgorithm loc_alg,
                                                  double mindist, double bparam, double tol, int maxiter)
            {
                // Same as seekExtremeUnidir except that the bracket may lie on either side of x.
                return locate(br_alg.bracketBidir(x, f, mindist, bparam), loc_alg, f, tol, maxiter).value_Renamed;
            }

            /// <summary>
            /// When no bracket is found, positive infinity is reported as the point, as in
            /// MultiDimensionalSolver's seekExtremeValueUnidir.
            /// </summary>
            private Extremum locate(Bracket bracket, LocateAlgorithm loc_alg, UniDimensionalFunction g, double tol, int maxiter)
            {
                Extremum extremum = new Extremum();
                extremum.value_Renamed = double.PositiveInfinity;
                if (bracket != null)
                {
                    extremum.type = bracket.extremeType();
                    // The locate algorithm narrows the bracket to within tol, with maxiter as its
                    // iteration bound.
                    extremum.value_Renamed = loc_alg.locate(bracket, g, tol, maxiter);
                }
                return extremum;
            }

            public virtual double seekNextExtreme(ExtremumTypes extremumType, double x, double tol, int maxiter)
            {
                // The value-based default tries AccelBracketing with BrentLocate first and then
                // ParabolicBracketing with LinearLocate.
                return seekNextExtreme(extremumType, x, tol, valueBracketing, valueLocate, maxiter);
            }

            public virtual double seekNextExtremeDeriv(ExtremumTypes extremumType, double x, double tol, int maxiter)
            {
                // The derivative default uses AccelDerivBracketing for both attempts and pairs it
                // first with BrentDerivLocate and then with CubicDerivLocate. These need f to
                // implement Derivative, because LineFunction casts it.
                return seekNextExtreme(extremumType, x, tol, derivBracketing, derivLocate, maxiter);
            }

            /// <summary>
            /// The brackets are reliable only when they run forward toward a minimum, so the search
            /// is made on g(t) = m * f(x + s * t), with m = 1 for a minimum and -1 for a maximum and s
            /// the side on which m * f falls from x. The pairs are tried in order; the first finite
            /// result wins, and when every pair fails the last failure is thrown.
            /// </summary>
            public virtual double seekNextExtreme(ExtremumTypes extremumType, double x, double tol,
                                                 BracketingAlgorithm[] br_alg, LocateAlgorithm[] loc_alg, int maxiter)
            {
                double m = extremumType == ExtremumTypes.MINIMUM ? 1 : -1;
                // Picks the downhill side of m * f. For a minimum with f(x + tol) = 3 and f(x -
                // tol) = 5, s is 1 and the search runs forward. On a tie s is also 1.
                double s = m * f.GetValueAt(x + tol) <= m * f.GetValueAt(x - tol) ? 1 : -1;
                UniDimensionalFunction g = new LineFunction(f, x, m, s);
                Exception failure = null;
                // Positive infinity stays as the result if br_alg is empty, so the method then
                // returns x + s * infinity.
                double t = double.PositiveInfinity;

                // Pairs br_alg[i] with loc_alg[i] by index. Any exception from a pair is recorded
                // and the next pair is tried.
                for (int i = 0; i < br_alg.Length; i++)
                {
                    try
                    {
                        // The bracket starts at t = 0, with tol as its minimum distance and
                        // BRACKETING_PARAMETER as its bracketing parameter.
                        Bracket bracket = br_alg[i].bracketUnidir(0, g, tol, BRACKETING_PARAMETER);
                        // g rises on both sides of 0: x itself is the nearest extreme of the type.
                        if (bracket != null && bracket.extremeType() == Extremum.MAXIMUM) return x;
                        // locate reports positive infinity when the bracket is null, so the
                        // finiteness test below moves on to the next pair.
                        t = locate(bracket, loc_alg[i], g, tol, maxiter).value_Renamed;
                        // Maps t back onto the original axis. For x = 2, s = -1 and t = 0.5, the
                        // result is 1.5.
                        if (!double.IsInfinity(t) && !double.IsNaN(t)) return x + s * t;
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                }

                // A thrown failure takes precedence over an infinite or NaN result from a later
                // pair.
                if (failure != null) throw failure;
                // Reached only when no exception occurred and every pair gave an infinite or NaN
                // t. The last t then makes the result infinite or NaN.
                return x + s * t;
            }

            public virtual double globalExtreme(ExtremumTypes extremumType, double lower, double upper, int n,
                                               double tol, int maxiter)
            {
                return globalExtreme(extremumType, lower, upper, n, tol, valueBracketing, valueLocate, maxiter);
            }

            public virtual double globalExtremeDeriv(ExtremumTypes extremumType, double lower, double upper, int n,
                                                    double tol, int maxiter)
            {
                return globalExtreme(extremumType, lower, upper, n, tol, derivBracketing, derivLocate, maxiter);
            }

            /// <summary>
            /// A local search starts in the middle of each of the n pieces of [lower, upper]; its
            /// result counts only inside [lower, upper]. The two ends are candidates too, and the
            /// candidate with the best value wins.
            /// </summary>
            public virtual double globalExtreme(ExtremumTypes extremumType, double lower, double upper, int n, double tol,
                                               BracketingAlgorithm[] br_alg, LocateAlgorithm[] loc_alg, int maxiter)
            {
                double m = extremumType == ExtremumTypes.MINIMUM ? 1 : -1;
                // For lower = 0, upper = 10 and n = 4, width is 2.5 and the searches start at
                // 1.25, 3.75, 6.25 and 8.75. With n = 0 the loop visits only the two ends.
                double width = (upper - lower) / n;
                // NaN is returned when no candidate produces a value below positive infinity. This
                // covers failures and NaN or infinite values.
                double best = double.NaN;
                double bestValue = double.PositiveInfinity;

                // Candidate -1 is the lower end, candidate n the upper end.
                for (int i = -1; i <= n; i++)
                {
                    try
                    {
                        // When i equals n the candidate is the upper end, not a search. The
                        // midpoint searches use i from 0 to n - 1.
                        double candidate = i < 0 ? lower : i == n ? upper
                            : seekNextExtreme(extremumType, lower + (i + 0.5) * width, tol, br_alg, loc_alg, maxiter);
                        double value = m * f.GetValueAt(candidate);
                        // The comparison is strict, so on ties the earlier candidate wins, and the
                        // lower end is checked first. A local search that leaves the interval is
                        // ignored even if its value is better.
                        if (candidate >= lower && candidate <= upper && value < bestValue)
                        {
                            best = candidate;
                            bestValue = value;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                return best;
            }

            /// <summary>
            /// The line through x on side s, with the selector m applied to values and slopes.
            /// </summary>
            private class LineFunction : Derivative
            {
                /// <summary>
                /// Maps t to x + s * t and scales by the selector m. A maximum of f therefore
                /// becomes a minimum of this function, and the search always runs toward positive
                /// t.
                /// </summary>
                public LineFunction(UniDimensionalFunction f, double x, double m, double s)
                {
                    this.f = f;
                    this.x = x;
                    this.m = m;
                    this.s = s;
                }

                public virtual double GetValueAt(double t)
                {
                    return m * f.GetValueAt(x + s * t);
                }

                public virtual double GetDerivativeAt(double t)
                {
                    // Chain rule for the mapping: d/dt of m * f(x + s * t) is m * s * f'(x + s *
                    // t). Without the factor s, derivative searches on the backward side would
                    // follow the wrong slope sign.
                    return m * s * ((Derivative)f).GetDerivativeAt(x + s * t);
                }

                private UniDimensionalFunction f;
                private double x;
                private double m;
                private double s;
            }

            /// <summary>
            /// These algorithm arrays are static, so every solver instance in the process shares
            /// the same algorithm objects.
            /// </summary>
            private static readonly BracketingAlgorithm[] valueBracketing = { new AccelBracketing(), new ParabolicBracketing() };
            private static readonly LocateAlgorithm[] valueLocate = { new BrentLocate(), new LinearLocate() };
            private static readonly BracketingAlgorithm[] derivBracketing = { new AccelDerivBracketing(), new AccelDerivBracketing() };
            private static readonly LocateAlgorithm[] derivLocate = { new BrentDerivLocate(), new CubicDerivLocate() };

            /// <summary>
            /// Expansion factor of the default searches, the one EasySolver gives its derivative
            /// bracketing.
            /// </summary>
            private const double BRACKETING_PARAMETER = 1.5;

            /// <summary>
            /// Set by the constructor or by setFunction, and read directly by seekNextExtreme and
            /// globalExtreme.
            /// </summary>
            private UniDimensionalFunction f = null;
        }

        /// <summary>
        /// Constructs a new instance of <see cref="UniDimensionalSolver"/>; SetFunction must follow.
        /// </summary>
        public UniDimensionalSolver()
        {
            // The implementation starts with a null function. Only SetFunction replaces it.
            reference = new UniDimensionalSolverImplementation(null);
        }

        /// <summary>
        /// Constructs a new instance of <see cref="UniDimensionalSolver"/> for the given function.
        /// </summary>
        public UniDimensionalSolver(UniDimensionalFunction instanceOfUniDimensionalFunction)
        {
            reference = new UniDimensionalSolverImplementation(instanceOfUniDimensionalFunction);
        }

        public void SetFunction(UniDimensionalFunction instanceOfUniDimensionalFunction)
        {
            // Changing the function spends a credit like any search.
            payUp();
            reference.setFunction(instanceOfUniDimensionalFunction);
        }

        public double SeekExtremeValueUnidir(double initialPoint, BracketingAlgorithm bracketingAlgorithm,
            LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations)
        {
            payUp();
            return reference.seekExtremeValueUnidir(initialPoint, bracketingAlgorithm, locateAlgorithm, minDistance,
                bracketingParameter, tolerance, maxIterations);
        }

        public Extremum SeekExtremeUnidir(double initialPoint, BracketingAlgorithm bracketingAlgorithm,
            LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations)
        {
            payUp();
            return reference.seekExtremeUnidir(initialPoint, bracketingAlgorithm, locateAlgorithm, minDistance,
                bracketingParameter, tolerance, maxIterations);
        }

        public double SeekExtremeBidir(double initialPoint, BracketingAlgorithm bracketingAlgorithm,
            LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations)
        {
            payUp();
            return reference.seekExtremeBidir(initialPoint, bracketingAlgorithm, locateAlgorithm, minDistance,
                bracketingParameter, tolerance, maxIterations);
        }

        public double SeekNextExtreme(ExtremumTypes extremumType, double initialPoint, double tolerance, int maxIterations)
        {
            payUp();
            return reference.seekNextExtreme(extremumType, initialPoint, tolerance, maxIterations);
        }

        public double SeekNextExtreme(ExtremumTypes extremumType, double initialPoint, double tolerance,
            BracketingAlgorithm[] bracketingAlgorithm, LocateAlgorithm[] locateAlgorithm, int maxIterations)
        {
            payUp();
            return reference.seekNextExtreme(extremumType, initialPoint, tolerance, bracketingAlgorithm, locateAlgorithm, maxIterations);
        }

        public double SeekNextExtremeDeriv(ExtremumTypes extremumType, double initialPoint, double tolerance, int maxIterations)
        {
            payUp();
            return reference.seekNextExtremeDeriv(extremumType, initialPoint, tolerance, maxIterations);
        }

        public double SeekNextExtremeDeriv(ExtremumTypes extremumType, double initialPoint, double tolerance,
            BracketingAlgorithm[] bracketingAlgorithm, LocateAlgorithm[] locateAlgorithm, int maxIterations)
        {
            payUp();
            // Delegates to the same seekNextExtreme as SeekNextExtreme, so the supplied arrays
            // alone decide whether derivatives are used.
            return reference.seekNextExtreme(extremumType, initialPoint, tolerance, bracketingAlgorithm, locateAlgorithm, maxIterations);
        }

        public double GlobalExtremeDeriv(ExtremumTypes extremumType, double lowerBound, double upperBound,
            int noSubIntervals, double tolerance, int maxIterations)
        {
            payUp();
            // Uses the derivative default pairs, so the function needs to implement Derivative.
            return reference.globalExtremeDeriv(extremumType, lowerBound, upperBound, noSubIntervals, tolerance, maxIterations);
        }

        public double GlobalExtremeDeriv(ExtremumTypes extremumType, double lowerBound, double upperBound,
            int noSubIntervals, double tolerance, BracketingAlgorithm[] bracketingAlgorithm,
            LocateAlgorithm[] locateAlgorithm, int maxIterations)
        {
            payUp();
            return reference.globalExtreme(extremumType, lowerBound, upperBound, noSubIntervals, tolerance,
                bracketingAlgorithm, locateAlgorithm, maxIterations);
        }

        public double GlobalExtreme(ExtremumTypes extremumType, double lowerBound, double upperBound,
            int noSubIntervals, double tolerance, int maxIterations)
        {
            payUp();
            // Uses the value-based default pairs, which need only function values.
            return reference.globalExtreme(extremumType, lowerBound, upperBound, noSubIntervals, tolerance, maxIterations);
        }

        public double GlobalExtreme(ExtremumTypes extremumType, double lowerBound, double upperBound,
            int noSubIntervals, double tolerance, BracketingAlgorithm[] bracketingAlgorithm,
            LocateAlgorithm[] locateAlgorithm, int maxIterations)
        {
            payUp();
            return reference.globalExtreme(extremumType, lowerBound, upperBound, noSubIntervals, tolerance,
                bracketingAlgorithm, locateAlgorithm, maxIterations);
        }

        /// <summary>
        /// Spends one call credit and throws UniDimensionalSolverDemoException once none are left.
        /// </summary>
        private void payUp()
        {
            // creditsLeft is static, so all instances in the process share the 1100-call
            // allowance. The constructors charge nothing.
            if (creditsLeft == 0)
                throw new UniDimensionalSolverDemoException(
                    "The demo version of the `UniDimensionalSolver' class became unavailable after 1100 method invocations. If you wish to pick up where you left off please restart this Common Language Runtime instance.");
            else creditsLeft--;
        }

        private static int creditsLeft = 1100; // allow 1100 method invocations

        /// <summary>
        /// Every public member goes through this instance, which is created by both constructors.
        /// </summary>
        private UniDimensionalSolverImplementation reference = null;
    }
}
