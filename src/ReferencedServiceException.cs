namespace PrireTec.COM.Math.Optimization {
	using System;

	/// <summary>
	/// Reports a failure in a referenced service; the two-argument constructor keeps the cause.
	/// </summary>
	public class ReferencedServiceException:System.SystemException {
		/// <summary> Calls SystemException(String message). 
		/// </summary>
		/// <param name="message">A String that describes the exception.
		/// </param>
		public ReferencedServiceException(System.String message):base(message) {
		}

		/// <summary> Calls SystemException(String s, Exception e)
		/// 
		/// </summary>
		/// <param name="s">A String that describes the exception.
		/// </param>
		/// <param name="e">Exception that caused this exception
		/// </param>
		public ReferencedServiceException(System.String s, System.Exception e):base(s, e) {
		}
	}
}
