using System;
namespace PrireTec.COM.Math.Optimization.UniDimensional {
    /// <summary>
    /// Bracketing routine that expands the initial interval with an 
    /// accelerating factor, using function values only.
    /// </summary>
    public class AccelBracketing : BracketingAlgorithm {

        protected internal override Bracket find_initial(double x, UniDimensionalFunction f, double mindist) {
            SafeFunction safe = new SafeFunction(f);
            Bracket br = new Bracket();
            double next = 0.0;
            do {
                // A mindist too small to change x (including zero) is replaced by a relative step
                // of abs(x)/1.0e14, which the doubling below then grows; for x = 0 this is still
                // zero.
                if (x + mindist == x) {
                    if (mindist >= 0) mindist = System.Math.Abs(x) / 1.0e14;
                    else mindist = -System.Math.Abs(x) / 1.0e14;
                }
                next = x + mindist;
                br.voldg = safe.f(x);
                // A probe that cannot leave x, or that overflows: no bracket can be built, so the
                // caller receives null.
                if (next == x || double.IsInfinity(next)) return null;
                br.oldg = safe.f(next);
                // Equal values give no direction; doubling the distance retries until they differ.
                // For mindist 0.5 the probes are x+0.5, x+1, x+2.
                mindist *= 2;
            } while (br.voldg == br.oldg);
            br.a = x;
            br.b = next;
            return br;
        }

        protected internal override Bracket extend(Bracket br, UniDimensionalFunction f, double bparam, int extreme_type) {
            SafeFunction safe = new SafeFunction(f);
            double step = br.b - br.a;
            double origin = br.a;
            // With bparam 2 and a=0, b=1 the third point is at 2, the next at 3, then 6, 12,
            // growing geometrically; past bparam 2 the fourth point is at bparam + 1, so the
            // points stay in order.
            double point = origin + bparam * step;

            // the bracket is kept in units of step relative to origin
            br.a = 0.0;
            br.b = 1.0;
            br.c = bparam;
            br.g = safe.f(point);
            // The pair must already move toward the requested extreme, otherwise the expansion
            // would run away from it.
            if ((br.oldg - br.voldg) * extreme_type < 0) {
                double factor = System.Math.Max(3.0, bparam + 1.0);
                // Expansion stops once the newest value turns back, so a, b, c then enclose the
                // extreme.
                while ((br.g - br.oldg) * extreme_type <= 0) {
                    br.a = br.b;
                    br.b = br.c;
                    br.c = factor;
                    point = origin + factor * step;
                    br.voldg = br.oldg;
                    br.oldg = br.g;
                    // Overflow either way drops the bracket with null.
                    if (double.IsInfinity(point)) return null;
                    br.g = safe.f(point);
                    factor *= bparam;
                }
            } else {
                throw new UniDimensionalException(
                    "AccelBracketing: extreme_type is inconsistent with the given direction\n\\n\textreme_type = "
                    + extreme_type
                    + " a = " + origin
                    + " b = " + (origin + step)
                    + " f(a) = " + safe.f(origin)
                    + " f(b) = " + safe.f(origin + step));
            }
            // Convert the unit offsets back to real coordinates.
            br.a = origin + br.a * step;
            br.b = origin + br.b * step;
            br.c = origin + br.c * step;
            return br;
        }
    }
}
