/*
 * Exception that carries a partial result, either one double or an array; only the field that
 * matches the constructor used is set.
 */
namespace PrireTec.COM.Math.Optimization.UniDimensional {
	using System;

	public class TooManyUniDimensionalIterationsException:System.SystemException {
		private double partial_result_double;
		
		private double[] partial_result_array;
		public virtual double PartialResultDouble {
			get {
				return partial_result_double;
			}
		}
		public virtual double[] PartialResultArray {
			get {
				return partial_result_array;
			}
		}
		public TooManyUniDimensionalIterationsException(double partial_result) {
			partial_result_double = partial_result;
		}
		public TooManyUniDimensionalIterationsException(double[] partial_result) {
			// Copies the values, so later edits to the caller's array leave this copy unchanged.
			partial_result_array = new double[partial_result.Length];
			partial_result.CopyTo(partial_result_array, 0);
		}
	}
}
