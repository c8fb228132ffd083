using System;
using PrireTec.COM.InternalResources;
using PrireTec.COM.Math.Optimization.UniDimensional;

namespace PrireTec.COM.Math.Optimization.MultiDimensional
{
    /// <summary>
    /// COM wrapper for MultiDimensionalSolver.
    /// This class is implemented using aggregation / forwarding.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class MultiDimensionalSolver : COM_MultiDimensionalSolver
    {
        private partial class MultiDimensionalSolverImplementation
        {
            /// <summary>
            /// f stays null until setFunction is called. Every routine calls f, so one must be set
            /// first.
            /// </summary>
            public MultiDimensionalSolverImplementation() { f = null; }

            public MultiDimensionalSolverImplementation(MultiDimensionalFunction f) { this.f = f; }

            public virtual void setFunction(MultiDimensionalFunction f) { this.f = f; }

            /** MATH ROUTINES */

            /*
            * UNIDIMENSIONAL MINIMIZER OVER A LINE
            */
            private double[] lineOptimizeUnidir(double extremumTypeSelector, double[] x, MultiDimensionalFunction f,
                                                      double[] dir, int N, BracketingAlgorithm br_alg,
                                                      LocateAlgorithm loc_alg, double mindist, double bparam,
                                                      double tol, int maxiter)
            {

                // The direction is rescaled so that its largest component has magnitude exactly
                // mindist. The 1-D search then moves in units of mindist. For example, dir = (3,
                // -6) with mindist = 0.1 gives progress = (0.05, -0.1).
                double max = 0.0;      // largest absolute component of dir
                int maxpos = 0;
                double[] progress = new double[N];
                double[] px = new double[N];
                double mi = double.NaN;

                int i;
                for (i = 0; i <= N - 1; i++)
                {
                    if (System.Math.Abs(dir[i]) > max)
                    {
                        max = System.Math.Abs(dir[i]);
                        maxpos = i;
                    }
                }

                for (i = 0; i <= N - 1; i++)
                    progress[i] = mindist * dir[i] / max;

                // The line search minimizes h(alpha) = selector * f(x + alpha * progress),
                // starting from alpha = 0.
                UniDimensionalFunction h = new LineOptimizeUnidir_Implementor(N, x, extremumTypeSelector, progress, f);

                try
                {
                    // mi is a step count along progress, not a distance. The resulting point is x
                    // + mi * progress.
                    mi = seekExtremeValueUnidir(h, 0, br_alg, loc_alg, mindist, bparam, tol, maxiter);
                }
                // A function that is invalid along the line reaches the caller with its
                // one-dimensional exception.
                catch (TooManyUniDimensionalIterationsException exceptie_unidir)
                {
                    // If the 1-D search runs out of iterations, its partial step is turned into a
                    // point and rethrown as the multidimensional exception. Callers such as powell
                    // catch it and continue from PartialResultArray.
                    mi = exceptie_unidir.PartialResultDouble;

                    for (i = 0; i <= N - 1; i++)
                        px[i] = x[i] + mi * progress[i];

                    throw new TooManyMultiDimensionalIterationsException(px);
                }

                for (i = 0; i <= N - 1; i++)
                    px[i] = x[i] + mi * progress[i];

                return px;
            }

            private double[] lineDerivOptimizeUnidir(double extremumTypeSelector, double[] x, Gradient f,
                                                           double[] dir, int N,
                                                     BracketingAlgorithm br_alg,
                                                     LocateAlgorithm loc_alg, double mindist, double bparam,
                                                           double tol, int maxiter)
            {

                double max = 0.0;      // largest absolute component of dir
                int maxpos = 0;
                double[] progress = new double[N];
                double[] px = new double[N];
                double mi = double.NaN;

                int i;
                for (i = 0; i <= N - 1; i++)
                {
                    if (System.Math.Abs(dir[i]) > max)
                    {
                        max = System.Math.Abs(dir[i]);
                        maxpos = i;
                    }
                }

                for (i = 0; i <= N - 1; i++)
                    progress[i] = mindist * dir[i] / max;

                UniDimensionalFunction df = new
                  LineDerivOptimizeUnidir_DerivImplementor(N, x, extremumTypeSelector, f, progress);

                try
                {
                    mi = seekExtremeValueUnidir(df, 0, br_alg, loc_alg, mindist, bparam, tol, maxiter);
                }
                catch (TooManyUniDimensionalIterationsException exceptie_unidir)
                {
                    mi = exceptie_unidir.PartialResultDouble;

                    for (i = 0; i <= N - 1; i++)
                        px[i] = x[i] + mi * progress[i];

                    throw new TooManyMultiDimensionalIterationsException(px);
                }

                for (i = 0; i <= N - 1; i++)
                    px[i] = x[i] + mi * progress[i];

                return px;
            }

            private double[] lineOptimizeBidir(double extremumTypeSelector, double[] x, MultiDimensionalFunction f,
                                               double[] dir,int N, BracketingAlgorithm br_alg,
                                                LocateAlgorithm loc_alg, double mindist, double bparam,
                                                 double tol, int maxiter)
            {

                double max = 0.0;       // largest absolute component of dir
                int maxpos = 0;
                double[] progress = new double[N];
                double[] px = new double[N];
                double mi = double.NaN;

                int i;
                for (i = 0; i <= N - 1; i++)
                {
                    if (System.Math.Abs(dir[i]) > max)
                    {
                        max = System.Math.Abs(dir[i]);
                        maxpos = i;
                    }
                }

                for (i = 0; i <= N - 1; i++)
                    progress[i] = mindist * dir[i] / max;

                UniDimensionalFunction h = new LineOptimizeBidir_Implementor(N, x, extremumTypeSelector, progress, f);

                try
                {
                    mi = seekExtremeValueBidir(h, 0, br_alg, loc_alg, mindist, bparam, tol, maxiter);
                }
                catch (TooManyUniDimensionalIterationsException exceptie_unidir)
                {
                    mi = exceptie_unidir.PartialResultDouble;

                    for (i = 0; i <= N - 1; i++)
                        if (progress[i] == 0) px[i] = x[i];
                        else px[i] = x[i] + mi* progress[i];

                    throw new TooManyMultiDimensionalIterationsException(px);
                }

                for (i = 0; i <= N - 1; i++)
                    if (progress[i] == 0) px[i] = x[i];
                    else px[i] = x[i] + mi * progress[i];

                return px;
            }

            private double seekExtremeValueUnidir(UniDimensionalFunction f, double x, BracketingAlgorithm br_alg,
                                                         LocateAlgorithm loc_alg, double mindist,
                                                   double bparam, double tol, int maxiter)
            {

                // When no bracket is returned, positive infinity is reported as the step instead
                // of calling the locator.
                Bracket bracket = br_alg.bracketUnidir(x, f, mindist, bparam);

                if (bracket != null)
                    return loc_alg.locate(bracket, f, tol, maxiter);
                else
                    return double.PositiveInfinity;
            }

            private double seekExtremeValueBidir(UniDimensionalFunction f, double x, BracketingAlgorithm br_alg,
                                                        LocateAlgorithm loc_alg, double mindist,
                                                  double bparam, double tol, int maxiter)
            {
                // This is the same as the one-directional search, except that the bracket may be
                // searched on both sides of x.
                Bracket bracket = br_alg.bracketBidir(x, f, mindist, bparam);
                if (bracket != null)
                    return loc_alg.locate(bracket, f, tol, maxiter);
                else
                    return double.PositiveInfinity;
            }

            private double[] lineDerivOptimizeBidir(double extremumTypeSelector,double[] x, Gradient f,
                                                   double[] dir, int N, BracketingAlgorithm br_alg,
                                                           LocateAlgorithm loc_alg, double mindist, double bparam,
                                                                  double tol, int maxiter)
            {

                double max = 0.0;      // largest absolute component of dir
                int maxpos = 0;
                double[] progress = new double[N];
                double[] px = new double[N];
                double mi = double.NaN;

                int i;
                for (i = 0; i <= N - 1; i++)
                {
                    if (System.Math.Abs(dir[i]) > max)
                    {
                        max = System.Math.Abs(dir[i]);
                        maxpos = i;
                    }
                }

                for (i = 0; i <= N - 1; i++)
                    progress[i] = mindist * dir[i] / max;

                UniDimensionalFunction df = new 
                  LineDerivOptimizeBidir_DerivImplementor(N, x, extremumTypeSelector , f, progress);

                try
                {
                    mi = seekExtremeValueBidir(df, 0, br_alg, loc_alg, mindist, bparam, tol, maxiter);
                }
                catch (TooManyUniDimensionalIterationsException exceptie_unidir)
                {
                    mi = exceptie_unidir.PartialResultDouble;
                    for (i = 0; i <= N - 1; i++)
                        px[i] = x[i] + mi * progress[i];

                    throw new TooManyMultiDimensionalIterationsException(px);
                }

                for (i = 0; i <= N - 1; i++)
                    px[i] = x[i] + mi * progress[i];

                return px;
            }

            /* NELDER - MEAD */
            private double[][] amoeba(double[][] p, double[] y, int ndim, double ftol, MultiDimensionalFunction funk)
            {
                // The simplex uses 1-based indices: rows 1..ndim+1 are vertices and columns
                // 1..ndim are coordinates. Row 0 and column 0 are not used.
                int mpar = ndim + 1, ihi, ilo, inhi, i, j, pp;
                double rtol, sum, ysave, tmpx;
                double[] psum = new double[ndim + 1];
                double yamoeba = double.NaN;
                int itermoeba = 0;

                // psum holds the column sums over all vertices. amotry relies on it to compute the
                // centroid without re-summing.
                for (pp = 1; pp <= ndim; pp++)
                {
                    sum = 0.0;
                    for (i = 1; i <= mpar; i++)
                        sum += p[i][pp];
                    psum[pp] = sum;
                }

                for (; ; )
                {
                    // The first two vertices seed the highest and next-highest slots. The scan
                    // then fills in ilo, ihi and inhi. The i != ihi test keeps inhi distinct from
                    // ihi.
                    ilo = 1;
                    if (y[1] > y[2])
                    {
                        ihi = 1;
                        inhi = 2;
                    }
                    else
                    {
                        ihi = 2;
                        inhi = 1;
                    }

                    for (i = 1; i <= mpar; i++)
                    {
                        if (y[i] <= y[ilo]) ilo = i;
                        if (y[i] > y[ihi])
                        {
                            inhi = ihi;
                            ihi = i;
                        }
                        else if (y[i] > y[inhi] && i != ihi) inhi = i;
                    }

                    // This is the relative spread between the highest and lowest values. TINY
                    // keeps the denominator non-zero when both values are 0. For example, y values
                    // of 1.0 and 1.001 give about 0.0009995.
                    rtol = 2.0 * System.Math.Abs(y[ihi] - y[ilo])
                             / (System.Math.Abs(y[ihi]) + System.Math.Abs(y[ilo]) + TINY);

                    if (rtol < ftol)
                    {
                        // Only the coordinates of the best vertex are swapped into row 1; y is
                        // left in place. The result is read from row 1 by the caller.
                        for (i = 1; i <= ndim; i++)
                        {
                            tmpx = p[1][i];
                            p[1][i] = p[ilo][i];
                            p[ilo][i] = tmpx;
                        }
                        break;
                    }

                    // NMAX caps the number of function evaluations, not outer loops. When it is
                    // hit, the current row 1 is reported as a partial result.
                    if (itermoeba >= NMAX) throw new TooManyMultiDimensionalIterationsException(p[1]);

                    // Two evaluations are charged for the reflection plus a possible expansion.
                    // The final else refunds one when the reflection alone was accepted.
                    itermoeba += 2;
                    yamoeba = amotry(p, y, psum, ndim, funk, ihi, -1.0);

                    // A reflection that beats the best vertex is followed by an expansion (2.0).
                    // One that is still worse than the second highest is followed by a contraction
                    // (0.5).
                    if (yamoeba <= y[ilo])
                        yamoeba = amotry(p, y, psum, ndim, funk, ihi, 2.0);
                    else
                        if (yamoeba >= y[inhi])
                    {
                        ysave = y[ihi];
                        yamoeba = amotry(p, y, psum, ndim, funk, ihi, 0.5);
                        if (yamoeba >= ysave)
                        {
                            // If contraction fails, every vertex except the best is moved halfway
                            // toward it. psum is reused as scratch for the new vertex before it is
                            // recomputed below.
                            for (i = 1; i <= mpar; i++)
                                if (i != ilo)
                                {
                                    for (j = 1; j <= ndim; j++)
                                        p[i][j] = psum[j] = 0.5 * (p[i][j] + p[ilo][j]);
                                    try
                                    {
                                        // A function that throws here gives NaN, which is turned
                                        // into an exception like a NaN result.
                                        y[i] = funk.GetValueAtVector(psum);
                                    }
                                    catch (System.Exception)
                                    {
                                        y[i] = double.NaN;
                                    }
                                    if (double.IsNaN(y[i])) throw new InvalidMultiDimensionalFunctionException(y[i], psum);
                                }

                            itermoeba += ndim;

                            for (pp = 1; pp <= ndim; pp++)
                            {
                                sum = 0.0;
                                for (i = 1; i <= mpar; i++)
                                    sum += p[i][pp];
                                psum[pp] = sum;
                            }
                        }
                    }
                    else itermoeba--;
                }

                return p;
            }

            private double norm(double[] x, int N)
            {
                double w = 0.0;
                for (int i = 0; i <= N - 1; i++)
                    w += x[i] * x[i];
                return System.Math.Sqrt(w);
            }

            /* POWELL */
            public virtual double[] powell(ExtremumTypes extremumType, double[] x, double[][] xi, BracketingAlgorithm br_alg,
                                            LocateAlgorithm loc_alg, double mindist, double bparam, double tol,
                                            int maxiter, double ftol)
            {

                int N = 0;
                // N is taken from the function, not from x.Length. x must have at least that many
                // elements. When x is null, N is 0.
                if (x != null) N = f.GetNoDimensions();

                int i, j, ibig;
                double del, fp;
                double fptt = double.NaN;
                double t;
                double[] pt = new double[N];
                double[] ptt = new double[N];
                double[] xit = new double[N];
                // m is +1 for a minimum and -1 for a maximum. Everything below minimizes m * f, so
                // all comparisons use minimization logic.
                double m = getExtremumTypeSelector(extremumType);
                double[] rs = null;
                double p = double.NaN;
                // rx is a working copy, so the caller's initial point is not modified by the
                // search.
                double[] rx = new double[N]; // = x
                for (i = 0; i <= N - 1; i++) rx[i] = x[i];
                // An error of the function at the initial point reaches the caller.
                p = m * f.GetValueAtVector(x);

                for (j = 0; j <= N - 1; j++)
                    pt[j] = rx[j];

                int iter = 1;

                for (; ; )
                {

                    fp = p;
                    ibig = -1;
                    del = 0.0;

                    for (i = 0; i <= N - 1; i++)
                    {
                        // Search directions are the columns of xi: direction i is column i.
                        for (j = 0; j <= N - 1; j++)
                            xit[j] = xi[j][i];
                        fptt = p;
                        try
                        {
                            // Each line search is capped at 100 iterations here, independent of
                            // maxiter. maxiter limits only the outer Powell loop.
                            rs = lineOptimizeBidir(m, rx, f, xit, N, br_alg, loc_alg, mindist, bparam, tol, 100);
                        }
                        catch (TooManyMultiDimensionalIterationsException exceptie_powell)
                        {
                            rs = exceptie_powell.PartialResultArray;
                        }
                        try
                        {
                            p = m * f.GetValueAtVector(rs);
                        }
                        catch (System.Exception)
                        {
                        }

                        for (j = 0; j <= N - 1; j++)
                            rx[j] = rs[j];
                        // del and ibig record the direction that gave the largest single decrease
                        // in this pass. That direction is the candidate for replacement.
                        if (fptt - p > del)
                        {
                            del = fptt - p;
                            ibig = i;
                        }
                    } /* end cycle directions */

                    // This is a relative decrease test over one full pass. The 1e-25 term lets the
                    // test pass when both fp and p are exactly zero.
                    if (2.0 * (fp - p) <= ftol * (System.Math.Abs(fp) + System.Math.Abs(p)) + 1e-25)
                    {
                        return rx;
                    }

                    // maxiter counts full passes over all directions. On reaching it, the current
                    // point is reported as a partial result.
                    if (iter == maxiter)
                    {
                        throw new TooManyMultiDimensionalIterationsException(rx);
                    }

                    for (j = 0; j <= N - 1; j++)
                    {
                        // ptt is the point extrapolated past the net move of this pass. xit
                        // becomes that net move, and pt becomes the new pass start.
                        ptt[j] = 2.0 * rx[j] - pt[j];
                        xit[j] = rx[j] - pt[j];
                        pt[j] = rx[j];
                    }

                    try
                    {
                        fptt = m * f.GetValueAtVector(ptt);
                    }
                    catch (System.Exception)
                    {
                    }

                    // t < 0 is the condition for adopting the average direction.
                    if (fptt < fp)
                    {
                        t = 2.0 * (fp - 2.0 * p + fptt) * System.Math.Pow(fp - p - del, 2) - del * System.Math.Pow(fp - fptt, 2);
                        if (t < 0.0)
                        {
                            try
                            {
                                rs = lineOptimizeBidir(m, rx, f, xit, N, br_alg, loc_alg, mindist, bparam, tol, 100);
                            }
                            catch (TooManyMultiDimensionalIterationsException exceptie_powell)
                            {
                                rs = exceptie_powell.PartialResultArray;
                            }

                            try
                            {
                                p = m * f.GetValueAtVector(rs);
                            }
                            catch (System.Exception)
                            {
                            }

                            for (j = 0; j <= N - 1; j++)
                                rx[j] = rs[j];
                            for (j = 0; j <= N - 1; j++)
                            {
                                // The direction of largest decrease is dropped. The last column
                                // moves into its slot, and the new average direction becomes the
                                // last column.
                                xi[j][ibig] = xi[j][N - 1];
                                xi[j][N - 1] = xit[j];
                            }
                        } /* end if t < 0*/
                    }

                    iter++;

                } /* end for ; ; */
            }

            public virtual double[] derivSteepestDescent(ExtremumTypes extremumType, double[] x, BracketingAlgorithm br_alg,
                                              LocateAlgorithm loc_alg, double mindist, double bparam, double tol,
                                                                         int maxiter, double ftol)
            {
                // The overload without a temperature runs the same routine with temperature 0.0.
                // The other three derivative wrappers below do the same.
                return derivSteepestDescent(extremumType, x, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, 0.0);
            }

            /* METROPOLIS ALG. for GLOBAL OPT. */
            private double amebsa(double extremumTypeSelector, MultiDimensionalFunction f, double[][] p, double[] y, int ndim, double[] pb,
                    double yb, double ftol, int iter, double temptr)
            {
                int mpts = ndim + 1, ihi
                      , i, j, ilo;
                double rtol, ynhi = 0.0, ysave, ylo, yhi, swap, yt;
                double yamebsa = double.NaN;
                double[] psum = new double[ndim];

                double negatedTemperature = -temptr;

                for (j = 0; j <= ndim - 1; j++)
                {
                    double sum = 0.0;
                    for (i = 0; i <= mpts - 1; i++)
                    {
                        sum += p[i][j];
                    }
                    psum[j] = sum;
                }

                for (; ; )
                {

                    ilo = 0;
                    ihi = 1;
                    // Each vertex value gets a random thermal offset before ranking. Since
                    // negatedTemperature is -temptr and Log of a uniform value in (0,1) is negative, the offset is
                    // always non-negative for positive temperature. For example, with temptr = 2
                    // and a draw of 0.5, the offset is -2 * ln(0.5), about 1.386. At zero
                    // temperature the ranking is the plain Nelder-Mead one.
                    ynhi = ysave = ylo = y[0] + negatedTemperature * System.Math.Log(myRandomGenerator.NextDouble());
                    yhi = y[1] + negatedTemperature * System.Math.Log(myRandomGenerator.NextDouble());

                    // The first two perturbed values seed the lowest (ylo, ilo) and highest (yhi,
                    // ihi) slots. ynhi tracks the second highest, and the swap keeps ylo <= yhi
                    // before the remaining vertices are scanned.
                    if (ylo > yhi)
                    {
                        ihi = 0;
                        ilo = 1;
                        ynhi = yhi;
                        yhi = ylo;
                        ylo = ynhi;
                    }

                    for (i = 2; i <= mpts - 1; i++)
                    {
                        // Each remaining vertex gets a fresh random draw, so the same vertex can
                        // rank differently on every pass through the loop.
                        yt = y[i] + negatedTemperature * System.Math.Log(myRandomGenerator.NextDouble());

                        if (yt <= ylo)
                        {
                            ilo = i;
                            ylo = yt;
                        }

                        if (yt > yhi)
                        {
                            ynhi = yhi;
                            ihi = i;
                            yhi = yt;
                        }
                        else if (yt > ynhi) ynhi = yt;
                    }

                    // This is the relative spread between the perturbed highest and lowest values.
                    // Unlike amoeba there is no TINY term here, so it is undefined when both
                    // values are zero.
                    rtol = 2.0 * System.Math.Abs(yhi - ylo) / (System.Math.Abs(yhi) + System.Math.Abs(ylo));

                    // The loop stops either on convergence or when the evaluation budget passed in
                    // iter drops below zero. The best vertex is then swapped into row 0, both its
                    // value and its coordinates.
                    if (rtol < ftol || iter < 0)
                    {
                        swap = y[0];
                        y[0] = y[ilo];
                        y[ilo] = swap;

                        for (i = 0; i <= ndim - 1; i++)
                        {
                            swap = p[0][i];
                            p[0][i] = p[ilo][i];
                            p[ilo][i] = swap;
                        }

                        break;
                    }

                    // Two evaluations are charged up front, for the reflection and a possible
                    // expansion. The final else gives one back when only the reflection was used.
                    iter -= 2;

                    // amotsa reads and updates yb and yhi through this holder, so both locals are
                    // copied in before each call and read back after it. Skipping either copy
                    // would lose the best value found or the updated highest value.
                    AmotsaParams Result = new AmotsaParams();
                    Result.yb = yb;
                    Result.yhi = yhi;
                    // The factor -1.0 reflects the highest vertex through the opposite face, 2.0
                    // expands further in that direction, and 0.5 contracts halfway.
                    yamebsa = amotsa(extremumTypeSelector, p, y, psum, ndim, pb, f, ihi, -1.0, Result, negatedTemperature);
                    yb = Result.yb;
                    yhi = Result.yhi;

                    if (yamebsa <= ylo)
                    {
                        Result.yb = yb;
                        Result.yhi = yhi;
                        yamebsa = amotsa(extremumTypeSelector, p, y, psum, ndim, pb, f, ihi, 2.0, Result, negatedTemperature);
                        yb = Result.yb;
                        yhi = Result.yhi;
                    }
                    else
                        if (yamebsa >= ynhi)
                    {
                        ysave = yhi;
                        Result.yb = yb;
                        Result.yhi = yhi;
                        yamebsa = amotsa(extremumTypeSelector, p, y, psum, ndim, pb, f, ihi, 0.5, Result, negatedTemperature);
                        yb = Result.yb;
                        yhi = Result.yhi;

                        // If contraction did not beat the old highest value, every vertex except
                        // the lowest is shrunk halfway toward it. The shrink costs ndim
                        // evaluations from the budget.
                        if (yamebsa >= ysave)
                        {
                            for (i = 0; i <= mpts - 1; i++)
                            {
                                if (i != ilo)
                                {
                                    for (j = 0; j <= ndim - 1; j++)
                                    {
                                        psum[j] = 0.5 * (p[i][j] + p[ilo][j]);
                                        p[i][j] = psum[j];
                                    }
                                    try
                                    {
                                        // Shrunk vertices are stored as extremumTypeSelector times
                                        // f, so the whole simplex is ranked as a minimization. If
                                        // the function throws, y[i] keeps its old value.
                                        y[i] = extremumTypeSelector * f.GetValueAtVector(psum);
                                    }
                                    catch (System.Exception)
                                    {
                                    }

                                }
                            }
                            iter -= ndim;

                            // psum must be rebuilt from scratch after a shrink because every
                            // vertex except the lowest has moved.
                            for (j = 0; j <= ndim - 1; j++)
                            {
                                double sum = 0.0;
                                for (i = 0; i <= mpts - 1; i++)
                                {
                                    sum += p[i][j];
                                }
                                psum[j] = sum;
                            }
                        }
                    }
                    else
                        iter++;

                }

                // The return value is the best value seen across all calls. The caller passes it
                // back in so the record persists between temperature steps.
                return yb;
            }

            /* GLOBAL SIMULATED ANNEALING OPT */
            public virtual double[] globalAnnealing(ExtremumTypes extremumType, double[] x, int K, double T0, double alpha, double radius,
                                double ftol, int step_iter)
            {

                int N = 0;
                if (x != null) N = f.GetNoDimensions();

                double m = getExtremumTypeSelector(extremumType);
                double[][] p = new double[N + 1][];
                int i;
                for (i = 0; i < N + 1; i++)
                    p[i] = new double[N];
                double[] y = new double[N + 1];
                double[] pb = new double[N];
                // Starting the record at 1e300 lets any finite first value replace it.
                double yb = 1e300;

                // Every vertex, including row 0, is placed uniformly within radius/2 of x in each
                // coordinate, so x itself is not a vertex. For example, radius = 1 around x = (3,
                // 3) gives coordinates in [2.5, 3.5).
                for (i = 0; i <= N; i++)
                {
                    for (int j = 0; j <= N - 1; j++)
                        p[i][j] = x[j] + radius * (myRandomGenerator.NextDouble() - 0.5);
                }

                // An error of the function at a starting vertex reaches the caller.
                for (i = 0; i <= N; i++)
                    y[i] = m * f.GetValueAtVector(p[i]);

                for (int k = 1; k <= K; k++)
                {
                    // The temperature falls from T0 toward zero and reaches exactly zero at k = K.
                    // For example, with K = 10, alpha = 2 and T0 = 100, step k = 5 gives (0.5)^2 *
                    // 100 = 25.
                    double T = System.Math.Pow(1 - (((double)k) / K), alpha) * T0;
                    // The same simplex p and values y are carried from one temperature to the
                    // next. The full step_iter budget is granted again on every call.
                    yb = amebsa(m, f, p, y, N, pb, yb, ftol, step_iter, T);
                }

                // amotsa keeps the best point found in pb, which is returned.
                return pb;
            }

            public virtual double[] globalAnnealing(ExtremumTypes extremumType, double[] x, int K, double T0, double alpha,
                                    BracketingAlgorithm br_alg, LocateAlgorithm loc_alg, double mindist, double bparam, double tol,
                                                                  int maxiter, double ftol, AnnealingAlgorithmTypes algorithm)
            {

                int N = 0;
                if (x != null) N = f.GetNoDimensions();

                double yi = 1e300;
                double[] pp = new double[N];
                double[] p = new double[N];
                for (int i = 0; i <= N - 1; i++)
                    p[i] = x[i];

                for (int k = 1; k <= K; k++)
                {
                    // The schedule is the same as in the simplex version, with t = 0 on the last
                    // step. The derivative routines receive that temperature as their final
                    // argument.
                    double t = System.Math.Pow(1 - (((double)k) / K), alpha) * T0;
                    try
                    {
                        if (algorithm == AnnealingAlgorithmTypes.STEEPEST_DESCENT)
                            pp = derivSteepestDescent(extremumType, p, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, t);

                        else if (algorithm == AnnealingAlgorithmTypes.FLETCHER_POWELL)
                            pp = derivFletcherPowell(extremumType, p, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, t);

                        else if (algorithm == AnnealingAlgorithmTypes.BFGS)
                            pp = derivBFGS(extremumType, p, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, t);
                        else if (algorithm == AnnealingAlgorithmTypes.POLAK_RIVIERE)
                            pp = derivPolakRiviere(extremumType, p, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, t);
                        else if (algorithm == AnnealingAlgorithmTypes.FLETCHER_REEVES)
                            pp = derivFletcherReeves(extremumType, p, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, t);

                    }
                    catch (TooManyMultiDimensionalIterationsException exceptie_deriv)
                    {
                        // Only the step at t = 0 can meet its iteration bound; its partial point stands.
                        pp = exceptie_deriv.PartialResultArray;
                    }

                    for (int j = 0; j <= N - 1; j++)
                        p[j] = pp[j];
                }

                return pp;
            }

            /* DERIVATIVE METHODS */
            public virtual double[] derivFletcherPowell(ExtremumTypes extremumType, double[] x, BracketingAlgorithm br_alg,
                                              LocateAlgorithm loc_alg, double mindist, double bparam, double tol,
                                                                        int maxiter, double ftol)
            {
                return derivFletcherPowell(extremumType, x, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, 0.0);
            }

            public virtual double[] derivBFGS(ExtremumTypes extremumType, double[] x, BracketingAlgorithm br_alg,
                                  LocateAlgorithm loc_alg, double mindist, double bparam, double tol, int maxiter,
                                                            double ftol)
            {

                return derivBFGS(extremumType, x, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, 0.0);
            }

            /* Polak - Riviere*/
            public virtual double[] derivPolakRiviere(ExtremumTypes extremumType, double[] x, BracketingAlgorithm br_alg,
                                        LocateAlgorithm loc_alg, double mindist, double bparam, double tol,
                                                                   int maxiter, double ftol)
            {

                return derivPolakRiviere(extremumType, x, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, 0.0);
            }

            public virtual double[] derivFletcherReeves(ExtremumTypes extremumType, double[] x, BracketingAlgorithm br_alg,
                                              LocateAlgorithm loc_alg, double mindist, double bparam, double tol,
                                                                       int maxiter, double ftol)
            {
       
                return derivFletcherReeves(extremumType, x, br_alg, loc_alg, mindist, bparam, tol, maxiter, ftol, 0.0);
            }

            public virtual double[] linearConstraintRosen(ExtremumTypes extremumType, double[] x, double[][] a, double[] b, int[] bounds,
                        double[] bvalues, double projtol)
            {
                double m = getExtremumTypeSelector(extremumType);

                int N = 0;
                int m1 = 0;
                int m2 = 0;

                if (x != null) N = f.GetNoDimensions();
                // m1 is the number of general constraint rows. m2 is limited to the shorter of
                // bounds and bvalues, so extra entries in either array are ignored.
                if (a != null) m1 = a.Length;
                if (bounds != null && bvalues != null) m2 = System.Math.Min(bounds.Length, bvalues.Length);

                try
                {
                    double[] rx = new double[N];
                    // This method requires the function to also implement Gradient. The failed
                    // cast is reported as a MultiDimensionalException. Any InvalidCastException
                    // raised inside rosen_linear is reported the same way.
                    rosen_linear(m, rx, x, (Gradient)f, a, b, N, m1, bounds, bvalues, m2, projtol);
                    return rx;
                }
                catch (System.InvalidCastException)
                {
                    throw new MultiDimensionalException("The algorithm is incompatible with the supplied function type.");
                }
            }

            /// <summary>
            /// This returns 0 when the values differ by at most 1e-14 times the smaller magnitude.
            /// For example, 1e6 and 1e6 + 1e-9 compare equal (eps is 1e-8). If either value is 0,
            /// eps is double.Epsilon, so only an exact match or the smallest subnormal gap compares
            /// equal.
            /// </summary>
            private int doubleCmp(double x, double y)
            {
                double myPrecision = 1e-14;

                double d_diff = System.Math.Abs(x - y);
                double pot_max = System.Math.Min(System.Math.Abs(x), System.Math.Abs(y));
                double eps;

                if (pot_max == 0.0)
                    eps = double.Epsilon;
                else
                    eps = pot_max * myPrecision;

                // x == y
                if (d_diff <= eps)
                    return 0;
                // x < y
                else if (x < y)
                    return -1;
                    // x > y
                else
                    return 1;
            }

            /* VECTOR OPERATIONS */
            double scalarProduct(double[] a, double[] b, int n)
            {
                double c = 0.0;

                for (int i = 0; i <= n - 1; i++)
                    c += a[i] * b[i];

                return c;
            }

            /* LINEAR CONSTRAINED OPTIMIZATION */
            private bool isInHiperplane(double[] x, double[] a, double b, int n, double xtol)
            {
                double sp = 0.0;

                for (int i = 0; i <= n - 1; i++)
                    sp += x[i] * a[i];

                sp -= b;

                if (System.Math.Abs(sp) <= xtol)
                    return true;
                else
                    return false;
            }

            /// <summary>
            /// This checks a[m1] · x &gt;= b[m1] for every row. It returns true when m is 0.
            /// </summary>
            private bool isInsideConstraints(double[] x, double[][] a, double[] b, int n, int m)
            {
                for (int m1 = 0; m1 <= m - 1; m1++)
                {
                    double sp = 0.0;
                    for (int n1 = 0; n1 <= n - 1; n1++)
                        sp += a[m1][n1] * x[n1];

                    if (sp < b[m1])
                        return false;
                }

                return true;
            }

            /// <summary>
            /// Maximizing f is done by minimizing -f. Any value other than MINIMUM selects -1.
            /// </summary>
            private double getExtremumTypeSelector(ExtremumTypes extremumType)
            {
                return extremumType == ExtremumTypes.MINIMUM ? 1 : -1;
            }

            /// <summary>
            /// The generator is static, so all solver instances in the process share one random
            /// sequence.
            /// </summary>
            private static System.Random myRandomGenerator = new System.Random();

            private MultiDimensionalFunction f = null;
            private const double INF = double.PositiveInfinity;
            /// <summary>
            /// TINY only guards the amoeba tolerance denominator.
            /// </summary>
            private static double TINY = 1.0e-10;
            /// <summary>
            /// NMAX is the evaluation cap for amoeba.
            /// </summary>
            private const int NMAX = 50000;

            public class LineOptimizeUnidir_Implementor : UniDimensionalFunction
            {
                public LineOptimizeUnidir_Implementor(int N, double[] x, double extremumTypeSelector,
                                                      double[] s, MultiDimensionalFunction f)
                {
                    InitBlock(N, x, extremumTypeSelector);
                    this.f = f;
                    // s is copied, so the caller may reuse its progress array. x is held by
                    // reference, so the caller must not change it during the search.
                    this.s = new double[N];
                    Array.Copy(s, 0, this.s, 0, N);
                }

                public virtual double GetValueAt(double alpha)
                {
                    double[] r = new double[N];
                    int i;
                    for (i = 0; i <= N - 1; i++)
                    {
                        r[i] = x[i] + alpha * s[i];
                        r[i] = SafeFunction.safeConvert(r[i]);
                    }


                    double ret_val = f.GetValueAtVector(r);

                    if (double.IsNaN(ret_val)) throw new InvalidMultiDimensionalFunctionException(ret_val, r);

                    return extremumTypeSelector * ret_val;
                }

                private int N;
                private double[] x;
                private double extremumTypeSelector;
                internal double[] s;
                private MultiDimensionalFunction f;

                private void InitBlock(int N, double[] x, double extremumTypeSelector)
                {
                    this.N = N;
                    this.x = x;
                    this.extremumTypeSelector = extremumTypeSelector;
                }
            }

            public class LineDerivOptimizeUnidir_DerivImplementor : Derivative
            {
                public LineDerivOptimizeUnidir_DerivImplementor(int N, double[] x, double extremumTypeSelector, Gradient f,
                    double[] s)
                {
                    this.N = N;
                    this.x = x;
                    this.extremumTypeSelector = extremumTypeSelector;
                    this.f = f;
                    this.s = new double[N];
                    Array.Copy(s, 0, this.s, 0, N);
                }

                /// <summary>
                /// This returns selector * f along the line x + alpha * s, matching the value side
                /// of the derivative implementor.
                /// </summary>
                public virtual double GetValueAt(double alpha)
                {
                    double[] r = new double[N];
                    int i;
                    for (i = 0; i <= N - 1; i++)
                    {
                        r[i] = x[i] + alpha * s[i];
                        r[i] = SafeFunction.safeConvert(r[i]);
                    }

                    double val = f.GetValueAtVector(r);

                    if (double.IsNaN(val)) throw new InvalidMultiDimensionalFunctionException(val, r);

                    return extremumTypeSelector * val;
                }

                /// <summary>
                /// This is the directional derivative, gradient · s, scaled by the selector so it
                /// matches the sign of GetValueAt.
                /// </summary>
                public virtual double GetDerivativeAt(double alpha)
                {
                    double[] r = new double[N];
                    int i;
                    for (i = 0; i <= N - 1; i++)
                    {
                        r[i] = x[i] + alpha * s[i];
                        r[i] = SafeFunction.safeConvert(r[i]);
                    }

                    // An error of the gradient reaches the caller.
                    double[] df = f.GetGradientAtVector(r);

                    double product = 0.0;

                    for (int j = 0; j <= N - 1; j++)
                    {
                        if (double.IsNaN(df[j])) throw new InvalidMultiDimensionalFunctionException(df, r);
                        product += df[j] * s[j];
                    }

                    // A NaN product becomes double.MaxValue without the selector applied.
                    if (double.IsNaN(product)) return double.MaxValue;
                    return extremumTypeSelector * product;
                }

                private int N;
                private double[] x;
                private double extremumTypeSelector;
                private Gradient f;
                internal double[] s;
            }

            public class LineOptimizeBidir_Implementor : UniDimensionalFunction
            {
                public LineOptimizeBidir_Implementor(int N, double[] x, double extremumTypeSelector, double[] s,
                    MultiDimensionalFunction f)
                {
                    InitBlock(N, x, extremumTypeSelector);
                    this.f = f;
                    this.s = new double[N];
                    Array.Copy(s, 0, this.s, 0, N);
                }

                public virtual double GetValueAt(double alpha)
                {
                    double[] r = new double[N];
                    int i;
                    for (i = 0; i <= N - 1; i++)
                    {
                        r[i] = x[i] + alpha * s[i];
                        r[i] = SafeFunction.safeConvert(r[i]);
                    }

                    double ret_val = f.GetValueAtVector(r);

                    if (double.IsNaN(ret_val)) throw new InvalidMultiDimensionalFunctionException(ret_val, r);

                    return extremumTypeSelector * ret_val;
                }

                private int N;
                private double[] x;
                private double extremumTypeSelector;
                internal double[] s;
                private MultiDimensionalFunction f;

                private void InitBlock(int N, double[] x, double extremumTypeSelector)
                {
                    this.N = N;
                    this.x = x;
                    this.extremumTypeSelector = extremumTypeSelector;
                }
            }

            public class LineDerivOptimizeBidir_DerivImplementor : Derivative
            {
                public LineDerivOptimizeBidir_DerivImplementor(int N, double[] x, double extremumTypeSelector,
                    Gradient f, double[] s)
                {
                    InitBlock(N, x, extremumTypeSelector, f);
                    this.s = new double[N];
                    Array.Copy(s, 0, this.s, 0, N);
                }

                public virtual double GetValueAt(double alpha)
                {
                    double[] r = new double[N];
                    int i;
                    for (i = 0; i <= N - 1; i++)
                    {
                        r[i] = x[i] + alpha * s[i];
                        r[i] = SafeFunction.safeConvert(r[i]);
                    }

                    double ret_val = f.GetValueAtVector(r);

                    if (double.IsNaN(ret_val)) throw new InvalidMultiDimensionalFunctionException(ret_val, r);

                    return extremumTypeSelector * ret_val;
                }

                public virtual double GetDerivativeAt(double alpha)
                {
                    double[] r = new double[N];
                    int i;
                    for (i = 0; i <= N - 1; i++)
                        r[i] = x[i] + alpha * s[i];

                    double[] df = f.GetGradientAtVector(r);

                    double product = 0.0;

                    for (int j = 0; j <= N - 1; j++)
                    {
                        product += df[j] * s[j];
                        if (double.IsNaN(df[j])) throw new InvalidMultiDimensionalFunctionException(df, r);
                    }

                    // Here the NaN fallback is scaled by the selector, unlike the one-directional
                    // implementor.
                    if (double.IsNaN(product)) return extremumTypeSelector * System.Double.MaxValue;

                    return extremumTypeSelector * product;
                }

                private int N;
                private double[] x;
                private double extremumTypeSelector;
                private Gradient f;
                internal double[] s;

                private void InitBlock(int N, double[] x, double extremumTypeSelector, Gradient f)
                {
                    this.N = N;
                    this.x = x;
                    this.extremumTypeSelector = extremumTypeSelector;
                    this.f = f;
                }
            }

            public class ShiftedFunction : MultiDimensionalFunction
            {
                internal ShiftedFunction(int N, double[] x, double extremumTypeSelector, MultiDimensionalFunction f)
                {
                    InitBlock(N, x, extremumTypeSelector);
                    the_function = f;
                }

                public int GetNoDimensions()
                {
                    return the_function.GetNoDimensions();
                }

                public virtual double GetValueAtVector(double[] x)
                {
                    // The x given to the constructor is stored but not used when evaluating.
                    double[] rx = new double[N]; // = x
                    // The first element of the incoming vector is skipped. For example, with N =
                    // 2, (9, 4, 5) is evaluated as f(4, 5). The vector must have at least N + 1
                    // elements.
                    Array.Copy(x, 1, rx, 0, N);
                    return extremumTypeSelector * the_function.GetValueAtVector(rx);
                }

                private int N;
                private double[] x;
                private double extremumTypeSelector;
                internal MultiDimensionalFunction the_function;

                private void InitBlock(int N, double[] x, double extremumTypeSelector)
                {
                    this.N = N;
                    this.x = x;
                    this.extremumTypeSelector = extremumTypeSelector;
                }
            }

            private class AmotsaParams
            {
                internal double yb;
                internal double yhi;
            }
        }

        #region MultiDimensionalSolver Members

        /// <summary>
        /// Constructs a new instance of <see cref="MultiDimensionalSolver"/>.
        /// </summary>
        public MultiDimensionalSolver()
        {
            // All work is forwarded to this inner instance. The outer class only converts
            // arguments and uses one demo credit per call.
            reference = new MultiDimensionalSolverImplementation();
        }

        /// <summary>
        /// Constructs a new instance of <see cref="MultiDimensionalSolver"/>.
        /// </summary>
        /// <param name="instanceOfMultiDimensionalFunction">The multidimensional function that will
        /// be analyzed by this instance.</param>
        public MultiDimensionalSolver(MultiDimensionalFunction instanceOfMultiDimensionalFunction)
        {
            reference = new MultiDimensionalSolverImplementation(instanceOfMultiDimensionalFunction);
        }

        /// <summary>
        /// Replaces the functions that is being targeted by this instance.
        /// </summary>
        /// <param name="instanceOfMultiDimensionalFunction">The new multidimensional function.</param>
        public void SetFunction(MultiDimensionalFunction instanceOfMultiDimensionalFunction)
        {
            payUp();
            reference.setFunction(instanceOfMultiDimensionalFunction);
        }

        /// <summary>
        /// Determines an extreme vector (maximum or minimum) of a multidimensional function using Nelder-Mead technique.
        /// </summary>
        /// <param name="extremumType">Type of extremum - <see cref="MultiDimensionalSolver.ExtremumTypes.MINIMUM"/> for minimum,
        /// <see cref="MultiDimensionalSolver.ExtremumTypes.MAXIMUM"/> for maximum.</param>
        /// <param name="initialPoint">Initial point - must be within the domain of the function.</param>
        /// <param name="tolerance">Tolerance, the routine terminates if 2*|f(p_big)-f(p_small)| &lt; tolerance*(|f(p_big)| + |f(p_big)|.</param>
        public double[] NelderMead(ExtremumTypes extremumType, double[] initialPoint, double tolerance)
        {
            payUp();
            return reference.nelderMead(extremumType, initialPoint, tolerance);
        }


        /// <summary>
        /// Determines an extreme vector (maximum or minimum) of a multidimensional function using Powell's technique.
        /// </summary>
        /// <param name="extremumType">Type of extremum - <see cref="MultiDimensionalSolver.ExtremumTypes.MINIMUM"/> for minimum,
        /// <see cref="MultiDimensionalSolver.ExtremumTypes.MAXIMUM"/> for maximum.</param>
        /// <param name="initialPoint">Initial point - must be within the domain of the function.</param>
        /// <param name="initialDirections">Initial direction research matrix. Initially set to unit matrix.</param>
        /// <param name="bracketingAlgorithm">Bracketing algorithm used when searching for an extreme vector along a direction</param>
        /// <param name="locateAlgorithm">Locating algorithm used when searching for an extreme vector along a direction.</param>
        /// <param name="minDistance">Minimum distance to begin searching for brackets. </param>
        /// <param name="bracketingParameter">Bracketing parameter.</param>
        /// <param name="tolerance">Tolerance; the routine terminates if the goal is to find a minimum/maximum and
        /// 2*|f(p_big)-f(p_small)| &lt; tolerance*(|f(p_big)| + |f(p_big)|.</param>
        /// <param name="maxIterations">Maximum number of iterations.</param>
        /// <param name="fractionalTolerance">Fractional tolerance, [-1..0].</param>
        public double[] Powell(ExtremumTypes extremumType, double[] initialPoint, double[,] initialDirections,
            PrireTec.COM.Math.Optimization.UniDimensional.BracketingAlgorithm bracketingAlgorithm, PrireTec.COM.Math.Optimization.UniDimensional.LocateAlgorithm locateAlgorithm,
            double minDistance, double bracketingParameter, double tolerance,
            int maxIterations, double fractionalTolerance)
        {
            payUp();
            // COM passes a rectangular array. It is converted to the jagged form the
            // implementation indexes as xi[row][column].
            return reference.powell(extremumType, initialPoint, (double[][])
                COMConversions.MultiToJaggedMatrix(typeof(double), initialDirections),
                bracketingAlgorithm, locateAlgorithm, minDistance, bracketingParameter,
                tolerance, maxIterations, fractionalTolerance);
        }

        /// <summary>
        /// Determines an extreme vector (maximum or minimum) of a multidimensional function using the steepest descent technique.
        /// </summary>
        /// <param name="extremumType">Type of extremum - <see cref="MultiDimensionalSolver.ExtremumTypes.MINIMUM"/> for minimum,
        /// <see cref="MultiDimensionalSolver.ExtremumTypes.MAXIMUM"/> for maximum.</param>
        /// <param name="initialPoint">Initial point - must be within the domain of the function.</param>
        /// <param name="bracketingAlgorithm">Bracketing algorithm used when searching for an extreme vector along a direction</param>
        /// <param name="locateAlgorithm">Locating algorithm used when searching for an extreme vector along a direction.</param>
        /// <param name="minDistance">Minimum distance to begin searching for brackets. </param>
        /// <param name="bracketingParameter">Bracketing parameter.</param>
        /// <param name="tolerance">Tolerance; the routine terminates if the goal is to find a minimum/maximum and
        /// 2*|f(p_big)-f(p_small)| &lt; tolerance*(|f(p_big)| + |f(p_big)|.</param>
        /// <param name="maxIterations">Maximum number of iterations.</param>
        /// <param name="fractionalTolerance">Fractional raport.</param>
        public double[] DerivSteepestDescent(ExtremumTypes extremumType, double[] initialPoint,
            PrireTec.COM.Math.Optimization.UniDimensional.BracketingAlgorithm bracketingAlgorithm,
                PrireTec.COM.Math.Optimization.UniDimensional.LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter,
                    double tolerance, int maxIterations, double fractionalTolerance)
        {
            payUp();
            return reference.derivSteepestDescent(extremumType, initialPoint, bracketingAlgorithm, locateAlgorithm,
                minDistance, bracketingParameter, tolerance, maxIterations, fractionalTolerance);
        }

        /// <summary>
        /// Determines an extreme vector (maximum or minimum) of a multidimensional function using the Fletcher-Powell technique.
        /// </summary>
        /// <param name="extremumType">Type of extremum - <see cref="MultiDimensionalSolver.ExtremumTypes.MINIMUM"/> for minimum,
        /// <see cref="MultiDimensionalSolver.ExtremumTypes.MAXIMUM"/> for maximum.</param>
        /// <param name="initialPoint">Initial point - must be within the domain of the function.</param>
        /// <param name="bracketingAlgorithm">Bracketing algorithm used when searching for an extreme vector along a direction</param>
        /// <param name="locateAlgorithm">Locating algorithm used when searching for an extreme vector along a direction.</param>
        /// <param name="minDistance">Minimum distance to begin searching for brackets. </param>
        /// <param name="bracketingParameter">Bracketing parameter.</param>
        /// <param name="tolerance">Tolerance; the routine terminates if the goal is to find a minimum/maximum and
        /// 2*|f(p_big)-f(p_small)| &lt; tolerance*(|f(p_big)| + |f(p_big)|.</param>
        /// <param name="maxIterations">Maximum number of iterations.</param>
        /// <param name="fractionalTolerance">Fractional raport.</param>
        public double[] DerivFletcherPowell(ExtremumTypes extremumType, double[] initialPoint,
            PrireTec.COM.Math.Optimization.UniDimensional.BracketingAlgorithm bracketingAlgorithm,
                PrireTec.COM.Math.Optimization.UniDimensional.LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter,
                    double tolerance, int maxIterations, double fractionalTolerance)
        {
            payUp();
            return reference.derivFletcherPowell(extremumType, initialPoint,bracketingAlgorithm, locateAlgorithm,
                minDistance, bracketingParameter, tolerance, maxIterations, fractionalTolerance);
        }

        /// <summary>
        /// Determines an extreme vector (maximum or minimum) of a multidimensional function using the Broyden, Fletcher,
        /// Goldfarb, and Shanno technique.
        /// </summary>
        /// <param name="extremumType">Type of extremum - <see cref="MultiDimensionalSolver.ExtremumTypes.MINIMUM"/> for minimum,
        /// <see cref="MultiDimensionalSolver.ExtremumTypes.MAXIMUM"/> for maximum.</param>
        /// <param name="initialPoint">Initial point - must be within the domain of the function.</param>
        /// <param name="bracketingAlgorithm">Bracketing algorithm used when searching for an extreme vector along a direction</param>
        /// <param name="locateAlgorithm">Locating algorithm used when searching for an extreme vector along a direction.</param>
        /// <param name="minDistance">Minimum distance to begin searching for brackets. </param>
        /// <param name="bracketingParameter">Bracketing parameter.</param>
        /// <param name="tolerance">Tolerance; the routine terminates if the goal is to find a minimum/maximum and 
        /// 2*|f(p_big)-f(p_small)| &lt; tolerance*(|f(p_big)| + |f(p_big)|.</param>
        /// <param name="maxIterations">Maximum number of iterations.</param>
        /// <param name="fractionalTolerance">Fractional raport.</param>
        public double[] DerivBFGS(ExtremumTypes extremumType, double[] initialPoint,
            PrireTec.COM.Math.Optimization.UniDimensional.BracketingAlgorithm bracketingAlgorithm, PrireTec.COM.Math.Optimization.UniDimensional.LocateAlgorithm locateAlgorithm,
                double minDistance, double bracketingParameter, double tolerance, int maxIterations,
                    double fractionalTolerance)
        {
            payUp();
            return reference.derivBFGS(extremumType, initialPoint, bracketingAlgorithm, locateAlgorithm,
                minDistance, bracketingParameter, tolerance, maxIterations, fractionalTolerance);
        }

        /// <summary>
        /// Determines an extreme vector (maximum or minimum) of a multidimensional function using the Polak-Riviere technique.
        /// </summary>
        /// <param name="extremumType">Type of extremum - <see cref="MultiDimensionalSolver.ExtremumTypes.MINIMUM"/> for minimum,
        /// <see cref="MultiDimensionalSolver.ExtremumTypes.MAXIMUM"/> for maximum.</param>
        /// <param name="initialPoint">Initial point - must be within the domain of the function.</param>
        /// <param name="bracketingAlgorithm">Bracketing algorithm used when searching for an extreme vector along a direction</param>
        /// <param name="locateAlgorithm">Locating algorithm used when searching for an extreme vector along a direction.</param>
        /// <param name="minDistance">Minimum distance to begin searching for brackets. </param>
        /// <param name="bracketingParameter">Bracketing parameter.</param>
        /// <param name="tolerance">Tolerance; the routine terminates if the goal is to find a minimum/maximum and
        /// 2*|f(p_big)-f(p_small)| &lt; tolerance*(|f(p_big)| + |f(p_big)|.</param>
        /// <param name="maxIterations">Maximum number of iterations.</param>
        /// <param name="fractionalTolerance">Fractional raport.</param>
        public double[] DerivPolakRiviere(ExtremumTypes extremumType, double[] initialPoint,
            PrireTec.COM.Math.Optimization.UniDimensional.BracketingAlgorithm bracketingAlgorithm, PrireTec.COM.Math.Optimization.UniDimensional.LocateAlgorithm locateAlgorithm,
                double minDistance, double bracketingParameter, double tolerance, int maxIterations,
                    double fractionalTolerance)
        {
            payUp();
            return reference.derivPolakRiviere(extremumType, initialPoint, bracketingAlgorithm, locateAlgorithm,
                minDistance, bracketingParameter, tolerance, maxIterations, fractionalTolerance);
        }

        /// <summary>
        /// Determines an extreme vector (maximum or minimum) of a multidimensional function using the Fletcher-Reeves technique.
        /// </summary>
        /// <param name="extremumType">Type of extremum - <see cref="MultiDimensionalSolver.ExtremumTypes.MINIMUM"/> for minimum,
        /// <see cref="MultiDimensionalSolver.ExtremumTypes.MAXIMUM"/> for maximum.</param>
        /// <param name="initialPoint">Initial point - must be within the domain of the function.</param>
        /// <param name="bracketingAlgorithm">Bracketing algorithm used when searching for an extreme vector along a direction</param>
        /// <param name="locateAlgorithm">Locating algorithm used when searching for an extreme vector along a direction.</param>
        /// <param name="minDistance">Minimum distance to begin searching for brackets. </param>
        /// <param name="bracketingParameter">Bracketing parameter.</param>
        /// <param name="tolerance">Tolerance; the routine terminates if the goal is to find a minimum/maximum and
        /// 2*|f(p_big)-f(p_small)| &lt; tolerance*(|f(p_big)| + |f(p_big)|.</param>
        /// <param name="maxIterations">Maximum number of iterations.</param>
        /// <param name="fractionalTolerance">Fractional raport.</param>
        public double[] DerivFletcherReeves(ExtremumTypes extremumType, double[] initialPoint, 
            PrireTec.COM.Math.Optimization.UniDimensional.BracketingAlgorithm bracketingAlgorithm, PrireTec.COM.Math.Optimization.UniDimensional.LocateAlgorithm locateAlgorithm,
                double minDistance, double bracketingParameter, double tolerance, int maxIterations,
                    double fractionalTolerance)
        {
            payUp();
            return reference.derivFletcherReeves(extremumType, initialPoint, bracketingAlgorithm, locateAlgorithm,
                minDistance, bracketingParameter, tolerance, maxIterations, fractionalTolerance);
        }

        /// <summary>
        /// Determines an extreme vector (maximum or minimum) of a multidimensional function
        /// subject to linear constraints.
        /// Constraints have the general form a1*x1 + a2*x2 + ... + an*xn &gt; = b.
        /// </summary>
        /// <param name="extremumType">Type of extremum - <see cref="MultiDimensionalSolver.ExtremumTypes.MINIMUM"/> for minimum, <see cref="MultiDimensionalSolver.ExtremumTypes.MAXIMUM"/> for maximum.</param>
        /// <param name="initialPoint">Initial point - should be within the domain of the function, and subject to constraints.</param>
        /// <param name="coeffGeneral">The "a" coefficients of the general constraints. </param>
        /// <param name="constGeneral">The "b" coefficients of the general constraints. </param>
        /// <param name="simpleIndex">Index of the variable bounded by a simple constraint.</param>
        /// <param name="lowerBounds">Lower bounds of simple constraints.</param>
        /// <param name="projectionTolerance">Projection tolerance, if 0 equal to tolerance.</param>
        public double[] LinearConstraintRosen(ExtremumTypes extremumType, double[] initialPoint, double[,] coeffGeneral,
            double[] constGeneral, int[] simpleIndex, double[] lowerBounds, double projectionTolerance)
        {
            payUp();
            // The constraint matrix is converted from a rectangular to a jagged array. Each row
            // holds the a coefficients of one constraint.
            return reference.linearConstraintRosen(extremumType, initialPoint, (double[][])
                COMConversions.MultiToJaggedMatrix(typeof(double), coeffGeneral), constGeneral, simpleIndex, lowerBounds, projectionTolerance);
        }

        /// <summary>
        /// Determines an extreme vector (maximum or minimum) of a multidimensional function using the global
        /// simulated annealing technique.
        /// </summary>
        /// <param name="extremumType">Type of extremum - <see cref="MultiDimensionalSolver.ExtremumTypes.MINIMUM"/> for minimum,
        /// <see cref="MultiDimensionalSolver.ExtremumTypes.MAXIMUM"/> for maximum.</param>
        /// <param name="initialPoint">Initial point - must be within the domain of the function.</param>
        /// <param name="annealingSteps">Number of iterations in Metropolis algorithm execution.</param>
        /// <param name="initialTemperature">Initial temperature value.</param>
        /// <param name="alpha">Annealing schedule coefficient.</param>
        /// <param name="radius">Radius of the simplex in initial step.</param>
        /// <param name="fractionalTolerance">Tolerance; the routine terminates if 
        /// 2*|f_new - f_old| &lt; fractional_tolerance*(|f_new| + |f_old|.</param>
        /// <param name="stepIterations">Maximum number of iterations taken by derivative methods.</param>
        public double[] GlobalAnnealing(ExtremumTypes extremumType, double[] initialPoint, int annealingSteps,
            double initialTemperature, double alpha, double radius,
                double fractionalTolerance, int stepIterations)
        {
            payUp();
            return reference.globalAnnealing(extremumType, initialPoint, annealingSteps, initialTemperature, alpha,
                radius, fractionalTolerance, stepIterations);
        }

        /// <summary>
        /// Determines an extreme vector (maximum or minimum) of a multidimensional function using the global
        /// simulated annealing technique.
        /// </summary>
        /// <param name="extremumType">Type of extremum - <see cref="MultiDimensionalSolver.ExtremumTypes.MINIMUM"/> for minimum,
        /// <see cref="MultiDimensionalSolver.ExtremumTypes.MAXIMUM"/> for maximum.</param>
        /// <param name="initialPoint">Initial point - must be within the domain of the function.</param>
        /// <param name="annealingSteps">Number of iterations in Metropolis algorithm execution.</param>
        /// <param name="initialTemperature">Initial temperature value.</param>
        /// <param name="alpha">Annealing schedule coefficient.</param>
        /// <param name="bracketingAlgorithm">Bracketing algorithm used when searching for an extreme vector along a direction</param>
        /// <param name="locateAlgorithm">Locating algorithm used when searching for an extreme vector along a direction.</param>
        /// <param name="minDistance">Minimum distance to begin searching for brackets. </param>
        /// <param name="bracketingParameter">Bracketing parameter.</param>
        /// <param name="tolerance">Tolerance; the routine terminates if 
        /// 2*|f_new - f_old| &lt; fractional_tolerance*(|f_new| + |f_old|.</param>
        /// <param name="maxIterations">Maximum number of iterations.</param>
        /// <param name="fractionalTolerance">Tolerance; the routine terminates if 
        /// 2*|f_new - f_old| &lt; fractional_tolerance*(|f_new| + |f_old|.</param>
        /// <param name="algorithmUsed">Type of algorithm used in step execution.</param>
        public double[] GlobalAnnealing(ExtremumTypes extremumType, double[] initialPoint, int annealingSteps,
            double initialTemperature, double alpha,
                PrireTec.COM.Math.Optimization.UniDimensional.BracketingAlgorithm bracketingAlgorithm, PrireTec.COM.Math.Optimization.UniDimensional.LocateAlgorithm locateAlgorithm,
                    double minDistance, double bracketingParameter, double tolerance, int maxIterations,
                        double fractionalTolerance, AnnealingAlgorithmTypes algorithmUsed)
        {
            payUp();
            return reference.globalAnnealing(extremumType, initialPoint, annealingSteps, initialTemperature, alpha,
                bracketingAlgorithm, locateAlgorithm, minDistance, bracketingParameter, tolerance, maxIterations,
                    fractionalTolerance, algorithmUsed);
        }
        
        #endregion

        /// <summary>
        /// Implement this to make demo limitation.
        /// </summary>
        private void payUp()
        {
            // creditsLeft is static, so all instances in the process share the 1100-call
            // allowance. Every public method, including SetFunction, uses one credit before doing
            // any work.
            if (creditsLeft == 0) // no more
                throw new MultiDimensionalSolverDemoException(
                    "The demo version of the `MultiDimensionalSolver' class became unavailable after 1100 method invocations. If you wish to pick up where you left off please restart this Common Language Runtime instance.");
            else creditsLeft--;
        }


        private static int creditsLeft = 1100; // allow 1100 method invocations

        private MultiDimensionalSolverImplementation reference = null;
    }
}
