namespace PrireTec.COM.Math.Optimization.SensitivityAnalysis {
	using System;

	/// <summary> A type of exception that indicates that a demo version instance of an assembly 
	/// has expired because a special method has been invoked more times than is allowed.
	/// 
	/// </summary>
	public class SensitivityAnalysisDemoException:System.ApplicationException {
		/// <summary>
		/// Thrown by SensitivityAnalysis when its shared call credits are used up.
		/// </summary>
		public SensitivityAnalysisDemoException():base() {
		}
		public SensitivityAnalysisDemoException(System.String msg):base(msg) {
		}
		/// <summary>
		/// Keeps only e.ToString(); e does not become InnerException.
		/// </summary>
		public SensitivityAnalysisDemoException(System.Exception e):base(e.ToString()) {
		}
	}
}
