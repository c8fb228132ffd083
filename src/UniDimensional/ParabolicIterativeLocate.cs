namespace PrireTec.COM.Math.Optimization.UniDimensional {
	using System;

	/// <summary>
	/// Builds its estimate from parabolas fitted through the three bracket points, repeated up to
	/// maxiter times.
	/// </summary>
	public class ParabolicIterativeLocate:LocateAlgorithm {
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
			double u = 0.0;
			// et is 1 for a minimum and -1 for a maximum; it flips the comparisons below.
			double et = br.extremeType();
			for (int iter = 1; iter <= maxiter; iter++) {
				//-------------------------------------------------------------------
				//  avoid degeneracies
				double den = vm * (yu - yo) + vo * (ym - yu) + vu * (yo - ym);
				double min;
				
				// If the three points are collinear there is no vertex, so the best of the three
				// held points is returned.
				if (den == 0.0) {
					min = 0;

					if (et == 1.0)
						min = System.Math.Min(vm, System.Math.Min(vo, vu));
					else
						min = System.Math.Max(vm, System.Math.Max(vo, vu));

					if (min == vm)
						return ym;
					else if (min == vo)
						return yo;
					else
						return yu;
				}

				//-------------------------------------------------------------------
				u = 0.5 * (vm * (yu * yu - yo * yo) + vo * (ym * ym - yu * yu) + vu * (yo * yo - ym * ym)) / den;
				
				//-------------------------------------------------------------------
				double g = sf.f(u);
				
				//-------------------------------------------------------------------
				// u on the side of ym; the bracket may run backwards, so the side is read along it.
				if ((u - yo) * (yu - ym) <= 0.0) {
					//-------------------------------------------------------------------
					if (et * (g - vo) >= 0.0) {
						//-------------------------------------------------------------------
						ym = u;
						vm = g;
						
						//-------------------------------------------------------------------
					}
					else {
						//-------------------------------------------------------------------
						yu = yo;
						vu = vo;
						yo = u;
						vo = g;
						
						//-------------------------------------------------------------------
					}
				}
				else //-------------------------------------------------------------------
				if (et * (g - vo) >= 0.0) {
					//-------------------------------------------------------------------
					yu = u;
					vu = g;
					
					//-------------------------------------------------------------------
				}
				else {
					//-------------------------------------------------------------------
					ym = yo;
					vm = vo;
					yo = u;
					vo = g;
					
					//-------------------------------------------------------------------
				}
				
				//-------------------------------------------------------------------
				//  convergence check
				double x1 = System.Math.Abs(yu - ym);
				// Stops once the outer points are within tol. If maxiter runs out, the best point
				// held is returned without any exception.
				if (x1 <= tol) {
					break;
				}
				
				//-------------------------------------------------------------------
			}
			
			//  result
			return yo;
		}
		//-------------------------------------------------------------------------
	}
}
