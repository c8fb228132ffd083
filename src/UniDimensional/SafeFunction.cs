/*
 * Wraps a UniDimensionalFunction so evaluations stay finite: f and fd clamp infinite or NaN
 * arguments, swallow any exception from the wrapped call, map infinite results to double's
 * extremes, and throw InvalidUniDimensionalFunctionException on NaN. Both methods raise a shared
 * evaluation counter.
 */
namespace PrireTec.COM.Math.Optimization.UniDimensional {
	using System;

	/// <summary> The goal of writing this class is to beautify the pieces of code
	///    that protect functions from generating exceptions.
	/// </summary>
	[Serializable]
	public class SafeFunction {
		private UniDimensionalFunction function = null;
		//-------------------------------------------------
		public SafeFunction(UniDimensionalFunction f) {
			function = f;
		}
		//----------------------------------------------------------------------
		//  Replaces infinite and NaN arguments by finite values
		//----------------------------------------------------------------------
		public static double safeConvert(double x) {
			if (x == System.Double.PositiveInfinity)
				x = System.Double.MaxValue;
			if (x == System.Double.NegativeInfinity)
				x = System.Double.MinValue;
			// A NaN argument is treated like positive infinity and becomes MaxValue.
			if (System.Double.IsNaN(x))
				x = System.Double.MaxValue;
			return x;
		}
		//----------------------------------------------------------------------
		//  Returns a safe evaluation of the unidimensional function
		//----------------------------------------------------------------------
		public static int count = 0;
		public virtual double f(double x) {
			// The counter is static, so it sums calls made through every SafeFunction instance.
			count++;
			x = safeConvert(x);
			// NaN stays as the value when the call throws, so a failing function ends in the NaN
			// exception below rather than in its own exception.
			double value = System.Double.NaN;
			try {
				value = function.GetValueAt(x);
			}
			catch (System.Exception) {
			}
			
			if (value == System.Double.PositiveInfinity)
				return System.Double.MaxValue;

			if (value == System.Double.NegativeInfinity)
				return System.Double.MinValue;

			if (System.Double.IsNaN(value))
				throw new InvalidUniDimensionalFunctionException(value, x);
			
			return value;
			//-------------------------------------------------------------------
		}
		//----------------------------------------------------------------------
		//  Returns a safe evaluation of the unidimensional function's derivative
		//----------------------------------------------------------------------
		public virtual double fd(double x) {
			count++;
			x = safeConvert(x);
			double value = System.Double.NaN;
			try {
				// The cast needs the wrapped function to implement Derivative; if it does not, the
				// failed cast is caught inside the try and ends as the NaN exception.
				value = ((Derivative) function).GetDerivativeAt(x);
			}
			catch (System.Exception) {
			}
			
			if (value == System.Double.PositiveInfinity)
				return System.Double.MaxValue;

			if (value == System.Double.NegativeInfinity)
				return System.Double.MinValue;

			if (System.Double.IsNaN(value))
				throw new InvalidUniDimensionalFunctionException(value, x);
			
			return value;
			//-------------------------------------------------------------------
		}
	}
}
