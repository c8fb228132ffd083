/*
 * Names the direction of a search as two values of opposite sign, so casting either to int gives
 * -1 or +1.
 */
using System;

namespace PrireTec.COM.Math.Optimization
{
    public enum ExtremumTypes
    {
        MAXIMUM = -1,
        MINIMUM = 1
    }
}
