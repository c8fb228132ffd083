using System;
using PrireTec.COM.Math.Optimization.UniDimensional;

namespace PrireTec.COM.Math.Optimization.MultiDimensional
{
    public partial class MultiDimensionalSolver
    {
        private partial class MultiDimensionalSolverImplementation
        {
            /* NELDER - MEAD */
            public virtual double[] nelderMead(ExtremumTypes extremumType, double[] x, double tolerance)
            {
                int N = 0;
                if (x != null) N = f.GetNoDimensions();

                // amoeba's 1-based layout: rows 1..N+1 are the vertices, columns 1..N the
                // coordinates. Vertex i+1 is x moved along coordinate i by 5 percent of that
                // coordinate, or by 0.00025 where it is 0.
                double[][] p = new double[N + 2][];
                double[] y = new double[N + 2];
                MultiDimensionalFunction funk = new ShiftedFunction(N, x, getExtremumTypeSelector(extremumType), f);
                int i, j;
                for (i = 0; i <= N + 1; i++)
                    p[i] = new double[N + 1];

                for (i = 1; i <= N + 1; i++)
                {
                    for (j = 1; j <= N; j++)
                        p[i][j] = x[j - 1];
                    if (i >= 2)
                        p[i][i - 1] += x[i - 2] != 0.0 ? 0.05 * x[i - 2] : 0.00025;
                    y[i] = funk.GetValueAtVector(p[i]);
                }

                amoeba(p, y, N, tolerance, funk);

                double[] rx = new double[N];
                Array.Copy(p[1], 1, rx, 0, N);
                return rx;
            }

            /// <summary>
            /// Moves the highest vertex ihi through the opposite face by the factor fac (-1
            /// reflects, 2 expands, 0.5 contracts) and keeps the trial point if it is better. Uses
            /// amoeba's 1-based layout.
            /// </summary>
            private double amotry(double[][] p, double[] y, double[] psum, int ndim, MultiDimensionalFunction funk, int ihi, double fac)
            {
                double fac1 = (1.0 - fac) / ndim;
                double fac2 = fac1 - fac;
                double[] ptry = new double[ndim + 1];
                int j;
                for (j = 1; j <= ndim; j++)
                    ptry[j] = psum[j] * fac1 - p[ihi][j] * fac2;

                // As in amoeba's shrink step: a throwing function leaves the old value, so the
                // trial is not taken; a NaN value is an error.
                double ytry = y[ihi];
                try
                {
                    ytry = funk.GetValueAtVector(ptry);
                }
                catch (System.Exception)
                {
                }
                if (double.IsNaN(ytry)) throw new InvalidMultiDimensionalFunctionException(ytry, ptry);

                if (ytry < y[ihi])
                {
                    y[ihi] = ytry;
                    for (j = 1; j <= ndim; j++)
                    {
                        psum[j] += ptry[j] - p[ihi][j];
                        p[ihi][j] = ptry[j];
                    }
                }
                return ytry;
            }

            /// <summary>
            /// amebsa's trial step, 0-based. The trial value is extremumTypeSelector * f at the
            /// trial point; it becomes the record Result.yb (point in pb) when it is at or below it.
            /// The fluctuated value subtracts a thermal amount (negatedTemperature is minus the
            /// temperature), so the trial is favoured, and it replaces vertex ihi when it is below
            /// Result.yhi.
            /// </summary>
            private double amotsa(double extremumTypeSelector, double[][] p, double[] y, double[] psum, int ndim, double[] pb,
                                  MultiDimensionalFunction f, int ihi, double fac, AmotsaParams Result, double negatedTemperature)
            {
                double fac1 = (1.0 - fac) / ndim;
                double fac2 = fac1 - fac;
                double[] ptry = new double[ndim];
                int j;
                for (j = 0; j <= ndim - 1; j++)
                    ptry[j] = psum[j] * fac1 - p[ihi][j] * fac2;

                // A throwing function leaves NaN, which no comparison below accepts.
                double ytry = double.NaN;
                try
                {
                    ytry = extremumTypeSelector * f.GetValueAtVector(ptry);
                }
                catch (System.Exception)
                {
                }

                if (ytry <= Result.yb)
                {
                    Array.Copy(ptry, 0, pb, 0, ndim);
                    Result.yb = ytry;
                }

                double yflu = ytry - negatedTemperature * System.Math.Log(myRandomGenerator.NextDouble());
                if (yflu < Result.yhi)
                {
                    y[ihi] = ytry;
                    Result.yhi = yflu;
                    for (j = 0; j <= ndim - 1; j++)
                    {
                        psum[j] += ptry[j] - p[ihi][j];
                        p[ihi][j] = ptry[j];
                    }
                }
                return yflu;
            }

