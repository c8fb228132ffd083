namespace PrireTec.COM.Math.Optimization.SensitivityAnalysis {
	using System;
	using System.Runtime.InteropServices;
	using PrireTec.COM.InternalResources;
	using PrireTec.COM.Math.Optimization.UniDimensional;

	/// <summary> References an assembly in which all of the traits of <tt>SensitivityAnalysis</tt> are already implemented. 
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class SensitivityAnalysis:COM_SensitivityAnalysis {
		/// <summary> The number of method invocations left in the demo version; initially <tt>creditsLeft</tt> = 200. Once it
		/// reaches zero every subsequent attempt to call a method will result in a <tt>SensitivityAnalysisDemoException</tt>
		/// </summary>
		private static int creditsLeft = 200;
		
		/// <summary> A reference to the main object of the assembly we reference. 
		/// </summary>
		private SensitivityAnalysisImplementation reference = null;
		//--------------------------------------------------------------------------
		//  Null Constructor
		//--------------------------------------------------------------------------
		public SensitivityAnalysis() {
			reference = new SensitivityAnalysisImplementation();
		}
		public double[,] EvaluateGrid(SensitivityAnalysisFunction instanceOfSensitivityAnalysisFunction, int noShiftsOfFirst, int noShiftsOfSecond, int middleIndexOfFirst, int middleIndexOfSecond, int firstSelectedIndex, int secondSelectedIndex, double percentageShiftOfFirst, double percentageShiftOfSecond, double[] initialParameters) {
			// A credit is charged before the work is done, so calls that later fail still use one
			// up.
			payUp();
			return (double[,]) COMConversions.JaggedToMultiMatrix(typeof(double), reference.evaluateGrid(instanceOfSensitivityAnalysisFunction, noShiftsOfFirst, noShiftsOfSecond, middleIndexOfFirst, middleIndexOfSecond, firstSelectedIndex, secondSelectedIndex, percentageShiftOfFirst, percentageShiftOfSecond, initialParameters));
		}
		public double ScenarioAnalysis(SensitivityAnalysisFunction instanceOfSensitivityAnalysisFunction, double[] percentageShifts, double[] initialParameters) {
			payUp();
			return reference.scenarioAnalysis(instanceOfSensitivityAnalysisFunction, percentageShifts, initialParameters);
		}
		//--------------------------------------------------------------------------
		//    Demo related functions
		//--------------------------------------------------------------------------
		private void  payUp() {
			// The check and the decrement are not atomic, so concurrent callers can race.
			if (creditsLeft == 0)
				throw new SensitivityAnalysisDemoException("The demo version of the `SensitivityAnalysis' class became unavailable after 200 method invocations. If you wish to pick up where you left off please restart this Common Language Runtime instance.");
			creditsLeft -= 1;
		}
		
		//--------------------------------------------------------------------------
		//
		//  Implementation class
		//
		//--------------------------------------------------------------------------
		private class SensitivityAnalysisImplementation {
			//-------------------------------------------------------------------------
			//  Constructor
			//-------------------------------------------------------------------------
			public SensitivityAnalysisImplementation() {
				
			}
			//-------------------------------------------------------------------------
			//  Private functions
			//-------------------------------------------------------------------------
			private SensitivityAnalysisFunction retrieveDeliveryAsSensitivityAnalysisFunction(System.Object o) {
				return (SensitivityAnalysisFunction) o;
			}
			//-------------------------------------------------------------------------
			private UniDimensionalFunction retrieveDeliveryAsUniDimensionalFunction(System.Object o) {
				return (UniDimensionalFunction) o;
			}
			//-------------------------------------------------------------------------
			//  Adapted functons
			//-------------------------------------------------------------------------
			public virtual double[][] evaluateGrid(System.Object functionObject, int height, int width, int middleIndex1, int middleIndex2, int variableIndex1, int variableIndex2, double percentShift1, double percentShift2, double[] x0) {
				
				int i;
				SensitivityAnalysisFunction function;
				double[][] result;
				double[] vector;
				double shift1, shift2;
			    
				function = retrieveDeliveryAsSensitivityAnalysisFunction(functionObject);
				result = new double[height][];
				for (i = 0; i < height; i++)
					result[i] = new double[width];
			    
				// Variables other than the two selected ones keep their values in x0.
				vector = new double[function.NVariables];
				Array.Copy(x0, vector, vector.Length);
				// Shifts are percentages of the absolute base value: x0 = -4 with 25 percent gives
				// a step of 1. A zero base value gives no shift at all.
				shift1 = percentShift1 * System.Math.Abs(x0[variableIndex1]) / 100.0;
				shift2 = percentShift2 * System.Math.Abs(x0[variableIndex2]) / 100.0;
				// An error of the function or of an index reaches the caller.
				for (int height_var = 0; height_var <= height - 1; height_var++) {
					// Row i sits (i - middleIndex1) steps from x0, so the middle index maps to
					// the unshifted value.
					vector[variableIndex1] = x0[variableIndex1] + (height_var - middleIndex1) * shift1;
					for (int width_var = 0; width_var <= width - 1; width_var++) {
						vector[variableIndex2] = x0[variableIndex2] + (width_var - middleIndex2) * shift2;
						result[height_var][width_var] = function.GetValueAtVector(vector);
					}
				}
				return result;
				//-------------------------------------------------------------------------
			}
			//-------------------------------------------------------------------------
			//  Evaluates function in the point of coordinates
			//    xk = x0k*(100+pk)/100
			//-------------------------------------------------------------------------
			public virtual double scenarioAnalysis(System.Object functionObject, double[] percentageShifts, double[] x0) {
				SensitivityAnalysisFunction function;
				double[] xmod;
				double result;
				int i;
				
				function = retrieveDeliveryAsSensitivityAnalysisFunction(functionObject);
				
				xmod = new double[function.NVariables];

				result = 0.0;
				
				// For example x0 = 50 and a shift of -10 give 45. percentageShifts and x0 need
				// at least NVariables entries; an error of the function or of an index reaches the
				// caller.
				for (i = 0; i < xmod.Length; i++)  xmod[i] = (100.0 + percentageShifts[i]) * x0[i] / 100.0;
				result = function.GetValueAtVector(xmod);
				return result;
			}
			//-------------------------------------------------------------------------
		}
	}
}
