/*
 * Locates an extreme inside a bracket by Brent's method with derivatives. It takes secant steps on
 * the derivative where they fit, and otherwise halves toward the side the derivative points to.
 * The search starts at br.b within [min(a,c), max(a,c)]. It keeps the best point x and two earlier
 * points w and v, with their values and derivatives, and narrows the interval after each
 * evaluation. It returns x once the interval is small relative to tol, and throws
 * TooManyUniDimensionalIterationsException after maxiter steps.
 */
using System;
using PrireTec.COM.Math.Optimization.MultiDimensional;
namespace PrireTec.COM.Math.Optimization.UniDimensional {


    public class BrentDerivLocate : LocateAlgorithm {

        /// <summary>
        /// Returns abs(a) with the sign of b, treating a zero b as positive.
        /// </summary>
        internal  virtual double s_sign(double a, double b) {
            if (b >= 0) return System.Math.Abs(a); else return -System.Math.Abs(a);
        }

        public virtual double locate(Bracket br, UniDimensionalFunction f, double tol, int maxiter) {

            // The cast throws InvalidCastException if f does not also implement Derivative.
            Derivative derivative = (Derivative)f;

            int iter;
            bool test_1,test_2;
            double a, b;
            double d = 0.0;
            double d1, d2;
            double du = Double.NaN;
            double dv = Double.NaN;
            double dw = Double.NaN;
            double dx = Double.NaN;
            double e = 0.0;
            double fu = Double.NaN;
            double fv = Double.NaN;
            double fw = Double.NaN;
            double fx = Double.NaN;
            double olde, tol1, tol2, u, u1, u2, v, w, x, xm;
            double machtol = 1.0e-10;

            double aa = br.a;
            double bb = br.b;
            // extreme_type is 1 when f(a) >= f(b), searching for a minimum, and -1 otherwise, for
            // a maximum. Multiplying differences by it lets one set of comparisons serve both
            // cases.
            int extreme_type = br.extremeType();
            double cc = br.c;

            if (aa < cc) a = aa;
            else a = cc;
            if (aa > cc) b = aa;
            else b = cc;

            double x0 = bb;

            v = x0;
            w = x0;
            x = x0;

            // Evaluation errors are passed on to the caller.
            double fold = f.GetValueAt(x);
            fx = fold;
            fv = fold;
            fw = fold;
            double dold = derivative.GetDerivativeAt(x);
            dx = dold;
            dv = dold;
            dw = dold;

            for (iter = 1; iter <= maxiter; iter++) {
                xm = (a + b) * 0.5;
                tol1 = tol * System.Math.Abs(x) + machtol;
                tol2 = 2 * tol1;
                // The distance from x to the farther end is abs(x - xm) plus half the width. The
                // search therefore stops once the whole interval lies within tol2 of x.
                if (System.Math.Abs(x - xm) <= tol2 - 0.5 * (b - a)) {
                    return x;
                }
                // Interpolation is tried only when the step before last was larger than tol1.
                if (System.Math.Abs(e) > tol1) {
                    d1 = 2.0 * (b - a);
                    d2 = d1;
                    // Secant steps on the derivative using the two earlier points; a step is kept
                    // only if it lands inside (a, b) and heads toward the extreme
                    // (extreme_type*dx*d <= 0).
                    if (dw != dx) d1 = (w - x) * dx / (dx - dw);
                    if (dv != dx) d2 = (v - x) * dx / (dx - dv);
                    u1 = x + d1;
                    u2 = x + d2;
                    test_1 = ((a - u1) * (u1 - b) > 0) && (extreme_type * dx * d1 <= 0);
                    test_2 = ((a - u2) * (u2 - b) > 0) && (extreme_type * dx * d2 <= 0);
                    olde = e;
                    e = d;
                    if (test_1 || test_2) {
                        if (test_1 && test_2) {
                            // both d1 and d2 work.
                            if (System.Math.Abs(d1) < System.Math.Abs(d2)) d = d1;
                            else d = d2;
                        } else if (test_1) d = d1;
                        else d = d2;
                        // An interpolation step must be shorter than half the step before last,
                        // else the routine falls back to bisection toward the extreme.
                        if (System.Math.Abs(d) <= System.Math.Abs(0.5 * olde)) {
                            u = x + d;
                            // A trial point within tol2 of either end is replaced by a tol1 step
                            // toward the midpoint.
                            if (u - a < tol2 || b - u < tol2) d = s_sign(tol1, xm - x);
                        } else {
                            // Bisection toward the extreme: for a minimum with a nonnegative
                            // derivative, the extreme lies toward a, so the step halves the part
                            // of the interval between x and a.
                            if (extreme_type * dx >= 0) e = a - x; else e = b - x;
                            d = 0.5 * e;
                        }
                    } else {
                        if (extreme_type * dx >= 0) e = a - x; else e = b - x;
                        d = 0.5 * e;
                    }
                } else {
                    if (extreme_type * dx >= 0) e = a - x; else e = b - x;
                    d = 0.5 * e;
                }

                // Steps shorter than tol1 are widened to tol1 in the direction of d. In that case,
                // a point worse than x ends the search with x.
                if (System.Math.Abs(d) >= tol1) {
                    u = x + d;
                    fu = f.GetValueAt(u);
                } else {
                    u = x + s_sign(tol1, d);
                    fu = f.GetValueAt(u);
                    if ((extreme_type) * (fu - fx) > 0) {
                        return x;
                    }
                }

                du = derivative.GetDerivativeAt(u);
                // When u is at least as good as x, it becomes the new best point. The bound on the
                // side of x away from u moves to x, and the old x and w shift down to w and v.
                if (((extreme_type) * (fu - fx)) <= 0) {
                    if (u >= x) a = x; else b = x;
                    v = w;
                    fv = fw;
                    dv = dw;
                    w = x;
                    fw = fx;
                    dw = dx;
                    x = u;
                    fx = fu;
                    dx = du;
                } else {
                    // Otherwise u only tightens the bound on its own side, and replaces w or v if
                    // its value ranks second or third.
                    if (u < x) a = u; else b = u;

                    if (((extreme_type) * (fu - fw)) <= 0 || w == x) {
                        v = w;
                        fv = fw;
                        dv = dw;
                        w = u;
                        fw = fu;
                        dw = du;
                    } else if ((((extreme_type) * (fu - fv)) < 0) || v == x || v == w) {
                        v = u;
                        fv = fu;
                        dv = du;
                    }
                }
            }
            // The exception carries the last best point.
            throw new TooManyUniDimensionalIterationsException(x);
        }
    }
}