            /* DERIVATIVE METHODS WITH TEMPERATURE */
            public virtual double[] derivSteepestDescent(ExtremumTypes extremumType, double[] x, BracketingAlgorithm br_alg,
                                              LocateAlgorithm loc_alg, double mindist, double bparam, double tol,
                                                                         int maxiter, double ftol, double temperature)
            {
                return derivMethod(AnnealingAlgorithmTypes.STEEPEST_DESCENT, extremumType, x, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, temperature);
            }

            public virtual double[] derivFletcherPowell(ExtremumTypes extremumType, double[] x, BracketingAlgorithm br_alg,
                                              LocateAlgorithm loc_alg, double mindist, double bparam, double tol,
                                                                         int maxiter, double ftol, double temperature)
            {
                return derivMethod(AnnealingAlgorithmTypes.FLETCHER_POWELL, extremumType, x, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, temperature);
            }

            public virtual double[] derivBFGS(ExtremumTypes extremumType, double[] x, BracketingAlgorithm br_alg,
                                              LocateAlgorithm loc_alg, double mindist, double bparam, double tol,
                                                                         int maxiter, double ftol, double temperature)
            {
                return derivMethod(AnnealingAlgorithmTypes.BFGS, extremumType, x, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, temperature);
            }

            public virtual double[] derivPolakRiviere(ExtremumTypes extremumType, double[] x, BracketingAlgorithm br_alg,
                                              LocateAlgorithm loc_alg, double mindist, double bparam, double tol,
                                                                         int maxiter, double ftol, double temperature)
            {
                return derivMethod(AnnealingAlgorithmTypes.POLAK_RIVIERE, extremumType, x, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, temperature);
            }

            public virtual double[] derivFletcherReeves(ExtremumTypes extremumType, double[] x, BracketingAlgorithm br_alg,
                                              LocateAlgorithm loc_alg, double mindist, double bparam, double tol,
                                                                         int maxiter, double ftol, double temperature)
            {
                return derivMethod(AnnealingAlgorithmTypes.FLETCHER_REEVES, extremumType, x, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, temperature);
            }

