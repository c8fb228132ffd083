using System;

namespace PrireTec.COM.Math.Optimization.MultiDimensional
{
	/// <summary>    
	/// An <c>InvalidMultiDimensionalFunctionException</c> is thrown in consequence of
	/// an invalid return value from a <see cref="MultiDimensionalFunction"/> method invocation.
	/// <para>This class extends the <see cref="System.SystemException"/> which indicates that this
	/// exceptions are deemed to be thrown by the runtime system.</para>
	/// </summary>
	/// <remarks> 	
	/// A function may indicate failure to return a value by issuing this
	/// exception.  This is especially useful for functions which have points at which
	/// they are undefined, or poles.
	/// <p> The values returned by the program construct may be either an
    /// array of <c>objective function derivates</c>, a <c>function value</c>, an
    /// <c>local extremum</c> or an <c>array of function values</c>. They may be obtained through 
    /// the following methods: <see cref="XArray"/>, <see cref="Value"/>, 
    /// and <see cref="ValueArray"/>.</p>
	/// </remarks>
    public class InvalidMultiDimensionalFunctionException:SystemException
	{
		/// <summary>
		/// Value returned by function when invalid.
		/// </summary>
		internal double invalid_value;

		/// <summary>
		/// Values of coordinates returned by function when invalid.
		/// </summary>
		internal double[] invalid_x_array;

		/// <summary>
		/// Values of function returned by function when invalid.
		/// </summary>
		internal double[] invalid_value_array;

		/// <summary>
		/// Gets the value returned by <see cref="MultiDimensionalFunction.GetValueAt"/>.
		/// </summary>
		virtual public double Value
		{
			// Stays 0.0 when the gradient constructor was used, since that constructor never sets
			// it.
			get {return invalid_value;}
		}

		/// <summary>
		/// Gets the values returned by <see cref="MultiDimensionalFunction.GetXArray"/>.
		/// </summary>
		virtual public double[] XArray
		{
			// Holds a copy taken at construction, so later changes to the caller's point do not
			// show here.
			get {return invalid_x_array;}
		}

		/// <summary>
		/// Gets the value returned by <see cref="MultiDimensionalFunction.GetValueArrayAt"/>.
		/// </summary>
		virtual public double[] ValueArray
		{
			// Stays null when the single-value constructor was used.
			get {return invalid_value_array;}
		}

		/// <summary>
		/// Constructor that initializes <see cref="Value"/> and <see cref="XArray"/>.
		/// </summary>
		/// <param name="value">value returned by <see cref="MultiDimensionalFunction.GetValueAtVector"/>.</param>
		/// <param name="x">point where <see cref="MultiDimensionalFunction.GetValueAt"/> takes value y</param>
		public InvalidMultiDimensionalFunctionException(double value,double[] x)
		{
			// This constructor leaves the value array null; only the scalar and the point are
			// recorded.
			invalid_value = value;
			// Cloned so that the exception keeps the point as it was when the failure happened; a
			// null x throws here instead.
			invalid_x_array = (double[]) x.Clone();
		}

		/// <summary>
		/// Constructor that initializes <see cref="ValueArray"/> and <see cref="XArray"/>.
		/// </summary>
		/// <param name="nabla">function gradient at x</param>
		/// <param name="x">point where <see cref="MultiDimensionalFunction.GetValueArrayAt"/> takes value y</param>
		public InvalidMultiDimensionalFunctionException(double[] nabla,double[] x)
		{
			// Both arrays are cloned, so neither may be null.
			invalid_x_array = (double[]) x.Clone();
			invalid_value_array = (double[]) nabla.Clone();
		}
	}
}
