namespace PrireTec.COM.Math.Optimization.UniDimensional {
	using System;

	/// <summary>
	/// The base error for one-variable routines, such as an extreme_type that disagrees with the
	/// bracket.
	/// </summary>
	public class UniDimensionalException:System.SystemException {
		/// <summary> Constructs a new UnidimensionalException
		/// </summary>
		public UniDimensionalException():base() {
		}

		/// <summary> Constructs a new UnidimensionalException with a String
		/// parameter.
		/// </summary>
		public UniDimensionalException(System.String s):base(s) {
		}
	}
}
