using System;

namespace PrireTec.COM.Math.Optimization.LinearProgramming
{
	/// <summary>
	/// A <c>LinearProgrammingException</c> is thrown in consequence of dealing with
	/// the <i>Minimum</i> and <i>Maximum</i> of linear programming problems.
	/// <para>This exception is the base class of all other exceptions thrown within the context 
	/// and functionality of the <i>Math Optimization Library for Linear Programming</i>.</para>
	/// </summary>
	/// <remarks>        
	/// This class is the root of the exceptions class hierarchy within the context of the 
	/// Linear Programming Optimization Library and extends <see cref="System.Exception"/>.
	/// </remarks>
	/// 
    public class LinearProgrammingException : System.Exception
	{
		/// <summary>
		/// Parameterless form, leaving the message to the base class default.
		/// </summary>
		public LinearProgrammingException() 
			: base() {}

		/// <summary>
		/// Used for infeasible and unbounded problems and for empty or mismatched input.
		/// </summary>
		public LinearProgrammingException(string s) 
			: base(s) {}
	}
}
