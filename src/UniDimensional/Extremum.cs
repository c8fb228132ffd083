using System;

namespace PrireTec.COM.Math.Optimization.UniDimensional
{
	/// <summary>
	/// The <b>Extremum</b> registers the type of extremum extracted in one-dimensional optimization.
	/// </summary>
	[Serializable]
    public class Extremum
	{
		/// <summary>
		/// Data field representing the type of the one-dimensional extremum.
		/// </summary>
		public int type;

		/// <summary>
		/// Data field representing the value of the one-dimensional extremum.
		/// </summary>
		public double value_Renamed;

		/// <summary>
		/// Constant indicating that the <see cref="type"/> is of minimum kind.
		/// </summary>
		public static int MINIMUM = 1;

		/// <summary>
		/// Constant indicating that the <see cref="type"/> is of maximum kind.
		/// </summary>
		public static int MAXIMUM = -1;
	}
}
