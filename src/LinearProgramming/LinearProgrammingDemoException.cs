using System;

namespace PrireTec.COM.Math.Optimization.LinearProgramming
{
	/// <summary>
	/// A filler thrown in consequence of supplying the <see cref="LinearProgramming"/>
	/// assembly beyond its maximum number of runs.
	/// <para>This exception is the base class of all other exceptions thrown within the static
	/// copyright protection scheme of the <i>Math Optimization Library for
	/// Linear Programming</i>.</para>
	/// </summary>
	/// 
	public class LinearProgrammingDemoException : ApplicationException
	{
		/// <summary>
		/// Parameterless form, leaving the message to the base class default.
		/// </summary>
		public LinearProgrammingDemoException() 
			: base() {}

		/// <summary>
		/// Carries the text shown when the call quota is used up.
		/// </summary>
		public LinearProgrammingDemoException(string msg) 
			: base(msg) {}

		/// <summary>
		/// Keeps only the text of the wrapped exception, with no InnerException.
		/// </summary>
		public LinearProgrammingDemoException(System.Exception e) 
			: base(e.ToString()) {}
	}
}
