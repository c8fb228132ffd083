/*
 * Locates an extreme inside a bracket without derivatives by Brent's method. It uses parabolic
 * interpolation through the three best points where the step is acceptable, and a fixed-fraction
 * step into the larger segment otherwise. It starts from br.b within [min(a,c), max(a,c)] and
 * takes extreme_type from the bracket, so minima and maxima share the same comparisons. x, w and v
 * are the best, second and third points. It returns x when the interval fits within tol2 of x, and
 * throws TooManyUniDimensionalIterationsException carrying x after maxiter steps.
 */
using System;
namespace PrireTec.COM.Math.Optimization.UniDimensional {

    /*
      The Brent Method to avoid derivatives.
    
      Routine using the Brent procedure. If the function is
      well defined, the rate of convergence is superlinear.
    
      @see UniDimensional
      @see LocateAlgorithm
      @see BracketingAlgorithm
    */
    public class BrentLocate : LocateAlgorithm {

        /// <summary>
        /// Returns abs(a) with the sign of b, treating a zero b as positive.
        /// </summary>
        internal virtual double s_sign(double a, double b) {
            if (b >= 0) return System.Math.Abs(a); else return -System.Math.Abs(a);
        }
        public virtual double locate(Bracket br, UniDimensionalFunction f, double tol, int maxiter) {
            int iter;
            double a, b;
            double e = 0.0;
            double d = 0.0;
            double x = Double.NaN;
            double u, v, w;
            double fu, fv, fw, fx;
            double xm, tol1, tol2;
            // Fraction of the larger segment taken by a fallback step. For example, with a=0, b=1
            // and x=0.2, e is 0.8, so d is about 0.306 and u is about 0.506.
            double cm11 = 0.381966;
            double machtol = 1.0e-10;
            double p, q, r;

            double aa = br.a;
            double bb = br.b;
            double cc = br.c;
            double tmp;
            int extreme_type = br.extremeType();

            if (aa < cc) a = aa;
            else a = cc;
            if (aa > cc) b = aa;
            else b = cc;

            double r0 = bb;
            v = r0;
            w = r0;
            x = r0;
            fx = f.GetValueAt(x);
            fv = fx;
            fw = fx;
            for (iter = 1; iter <= maxiter; iter++) {
                xm = 0.5 * (a + b);
                tol1 = tol * System.Math.Abs(x) + machtol;
                tol2 = 2 * tol1;
                // Stops once the whole interval lies within tol2 of x, since abs(x - xm) plus half
                // the width is the distance to the farther end.
                if (System.Math.Abs(x - xm) <= tol2 - 0.5 * (b - a))
                    return x;
                if (System.Math.Abs(e) > tol1) {
                    // Fits a parabola through x, w and v; the trial point is x + p/q. The sign is
                    // moved into p so that q is nonnegative.
                    r = (x - w) * (fx - fv);
                    q = (x - v) * (fx - fw);
                    p = (x - v) * q - (x - w) * r;
                    q = 2 * (q - r);
                    if (q > 0) p = -p;
                    q = System.Math.Abs(q);
                    tmp = e; e = d;
                    // The parabolic step is rejected when it is not smaller than half the step
                    // before last, or when it lands on or beyond a or b.
                    if ((System.Math.Abs(p) > System.Math.Abs(0.5 * q * tmp))
                        || (p <= q * (a - x)) || (p >= q * (b - x))) {
                        if (x > xm)
                            e = a - x;
                        else
                            e = b - x;
                        d = cm11 * e;
                    }
                    else {
                        d = p / q;
                        u = x + d;
                        // A trial point within tol2 of either end is replaced by a tol1 step
                        // toward the midpoint.
                        if (u - a < tol2 || b - u < tol2)
                            d = s_sign(tol1, xm-x);
                    }
                }
                else {
                    if (x >= xm)
                        e = a - x;
                    else
                        e = b - x;
                    d = cm11 * e;
                }
                // A step shorter than tol1 is stretched to tol1, so u never lies closer than tol1
                // to x.
                if (System.Math.Abs(d) >= tol1) u = x + d;
                else u = x + s_sign( tol1 ,  d);
                fu = f.GetValueAt(u);

                // When u is at least as good as x, it becomes the best point. The bound on x's far
                // side from u moves to x, and the older points shift down.
                if ((extreme_type * (fu - fx)) <= 0) {
                    if (u >= x) a = x; else b = x;
                    v = w;
                    w = x;
                    x = u;
                    fv = fw;
                    fw = fx;
                    fx = fu;
                } else {
                    // Otherwise u tightens its own side's bound. It replaces w if its value is at
                    // least as good as fw, or else replaces v if it is at least as good as fv.
                    if (u < x) a = u; else b = u;
                    if (((extreme_type * (fu - fw)) <= 0) || (w == x)) {
                        v = w;
                        w = u;
                        fv = fw;
                        fw = fu;
                    } else if (((extreme_type * (fu - fv)) <= 0)||(v == x) || (v == w)) {
                        v = u;
                        fv = fu;
                    }
                }
            }

            // The exception carries the best point found within maxiter iterations.
            throw new TooManyUniDimensionalIterationsException(x);
        }
    }
}
