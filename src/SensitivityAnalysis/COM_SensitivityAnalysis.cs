/*
 * Declares two ways to probe a SensitivityAnalysisFunction around a set of initial parameters. One
 * builds a grid over percentage shifts of two selected parameters. The other returns a single
 * value for a vector of percentage shifts.
 */
using System;

namespace PrireTec.COM.Math.Optimization.SensitivityAnalysis
{
    public interface COM_SensitivityAnalysis
    {
        double[,] EvaluateGrid(SensitivityAnalysisFunction instanceOfSensitivityAnalysisFunction, 
            int noShiftsOfFirst, int noShiftsOfSecond, int middleIndexOfFirst, 
            int middleIndexOfSecond, int firstSelectedIndex, int secondSelectedIndex, 
            double percentageShiftOfFirst, double percentageShiftOfSecond, double[] initialParameters);

        double ScenarioAnalysis(SensitivityAnalysisFunction instanceOfSensitivityAnalysisFunction, 
            double[] percentageShifts, double[] initialParameters);
    }
}
