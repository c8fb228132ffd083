using System;

namespace PrireTec.COM.Math.Optimization.MultiDimensional
{
	/// <summary>
	/// A <c>MultiDimensionalException</c> is thrown in consequence of faulty input
	/// during multi-dimensional function optimization process.
	/// <para>This exception is the base class of all multi-dimensional exceptions 
	/// thrown within the context and functionality of the <i>EasySolver</i>.</para>
	/// </summary>
	/// <remarks>        
	/// This class is the root of the exceptions class hierarchy within the context of the 
	/// EasySolver and extends <see cref="System.SystemException"/>. This class contains
	/// the basic functionality and data related to all multi-dimensional exceptions.
	/// </remarks>
	/// 
    public class MultiDimensionalException:SystemException
	{
		/// <summary>
		/// Parameterless form, leaving the message to the base class default.
		/// </summary>
		public MultiDimensionalException() 
			: base() {}

		/// <summary>
		/// Carries a caller-supplied message describing the faulty input.
		/// </summary>
		public MultiDimensionalException(string s) 
			: base(s) {}
	}
}
