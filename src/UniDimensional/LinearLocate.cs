using System;

namespace PrireTec.COM.Math.Optimization.UniDimensional
{
	/// <summary>    
	/// The <c>LinearLocate</c> implements a simple extremum locating
	/// routine, using nothing but comparisons and function evaluations.
	/// <para>In the process of extremum location it applies the Golden Section method
	/// to the <see cref="UniDimensionalFunction"/>.</para> 
	/// <para>It is important that one should understand that for functions with one
	/// extremum only, it is essential to supply <see cref="LocateAlgorithm.locate(Bracket, UniDimensionalFunction, double, int)">locate</see>
	/// a <see cref="Bracket"/> which <see cref="Bracket.contains(double)">contains</see> 
	/// that extremum.</para>
	/// </summary>
    public class LinearLocate:LocateAlgorithm
	{
        /// <summary>
        /// Locates X at which function f takes its extreme value, given
        /// that Y is bracketed by a <c>Bracket</c> br.
        /// </summary>
        /// <param name="br">locating interval</param>
		/// <param name="f">objective function</param>
		/// <param name="tol">tolerance of error<see cref="double"/>.</param>
		/// <param name="maxiter">maximum number of allowed function evaluations<see cref="int"/>.</param>
        /// <returns>X where function f takes its extreme value, given that Y is bracketed by br.</returns>
        virtual public double locate(Bracket br,UniDimensionalFunction f,double tol,int maxiter)
        {
			// Relative width floor of about 1.7e-4, scaled by |b|+tol in the loop test; tol keeps
			// the floor above zero when b is 0.
			double eps = System.Math.Sqrt(3.0e-8);		// some machines can handle greater precision

			// get Bracket's data members 

			double a = br.a;
			// Invariant from here on: b is the best point found so far, and a and c enclose it.
			double b = br.b;
			double c = br.c;

			// initialize locals

			double x = 0.0;			// abscissa of the latest evaluation
			// If f throws at b, or gives NaN there, InvalidUniDimensionalFunctionException is thrown.
			double y_x = new SafeFunction(f).f(b);		// value returned by f at the current best point b

			// Multiplying differences by this sign lets one "< 0" test serve both minima and
			// maxima.
			double extrtype = br.extremeType();  // 1 if extreme is minimum,  -1 if maximum

			// If f throws at a probe, y_x1 keeps its previous value (NaN on the first probe), and
			// the probe is treated as no better.
			double y_x1 = double.NaN;	// value returned by f(x)
			int i = 1;			        // iteration counter     

			// Continues while either the relative or the absolute width is still too large, so
			// both tolerances must be met; tol in the relative floor lets a bracket around zero meet it.
			while((System.Math.Abs(c-a)-eps*(System.Math.Abs(b)+tol)>0.0 || System.Math.Abs(c-a)>tol) && i<=maxiter)
			{
				// Probes the larger of the two sub-intervals so it shrinks fastest.
				if((System.Math.Abs(b-a)>System.Math.Abs(c-b)))
				{
					// 0.38197 is 1 - 0.61803, the golden-section fraction, measured from b; e.g.
					// a=0, b=1 gives the probe x=0.61803.
					x = b-0.38197*(b-a);
					try {y_x1 = f.GetValueAt(x);}
					catch(System.Exception){}
					// A better probe becomes the new b and the old b becomes the outer bound;
					// otherwise the probe only trims the interval from that side.
					if(extrtype*(y_x1-y_x)<0.0) {c=b;b=x;y_x=y_x1;}
					else a=x;
				}
				else 
				{
					// Mirror of the branch above, probing between b and c.
					x = b+0.38197*(c-b);
					try {y_x1 = f.GetValueAt(x);}
					catch(System.Exception){}
					if(extrtype*(y_x1-y_x)<0.0) {a=b;b=x;y_x=y_x1;}
					else c=x;
				}
				i++;
			}

			// Returns b, the best point kept, also when the loop never runs.
			if(i>maxiter) throw new TooManyUniDimensionalIterationsException(b);
			return(b);
		}
	}
}
