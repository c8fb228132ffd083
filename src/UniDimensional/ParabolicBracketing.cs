namespace PrireTec.COM.Math.Optimization.UniDimensional {
	using System;

	/// <summary>
	/// Brackets an extreme with golden-ratio steps and parabolic extrapolation.
	/// </summary>
	public class ParabolicBracketing:BracketingAlgorithm {
		//-------------------------------------------------------------------------
		//  Math.h part
		//-------------------------------------------------------------------------
		internal virtual double s_sign(double a, double b) {
			if (b >= 0.0)
				return System.Math.Abs(a);
			else
				return - System.Math.Abs(a);
		}
		//-------------------------------------------------------------------------------
		//  Find initial bracketing around the minimum situated at x
		//-------------------------------------------------------------------------------
		protected internal override Bracket find_initial(double x, UniDimensionalFunction f, double mindist) {
			SafeFunction sf = new SafeFunction(f);
			Bracket br = new Bracket();
			double dif = 0.0;
			do {
				// A step too small to change x is replaced by a relative step of |x|/1e14 in the
				// sign of mindist, which the doubling below then grows. At x = 0 that step is zero
				// as well, so dif equals x.
				if (x + mindist == x) {
					//-------------------------------------------------------------------
					if (mindist >= 0.0) {
						mindist = System.Math.Abs(x) / 1.0E+14;
					}
					else {
						mindist = -(System.Math.Abs(x) / 1.0E+14);
					}
				}
				dif = x + mindist;
				
				//-------------------------------------------------------------------
				br.voldg = sf.f(x);
				
				//-------------------------------------------------------------------
				if (dif == x || System.Double.IsInfinity(dif)) {
					// A probe point that cannot leave x, or that overflows, means no bracket can be
					// built; callers get null rather than an exception.
					return null;
				}
				
				//-------------------------------------------------------------------
				br.oldg = sf.f(dif);
				
				//-------------------------------------------------------------------
				mindist *= 2.0;
				
				//-------------------------------------------------------------------
			}
			while (br.voldg == br.oldg);
			
			//-------------------------------------------------------------------
			//  get result
			br.a = x; br.b = dif;

			return br;
		}
		//-------------------------------------------------------------------------------
		//  Parabolic extend
		//
		//  extreme_type describes the type of the extreme of the function:
		//		extreme_type = 1 -- function has a minimum
		//		extreme_type = -1 -- function has a maximum
		//-------------------------------------------------------------------------------	
		protected internal override Bracket extend(Bracket br, UniDimensionalFunction f, double bparam, int extreme_type) {
			// extreme_type is 1 for a minimum and -1 for a maximum. The bracket must already head
			// towards the extreme, otherwise UniDimensionalException is thrown.
			double num, den, u, min_num, fu, ua;
			SafeFunction sf = new SafeFunction(f);
			
			//-----------------------------------------------------------------------
			if ((br.oldg - br.voldg) * extreme_type < 0.0) {	//  if difference of functions
				//  is ascending in direction of extreme then...
				//-------------------------------------------------------------------
				double ratio = 1.618034;
				// limit caps a parabolic step at 100 times the last interval; tiny keeps the
				// divisor away from zero; glimit stops growth of the outer point.
				double limit = 100.0;
				double tiny = 1.0E-20;
				double glimit = 1.0E+200;
				double ym = br.a;
				double yo = br.b;
				double yu = 0.0;
				double vm = br.voldg;
				double vo = br.oldg;
				double vu = 0.0;
				// Both end values are evaluated again, so the values already held in br are
				// replaced.
				vm = sf.f(ym);
				vo = sf.f(yo);
				// The first trial point lies one golden step, 1.618 times (yo - ym), beyond yo.
				yu = yo + ratio * (yo - ym);
				
				//-------------------------------------------------------------------
				vu = sf.f(yu);
				
				//-------------------------------------------------------------------
				while (extreme_type * (vo - vu) > 0.0) {
					//-------------------------------------------------------------------
					num = (yo - ym) * (extreme_type * (vo - vu));
					
					//-------------------------------------------------------------------
					den = (yo - yu) * (extreme_type * (vo - vm));
					
					//-------------------------------------------------------------------
					min_num = 2.0 * s_sign(System.Math.Max(System.Math.Abs(den - num), tiny), den - num);
					
					//-------------------------------------------------------------------
					u = yo - ((yo - yu) * den - (yo - ym) * num) / min_num;
					
					//-------------------------------------------------------------------
					if (System.Double.IsNaN(u)) {
						//-------------------------------------------------------------------
						return null;
					}
					
					//-------------------------------------------------------------------
					ua = yo + limit * (yu - yo);
					
					//-------------------------------------------------------------------
					if (yu > glimit) {
						//----------------------------------------------------------
						return null;
					}
					
					//-------------------------------------------------------------------
					if ((yo - u) * (u - yu) > 0.0) {
						//-------------------------------------------------------------------
						//-----------------------
						//  Parabolic u is between yo and yu
						//-----------------------
						fu = sf.f(u);
						
						//-------------------------------------------------------------------
						if (extreme_type * (fu - vu) < 0.0) {
							//-------------------------------------------------------------------
							//  We obtain a bracketing triplet
							//
							//-------------------------------------------------------------------
							ym = yo;
							// When the parabolic point improves on vu, the triple ym, yo, yu now
							// encloses the extreme.
							yo = u;
							vm = vo;
							vo = fu;
							
							//  result
							br.a = ym;
							br.b = yo;
							br.c = yu;
							br.voldg = vm;
							br.oldg = vo;
							br.g = vu;
							
							//  RETURN RESULT
							return br;
						}
						else if (extreme_type * (fu - vo) > 0.0) {
							//-------------------------------------------------------------------
							//  We have a diffrence-descending direction
							//
							//-------------------------------------------------------------------
							yu = u;
							// A point between yo and yu that is worse than vo closes the bracket
							// as ym, yo, u.
							vu = fu;
							
							//  result
							br.a = ym;
							br.b = yo;
							br.c = yu;
							br.voldg = vm;
							br.oldg = vo;
							br.g = vu;
							
							//  RETURN RESULT
							return br;
						}
						else {
							//-------------------------------------------------------------------
							//  Parabolic fit was not used
							//-------------------------------------------------------------------
							u = yu + ratio * (yu - yo);
							
							//-------------------------------------------------------------------
							fu = sf.f(u);
						}
					}
					else if ((yu - u) * (u - ua) > 0.0) {
						//-------------------------------------------------------------------
						//-----------------------
						//  Parabolic u is between yu and ua
						//-----------------------
						
						//-------------------------------------------------------------------
						fu = sf.f(u);
						
						//-------------------------------------------------------------------
						if (extreme_type * (fu - vu) < 0.0) {
							//-------------------------------------------------------------------
							//  Keep going
							//
							//-------------------------------------------------------------------
							yo = yu;
							// Still improving beyond yu: shift the points outward and take a
							// further golden step.
							yu = u;
							u = yu + ratio * (yu - yo);
							vo = vu;
							vu = fu;
							
							//-------------------------------------------------------------------
							fu = sf.f(u);
						}
					}
					else if ((u - ua) * (ua - yu) > 0.0) {
						//-------------------------------------------------------------------
						//-----------------------
						//  Limit parabolic u to maximum allowed value
						//-----------------------
						u = ua;
						
						//-------------------------------------------------------------------
						fu = sf.f(u);
					}
					else {
						//-------------------------------------------------------------------
						//-----------------------
						//  Reject parabolic u, use default magnification
						//-----------------------
						u = yu + ratio * (yu - yo);
						
						//-------------------------------------------------------------------
						fu = sf.f(u);
					}
					//-------------------------------------------------------------------
					//  Eliminate oldest point and continue
					ym = yo;
					// The oldest point is dropped so the three points move outward; the loop ends
					// once vu no longer improves on vo.
					yo = yu;
					yu = u;
					vm = vo;
					vo = vu;
					vu = fu;
				}
				
				//  result
				br.a = ym;
				br.b = yo;
				br.c = yu;
				br.voldg = vm;
				br.oldg = vo;
				br.g = vu;
				
				// Reached only after the loop condition fails, so the result holds a bracketing
				// triplet.
				return br;
			}
			else
				throw new UniDimensionalException("ParabolicBracketing: extreme_type is inconsistent with the given direction\n\textreme_type = " + extreme_type);
		}
		//-------------------------------------------------------------------------
	}
}
