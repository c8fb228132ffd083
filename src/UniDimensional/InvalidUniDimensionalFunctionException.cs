using System;

namespace PrireTec.COM.Math.Optimization.UniDimensional
{
	/// <summary>    
	/// An <c>InvalidUniDimensionalFunctionException</c> is thrown in consequence of
	/// an invalid return value from a <see cref="UniDimensionalFunction"/> method invocation.
	/// <para>This class extends the <see cref="System.SystemException"/> which indicates that this
	/// exceptions are deemed to be thrown by the runtime system.</para>
	/// </summary>
	/// <remarks> 	
	/// A function may indicate failure to return a value by issuing this
	/// exception.  This is especially useful for functions which have points at which
	/// they are undefined, or poles.
	/// <p> The <c>value</c> and it's aferent <c>coordinate</c> may be obtained through 
    /// the following methods: <see cref="X"/> and <see cref="Value"/>.</p>
	/// </remarks>
    public class InvalidUniDimensionalFunctionException:SystemException
	{
		/// <summary>
		/// Value returned by function when invalid.
		/// </summary>
		internal double invalid_value;
		
		/// <summary>
		/// Coordinate returned by function when invalid.
		/// </summary>
		internal double invalid_x;

		/// <summary>
		/// Gets the value returned by <see cref="UniDimensionalFunction.GetValueAt"/>.
		/// </summary>
		virtual public double Value	{get {return invalid_value;}}

		/// <summary>
		/// Gets the value returned by <see cref="UniDimensionalFunction.GetX"/>.
		/// </summary>
		virtual public double X	{	get {return invalid_x;}}

		/// <summary>
		/// Constructor that initializes <see cref="Value"/>.
		/// </summary>
		/// <param name="value">value returned by <see cref="UniDimensionalFunction.GetValueAt"/>.</param>
		public InvalidUniDimensionalFunctionException(double value) {invalid_value = value;}

		/// <summary>
		/// Constructor that initializes <see cref="Value"/> and <see cref="X"/>.
		/// </summary>
		/// <param name="value">value returned by <see cref="UniDimensionalFunction.GetValueAt"/>.</param>
		/// <param name="x">point where <see cref="UniDimensionalFunction.GetValueAt"/> takes value y</param>
		public InvalidUniDimensionalFunctionException(double value,double x)
		{
			// The two-argument form also records the abscissa; with the one-argument form X stays
			// 0.0.
			invalid_value = value;
			invalid_x = x;
		}
	}
}
