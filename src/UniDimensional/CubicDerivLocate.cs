namespace PrireTec.COM.Math.Optimization.UniDimensional {
    /**
     * The Cubic Interpolation Method, if derivatives are known.
     */
    public class CubicDerivLocate : LocateAlgorithm {

        /** 
         * Finds the extreme in the interval.
         *
         * The algorithm uses third degree polynom P(x) = a*x^3 + b*x^2 + c*x + d, 
         * such as P(x0) = f(x0), P(x1) = f(x1), and dP/dx(x0) = df/dx(x0), 
         * dP/dx(x1) = df/dx(x1). This permits the algorithm to be quite fast.
         * 
         * @param br The interval for locating the extreme. The interval must bracket 
         * only one extreme
         * 
         * @param f The Unidimensional function
         * 
         * @param tol Useless parameter of this algorithm. It is actually unused in this 
         * routine. I included it just to preserve the generality of the algorithm.
         * 
         * @param maxiter Maximum iterations
         * 
         * @return the point where the function achieves its minimum (maximum)
         */

        public virtual double locate(Bracket br, UniDimensionalFunction f, double tol, int maxiter) {
            SafeFunction safe = new SafeFunction(f);
            // The derivative at c and value at c start as the right end of the cubic.
            double dx = safe.fd(br.c);
            double x1 = br.g;
            double f1 = br.oldg;

            // We have to know the type of the extreme and we could not rely
            // on what is swapped

            double a = br.b;
            double b = br.c;
            double x0 = safe.fd(br.b);
            double x = double.PositiveInfinity;
            double A, D, fa;
            int type;
        

            // If the function keeps falling (or rising) from b to c, the extreme is not in [b, c],
            // so the search moves to [a, b] with values and slopes re-read there.
            if ((dx < 0 && x0 < 0 && x1 < f1) || (dx > 0 && x0 > 0 && x1 > f1)) {
                a = br.a;
                b = br.b;
                x1 = br.oldg;
                f1 = br.voldg;
                dx = x0;
                x0 = safe.fd(a);
                type = br.extremeType();
            } else {
                // In [b, c], the slope at b sets the type; a zero slope means b is the extreme.
                if (x0 < 0) type = 1;
                else if (x0 > 0) type = -1;
                else return a;
            } 

            int counter = 1;
            for ( ; counter <= maxiter; counter++) {
                if (a == b ) {
                    break;  // possibly a very short interval ...
                }

                A = type
                    * (3 * (f1 - x1) / (b - a) + x0 + dx);
                D = A * A - x0 * dx;
                D = System.Math.Sqrt(D);
                	
                // On overflow D is recomputed with all terms scaled down by 1.0e150, then 1.0e200,
                // and scaled back.
                if (D == double.PositiveInfinity) { // eliminates overflow
                    // Present an overflow of order 10^100:
                    double sqA = A / 1.0e150;
                    sqA = sqA * sqA;
                    double B0 = x0/1.0e150;
                    double D0 = dx/1.0e150;
                    D = sqA - B0 * D0;
                    D = System.Math.Sqrt(D);
                    D *= 1.0e150;

                    if (D == double.PositiveInfinity) { // Significantly bigger overflow now
                        sqA = A / 1.0e200;
                        sqA = sqA * sqA;
                        B0 = x0/1.0e200;
                        D0 = dx/1.0e200;
                        D = sqA - B0 * D0;
                        D = System.Math.Sqrt(D);
                        D *= 1.0e200;
                    }
                }

                double xold_i = x;

                // Zero discriminant with equal end slopes makes the next formula degenerate, so
                // the loop stops.
                if (D == 0.0 && x0 == dx) {
                    break;  // dimishing return ...
                }

                x = b - (type * dx + D - A) * (b-a) 
                    / (type * (dx - x0) + 2 * D);
	
            
                // the D==0.0 && x0==dx 
                // is really a quite dirty trick to get something if the derivative
                // is flat
	  
                if (xold_i == x) {
                    break;  // we got same return again
                }

                fa = safe.f(x);
                // Stop once the new point is at least as good as both ends.
                if (type*(f1 - fa) >= 0 && type * (x1 - fa) >= 0) {
                    break;
                }

                double dxa = safe.fd(x);
                // A slope sign change against the left end, or certain same-sign monotone cases,
                // puts the extreme in [a, x]; otherwise it is in [x, b].
                if ((x0 * dxa < 0) 
                    || (x0 > 0 && dxa > 0 && dx > 0
                        && fa < f1 && fa < x1 
                        && x1 <= f1) 
                    || (x0 < 0 && dxa < 0 && dx < 0 
                        && fa > f1 && fa > x1 
                        && x1 >= f1)) {  
                    b = x; 
                    x1 = fa; 
                    dx = dxa;

                } else {
                    a = x;
                    f1 = fa;
                    x0 = dxa;
                }
            }
            // Only running out of iterations throws; every break returns the latest x, which stays
            // positive infinity if the loop broke before any step.
            if (counter > maxiter) {
                throw new TooManyUniDimensionalIterationsException(x);
            } else {
                return x;
            }
        }
        /**
         * class CubicDerivLocate
         */
    }
}
