using System;
namespace PrireTec.COM.Math.Optimization.UniDimensional {
    /// <summary>
    /// <para>
    /// Abstract base class for all Bracketing algorithms. A Bracketing algorithm finds an initial Bracket for a given Function. The brackets are found by a two step procedure: finding an initial pair of points and extending it until it contains the extreme. The routine is used to find the minimum of a Function. Derived classes define different routines,
    /// like AccelBracketing or AccelDerivBracketing.
    /// </para>
    /// If mindist is zero, the initial interval is f(x) and f(x+abs(x)/1.0e14).
    /// 
    /// </summary>
    [System.Serializable()]
    public abstract class BracketingAlgorithm {

        /// <summary>
        /// Finds the starting points.
        /// </summary>
        /// <param name="x">Starting point
        /// </param>
        /// <param name="f">Function f(x)
        /// </param>
        /// <param name="mindist">Minimal distance between x and (x+mindist)
        /// 
        /// </param>
        protected internal abstract Bracket find_initial(double x, UniDimensionalFunction f, double mindist);

        /// <summary>
        /// extends the starting Bracket to an Interval, containing the
        /// point with achieving the extreme value of function. 
        /// <para>
        /// bparam is a multiplier for the expansion of the bracket.</para></summary>
        /// <param name="br">Initial bracket</param>
        /// <param name="f">Function</param>
        /// <param name="bparam">Expansion factor</param>
        /// <param name="extreme_type">1 for minimum, -1 for maximum</param>
        /// <returns>Returns the extended bracket, or null if the expansion overflows. Throws an exception
        /// if extreme_type is inconsistent with the direction of the bracket.</returns>
        protected internal abstract Bracket extend(Bracket br, UniDimensionalFunction f, double bparam, int extreme_type);

        /// <summary>
        /// Finds a Bracket on one direction of the given Function.
        /// <para>
        /// If mindist is zero, the initial interval is f(x) and f(x+abs(x)/1.0e14).
        /// </para>
        /// </summary>
        /// <param name="x">Starting point.</param>
        /// <param name="f">Function.</param>
        /// <param name="mindist">Minimal distance between x and (x+mindist).</param>
        /// <param name="bparam">Expansion factor.</param>
        /// <returns>Bracket that contains at least one extreme point.</returns>
        /// <exception cref="UniDimensionalException">If the given direction is wrong.</exception>
        public virtual Bracket bracketUnidir(double x, UniDimensionalFunction f, double mindist, double bparam) {
            Bracket br;

            // A null result from find_initial means the probe overflowed; it is passed straight
            // back without extending.
            br = find_initial(x, f, mindist);
            if (br != null) {
                int extreme_type;
                extreme_type = br.extremeType();
                // The direction found by the initial pair decides whether extend searches for a
                // minimum or a maximum, so this routine may return a bracket around either.
                br = extend(br, f, bparam, extreme_type);
            }
            return br;
        }

        ///<summary>  Finds an Bracket on the two sides of the given parameters.
        /// <p>
        /// If initial search mindist is zero, the initial interval is 
        /// f(x), 
        /// f(x+abs(x)/1.0e14).
        /// </p><p>
        /// After the initial Bracket is found, the function swaps its 
        /// ends if needed, so that the function decreases from a to b, 
        /// and extends it towards a minimum.
        /// </p>
        /// 
        /// </summary>
        /// <param name="x">	Starting point.
        /// </param>
        /// <param name="f">	Function.
        /// </param>
        /// <param name="mindist">	Minimal distance between x and (x+mindist).
        /// </param>
        /// <param name="bparam">	Expansion factor.
        /// </param>
        /// <returns>      Bracket that contains at least one extreme point.
        /// </returns>

        public virtual Bracket bracketBidir(double x, UniDimensionalFunction f, double mindist, double bparam) {
            Bracket br;

            br = find_initial(x, f, mindist);

            if (br != null) {
                int extreme_type;
                extreme_type = br.extremeType();
                // A rising pair means descent lies the other way; swapping ends and their values
                // makes f decrease from a to b, so extend can always be called with 1.
                if (extreme_type == -1) {
                    double swap;

                    swap = br.a;
                    br.a = br.b;
                    br.b = swap;

                    // The values must move with their points, or extremeType and extend would see
                    // the old direction.
                    swap = br.voldg;
                    br.voldg = br.oldg;
                    br.oldg = swap;
                }
                // Always a minimum here, whatever the starting direction.
                br = extend(br, f, bparam, 1);
            }

            return br;
        }
    }
}
