namespace PrireTec.COM.Math.Optimization.MultiDimensional {
	using System;

	/// <summary> A type of exception that indicates that a demo version instance of an assembly 
	/// has expired because a special method has been invoked more times than is allowed.
	/// 
	/// </summary>
	public class MultiDimensionalSolverDemoException:ApplicationException {
		/// <summary>
		/// Carries no message; the string constructor is the one that explains the expired demo.
		/// </summary>
		public MultiDimensionalSolverDemoException() {}

		public MultiDimensionalSolverDemoException(System.String msg):base(msg) {}

		/// <summary>
		/// Keeps only the text of e, including its stack trace; e is not kept as InnerException.
		/// </summary>
		public MultiDimensionalSolverDemoException(System.Exception e):base(e.ToString()) {}
	}
}
