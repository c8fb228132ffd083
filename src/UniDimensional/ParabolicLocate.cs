namespace PrireTec.COM.Math.Optimization.UniDimensional {
	using System;

	/// <summary>
	/// Takes a single parabolic step through the bracket, with no iteration; tol and maxiter are
	/// not read.
	/// </summary>
	public class ParabolicLocate:LocateAlgorithm {
		//-------------------------------------------------------------------------
        // should be called with bracket output from extend
        // assumes lowest (first) tuple passed in is an extreme
		//
		// It is important to notice that this method is extremely sensitive to exceptions
		// thrown by the evaluation of the unidimensional function.
		//-------------------------------------------------------------------------
		public virtual double locate(Bracket br, UniDimensionalFunction f, double tol, int maxiter) {
			
			SafeFunction sf = new SafeFunction(f);
			double ym = br.a;
			double yo = br.b;
			double yu = br.c;
			double vm = br.voldg;
			double vo = br.oldg;
			double vu = br.g;
			double u;
			double et = br.extremeType();

			//-------------------------------------------------------------------
			//  avoid degeneracies
			double den = vm * (yu - yo) + vo * (ym - yu) + vu * (yo - ym);
			
			// Collinear points give no vertex, so the middle point is taken.
			if (den == 0.0) { //-------------------------------------------------------------------
				return yo;
			}

			//-------------------------------------------------------------------
			u = 0.5 * (vm * (yu * yu - yo * yo) + vo * (ym * ym - yu * yu) + vu * (yo * yo - ym * ym)) / den;
			
			//-------------------------------------------------------------------
			double g = sf.f(u);
			
			//-------------------------------------------------------------------
			if ((g - vo) * et > 0.0) { //-------------------------------------------------------------------
				// A vertex worse than the middle value is rejected in favour of yo.
				u = yo; // parabolic fit is bad
				g = sf.f(u);
			}
			
			//  result
			return u;
		}
		//-------------------------------------------------------------------------
	}
}
