/*
 * A vector function with a variable count; implementers must also supply the GetObjectData method
 * that ISerializable requires.
 */
using System;
using System.Runtime.Serialization;

namespace PrireTec.COM.Math.Optimization.SensitivityAnalysis
{
    public interface SensitivityAnalysisFunction: ISerializable
    {
        int NVariables { get; }

        double GetValueAtVector(double[] x);
    }
}