            /// <summary>
            /// The gradient methods on m * f. Each iteration is one line search along the method's
            /// direction: minus the gradient (steepest descent), a conjugate gradient (Fletcher-Reeves,
            /// Polak-Ribiere), or minus an inverse-Hessian estimate times the gradient, updated by
            /// Davidon-Fletcher-Powell or BFGS from the identity. A direction that does not descend
            /// restarts from minus the gradient. Above temperature 0 the method runs at temperature 0
            /// both from x and from x moved by a random step of up to the temperature in each
            /// coordinate; the moved run's result is returned only where its m * f is no worse.
            /// </summary>
            private double[] derivMethod(AnnealingAlgorithmTypes algorithm, ExtremumTypes extremumType, double[] x, BracketingAlgorithm br_alg,
                                         LocateAlgorithm loc_alg, double mindist, double bparam, double tol,
                                         int maxiter, double ftol, double temperature)
            {
                Gradient gf = f as Gradient;
                if (gf == null) throw new MultiDimensionalException("The algorithm is incompatible with the supplied function type.");

                int N = 0;
                if (x != null) N = f.GetNoDimensions();

                double m = getExtremumTypeSelector(extremumType);
                int i, j;
                double[] p = new double[N];
                for (i = 0; i <= N - 1; i++)
                    p[i] = x[i] + temperature * (2.0 * myRandomGenerator.NextDouble() - 1.0);

                if (temperature > 0.0)
                {
                    double[] rx = coldDerivMethod(algorithm, extremumType, x, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol);
                    double[] rp = coldDerivMethod(algorithm, extremumType, p, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol);
                    return m * f.GetValueAtVector(rp) <= m * f.GetValueAtVector(rx) ? rp : rx;
                }

                double fp = m * f.GetValueAtVector(p);
                double[] g = selectedGradient(m, gf, p, N);
                double[] dir = new double[N];
                double[][] h = null;
                double[] rs;

                for (int iter = 1; ; iter++)
                {
                    if (norm(g, N) == 0.0) return p;

                    if (h == null || algorithm == AnnealingAlgorithmTypes.STEEPEST_DESCENT || scalarProduct(dir, g, N) >= 0.0)
                    {
                        h = new double[N][];
                        for (i = 0; i <= N - 1; i++)
                        {
                            h[i] = new double[N];
                            h[i][i] = 1.0;
                            dir[i] = -g[i];
                        }
                    }

                    try
                    {
                        rs = lineDerivOptimizeBidir(m, p, gf, dir, N, br_alg, loc_alg, mindist, bparam, tol, maxiter);
                    }
                    catch (TooManyMultiDimensionalIterationsException exceptie_deriv)
                    {
                        rs = exceptie_deriv.PartialResultArray;
                    }

                    double frs = m * f.GetValueAtVector(rs);
                    // A line search that finds nothing better leaves the point where it is.
                    if (double.IsNaN(frs) || frs > fp) return p;

                    double[] grs = selectedGradient(m, gf, rs, N);
                    if (2.0 * (fp - frs) <= ftol * (System.Math.Abs(fp) + System.Math.Abs(frs)) + 1e-25)
                        return rs;

                    if (iter == maxiter)
                        throw new TooManyMultiDimensionalIterationsException(rs);

                    double[] s = new double[N];
                    double[] dg = new double[N];
                    for (i = 0; i <= N - 1; i++)
                    {
                        s[i] = rs[i] - p[i];
                        dg[i] = grs[i] - g[i];
                    }

                    if (algorithm == AnnealingAlgorithmTypes.FLETCHER_REEVES || algorithm == AnnealingAlgorithmTypes.POLAK_RIVIERE)
                    {
                        double beta = (algorithm == AnnealingAlgorithmTypes.FLETCHER_REEVES ? scalarProduct(grs, grs, N) : scalarProduct(dg, grs, N))
                                      / scalarProduct(g, g, N);
                        for (i = 0; i <= N - 1; i++)
                            dir[i] = -grs[i] + beta * dir[i];
                    }
                    else if (algorithm == AnnealingAlgorithmTypes.FLETCHER_POWELL || algorithm == AnnealingAlgorithmTypes.BFGS)
                    {
                        double sy = scalarProduct(s, dg, N);
                        if (sy > 0.0)
                        {
                            double[] hy = new double[N];
                            for (i = 0; i <= N - 1; i++)
                                hy[i] = scalarProduct(h[i], dg, N);
                            double yhy = scalarProduct(dg, hy, N);
                            for (i = 0; i <= N - 1; i++)
                                for (j = 0; j <= N - 1; j++)
                                {
                                    if (algorithm == AnnealingAlgorithmTypes.BFGS)
                                        h[i][j] += (sy + yhy) * s[i] * s[j] / (sy * sy) - (hy[i] * s[j] + s[i] * hy[j]) / sy;
                                    else
                                        h[i][j] += s[i] * s[j] / sy - hy[i] * hy[j] / yhy;
                                }
                        }
                        for (i = 0; i <= N - 1; i++)
                            dir[i] = -scalarProduct(h[i], grs, N);
                    }

                    p = rs;
                    fp = frs;
                    g = grs;
                }
            }

