/*
 * Builds a bracket around an extreme from function values and derivatives, evaluated through
 * SafeFunction. find_initial chooses a starting interval [x, x+step], retuning the step until the
 * probe is usable. It stores f at both ends in voldg and oldg. extend then multiplies the step by
 * growing powers of bparam until the derivative or the value turns, and returns a three-point
 * bracket. Both methods return null when a probe point overflows to infinity.
 */
using System;
namespace PrireTec.COM.Math.Optimization.UniDimensional {
    /// <summary>
    /// Bracketing routine that expands the initial interval with an 
    /// accelerating factor, using function values and derivatives.
    /// </summary>
    public class AccelDerivBracketing : BracketingAlgorithm {

        protected internal override Bracket find_initial(double x, UniDimensionalFunction f, double mindist) {
            SafeFunction safe = new SafeFunction(f);
            Bracket br = new Bracket();
            double maxratio = 100.0;
            double minstep = System.Math.Abs(x) / 1.0e14;
            // A mindist too small to move x is replaced by abs(x)/1.0e14 with mindist's sign. For
            // x = 0 this stays zero.
            if (x == x + mindist) {
                if (mindist >= 0) mindist = minstep;
                else mindist = -minstep;
            }
            double step = mindist;
            double fx = safe.f(x);
            br.a = x;
            br.voldg = fx;
            double dx = safe.fd(x);
            double next, fnext, dnext, direction;

            while (true) {
                next = x + step;
                if (double.IsInfinity(next)) return null;
                fnext = safe.f(next);
                dnext = safe.fd(next);
                // direction is the downhill sign of the derivative at x, falling back to the
                // derivative at next. It only feeds the step test below.
                if (dx < 0) direction = 1;
                else if (dx > 0) direction = -1;
                else if (dnext < 0) direction = 1;
                else if (dnext > 0) direction = -1;
                else {
                    // flat derivative at both points: enlarge the step
                    step *= 3;
                    // Both derivatives are zero; the step triples and the probe is retried until it
                    // overflows. A zero step cannot grow, so no bracket is built.
                    if (step == 0) return null;
                    continue;
                }
                // The step triples when both values are equal and at least 1.0e14. It shrinks by
                // three when f, signed by direction, rises by more than maxratio times abs(fx),
                // provided the step stays above three times minstep. Otherwise the current step is
                // accepted.
                if (fnext == fx && fnext >= 1.0e14) step *= 3;
                else if (direction * (fnext - fx) > 0
                         && direction * (fnext - fx) / System.Math.Abs(fx) > maxratio
                         && System.Math.Abs(step) > 3 * minstep) step /= 3;
                else break;
            }
            br.b = x + step;
            br.oldg = fnext;
            return br;
        }

        protected internal override Bracket extend(Bracket br, UniDimensionalFunction f, double bparam, int extreme_type) {
            SafeFunction safe = new SafeFunction(f);
            double origin = br.a;
            double point = br.b;
            double step = point - origin;
            double factor;
            double fprev = br.voldg;
            double fcurr = br.oldg;
            double dcurr = safe.fd(point);
            double prevfactor = 0.0;
            double lastfactor = 1.0;

            // Proceeds only if the first two points move toward the extreme; for a minimum
            // (extreme_type 1) that means fprev >= fcurr.
            if ((fprev - fcurr) * extreme_type >= 0) {
                factor = bparam;
                // The loop continues while the derivative still points onward along step and f has
                // not turned back. For example, with bparam 2, a=0 and b=1, the probes fall at 2,
                // then 4. If the loop stops after 4, prevfactor is 2 and lastfactor is 4, giving
                // the bracket 0, 2, 4. If the loop never runs, b equals a and c is the original
                // second point.
                while (extreme_type * dcurr * step < 0 && extreme_type * (fcurr - fprev) <= 0) {
                    lastfactor = factor;
                    prevfactor = factor / bparam;
                    point = origin + factor * step;
                    fprev = fcurr;
                    if (double.IsInfinity(point)) return null;
                    fcurr = safe.f(point);
                    dcurr = safe.fd(point);
                    factor *= bparam;
                }
                br.a = origin;
                br.b = origin + prevfactor * step;
                br.c = origin + lastfactor * step;
                // oldg is f at b. After at least one pass it holds the previous probe's value.
                // With no pass, b equals a and fprev is still f(a).
                br.g = fcurr;
                br.oldg = fprev;
            } else {
                // The message re-evaluates f at both original ends.
                throw new UniDimensionalException(
                    "AccelDerivBracketing: extreme_type is inconsistent with the given direction\n\textreme_type = "
                    + extreme_type
                    + " a = " + origin
                    + " b = " + (origin + step)
                    + " f(a) = " + safe.f(origin)
                    + " f(b) = " + safe.f(origin + step));
            }
            return br;
        }
    }
}
