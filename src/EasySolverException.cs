using System;

namespace PrireTec.COM.Math.Optimization
{
	/// <summary>
	/// An <c>EasySolverException</c> is thrown in consequence of faulty input which
	/// thwarts the computations of the library.
	/// <para>This exception is the base class of all other exceptions thrown within the context 
	/// and functionality of the <i>EasySolver</i>.</para>
	/// </summary>
	/// <remarks>        
	/// This class is the root of the exceptions class hierarchy within the context of the 
	/// Easy Solver. It extends <see cref="System.SystemException"/> which indicates that 
	/// this and all ensuing exceptions are thrown by the common language runtime. This
	/// enables one more degree of assurance that no invalid accesses are attempted when
	/// the mathematical operations are performed during the execution of the current
	/// <i>AppDomain</i>.
	/// </remarks>
	/// 
#pragma warning disable 1591
    public class EasySolverException : SystemException
	{
		/// <summary>
		/// Parameterless form, leaving the message to the base class default.
		/// </summary>
		public EasySolverException() 
			: base() {}

		/// <summary>
		/// Carries a caller-supplied message describing the faulty input.
		/// </summary>
		public EasySolverException(string s) 
			: base(s) {}
	}

	/// <summary>
	/// Derives from ApplicationException, not from EasySolverException, so a catch on the solver
	/// base type will not catch it.
	/// </summary>
	public class EasySolverDemoException : ApplicationException
	{
		public EasySolverDemoException() 
			: base() {}

		public EasySolverDemoException(string msg) 
			: base(msg) {}

		/// <summary>
		/// Keeps only the text of the wrapped exception, so callers get no InnerException to
		/// inspect.
		/// </summary>
		public EasySolverDemoException(Exception e) 
			: base(e.ToString()) {}
	}
#pragma warning restore 1591
}