            /// <summary>
            /// derivMethod at temperature 0, or its partial point where it meets its iteration bound.
            /// </summary>
            private double[] coldDerivMethod(AnnealingAlgorithmTypes algorithm, ExtremumTypes extremumType, double[] x, BracketingAlgorithm br_alg,
                                             LocateAlgorithm loc_alg, double mindist, double bparam, double tol, int maxiter, double ftol)
            {
                try
                {
                    return derivMethod(algorithm, extremumType, x, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, 0.0);
                }
                catch (TooManyMultiDimensionalIterationsException exceptie_deriv)
                {
                    return exceptie_deriv.PartialResultArray;
                }
            }

            /// <summary>
            /// The gradient of m * f at x.
            /// </summary>
            private double[] selectedGradient(double m, Gradient gf, double[] x, int N)
            {
                double[] grad = gf.GetGradientAtVector(x);
                double[] g = new double[N];
                for (int i = 0; i <= N - 1; i++)
                    g[i] = m * grad[i];
                return g;
            }

            /* ROSEN'S GRADIENT PROJECTION */
            /// <summary>
            /// Minimises m * f subject to a[i] · x &gt;= b[i] (i &lt; m1) and x[bounds[k]] &gt;=
            /// bvalues[k] (k &lt; m2), starting from x; the optimum is written into rx. The active
            /// constraints are those met with equality; minus the gradient is projected onto the
            /// intersection of their (linearly independent) hyperplanes. A projection no longer than
            /// projtol either is optimal (all multipliers non-negative) or releases the constraint
            /// with the most negative multiplier; otherwise the point moves along it, no farther
            /// than the first inactive constraint allows, to the least value on that segment.
            /// </summary>
            private void rosen_linear(double m, double[] rx, double[] x, Gradient f, double[][] a, double[] b, int N, int m1,
                                      int[] bounds, double[] bvalues, int m2, double projtol)
            {
                int mt = m1 + m2;
                double[][] rows = new double[mt][];
                double[] rhs = new double[mt];
                bool[] active = new bool[mt];
                int i, j, k;

                for (i = 0; i <= mt - 1; i++)
                {
                    if (i < m1)
                    {
                        rows[i] = a[i];
                        rhs[i] = b[i];
                    }
                    else
                    {
                        rows[i] = new double[N];
                        rows[i][bounds[i - m1]] = 1.0;
                        rhs[i] = bvalues[i - m1];
                    }
                }

                if (!isInsideConstraints(x, rows, rhs, N, mt))
                    throw new MultiDimensionalException("The initial point does not satisfy the linear constraints.");

                double[] p = new double[N];
                Array.Copy(x, 0, p, 0, N);
                for (i = 0; i <= mt - 1; i++)
                    active[i] = doubleCmp(scalarProduct(rows[i], p, N), rhs[i]) == 0;

                for (int iter = 1; ; iter++)
                {
                    double[] g = selectedGradient(m, f, p, N);
                    double[] d = new double[N];

                    for (; ; )
                    {
                        // Gram-Schmidt over the active rows: q holds an orthonormal basis of the
                        // independent ones, l their coefficients in it, used[] their indices.
                        double[][] q = new double[N][];
                        double[][] l = new double[N][];
                        int[] used = new int[N];
                        int nq = 0;
                        for (i = 0; i <= mt - 1 && nq < N; i++)
                        {
                            if (!active[i]) continue;
                            double[] r = (double[])rows[i].Clone();
                            double[] li = new double[N];
                            for (j = 0; j <= nq - 1; j++)
                            {
                                li[j] = scalarProduct(rows[i], q[j], N);
                                for (k = 0; k <= N - 1; k++)
                                    r[k] -= li[j] * q[j][k];
                            }
                            double rn = norm(r, N);
                            if (rn <= 1e-10 * norm(rows[i], N)) continue;
                            for (k = 0; k <= N - 1; k++)
                                r[k] /= rn;
                            li[nq] = rn;
                            q[nq] = r;
                            l[nq] = li;
                            used[nq++] = i;
                        }

                        double[] gq = new double[nq];
                        for (k = 0; k <= N - 1; k++)
                            d[k] = -g[k];
                        for (j = 0; j <= nq - 1; j++)
                        {
                            gq[j] = scalarProduct(g, q[j], N);
                            for (k = 0; k <= N - 1; k++)
                                d[k] += gq[j] * q[j][k];
                        }

                        if (norm(d, N) > projtol) break;

                        // Multipliers: g = sum(lambda[i] * row i), solved backwards through l.
                        double[] lambda = new double[nq];
                        int release = -1;
                        for (j = nq - 1; j >= 0; j--)
                        {
                            double sum = gq[j];
                            for (i = j + 1; i <= nq - 1; i++)
                                sum -= lambda[i] * l[i][j];
                            lambda[j] = sum / l[j][j];
                            if (lambda[j] < 0.0 && (release < 0 || lambda[j] < lambda[release])) release = j;
                        }

                        if (release < 0)
                        {
                            Array.Copy(p, 0, rx, 0, N);
                            return;
                        }
                        active[used[release]] = false;
                    }

                    if (iter == ROSEN_MAXITER)
                        throw new TooManyMultiDimensionalIterationsException(p);

                    // The longest step along d that keeps the inactive constraints.
                    double tmax = INF;
                    int blocking = -1;
                    double dn = norm(d, N);
                    for (i = 0; i <= mt - 1; i++)
                    {
                        double ad = scalarProduct(rows[i], d, N);
                        if (active[i] || ad >= -1e-10 * norm(rows[i], N) * dn) continue;
                        double t = (rhs[i] - scalarProduct(rows[i], p, N)) / ad;
                        if (t < tmax)
                        {
                            tmax = System.Math.Max(t, 0.0);
                            blocking = i;
                        }
                    }

                    // One-dimensional minimisation on [0, tmax] by bisection on the slope.
                    double lo = 0.0;
                    double hi = tmax;
                    if (hi == INF)
                    {
                        hi = 1.0;
                        while (hi < INF && slopeAlong(m, f, p, d, hi, N) < 0.0)
                        {
                            lo = hi;
                            hi *= 2.0;
                        }
                    }
                    else if (slopeAlong(m, f, p, d, hi, N) < 0.0)
                    {
                        lo = hi;
                        active[blocking] = true;
                    }
                    for (k = 0; k < 100 && lo < hi; k++)
                    {
                        double mid = 0.5 * (lo + hi);
                        if (mid == lo || mid == hi) break;
                        if (slopeAlong(m, f, p, d, mid, N) < 0.0) lo = mid;
                        else hi = mid;
                    }

                    for (k = 0; k <= N - 1; k++)
                        p[k] += lo * d[k];
                }
            }

            /// <summary>
            /// The slope of m * f at x + t * d in the direction d.
            /// </summary>
            private double slopeAlong(double m, Gradient f, double[] x, double[] d, double t, int N)
            {
                double[] r = new double[N];
                for (int i = 0; i <= N - 1; i++)
                    r[i] = x[i] + t * d[i];
                return scalarProduct(selectedGradient(m, f, r, N), d, N);
            }

            /// <summary>
            /// Iteration bound of rosen_linear.
            /// </summary>
            private const int ROSEN_MAXITER = 10000;
        }
    }
}
