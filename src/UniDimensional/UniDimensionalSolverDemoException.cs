/*
 * An ApplicationException with a no-argument constructor, a message constructor and a wrapping
 * constructor.
 */
using System;

namespace PrireTec.COM.Math.Optimization.UniDimensional
{
    public class UniDimensionalSolverDemoException: ApplicationException
    {
        public UniDimensionalSolverDemoException(): base()
        {
        }

        public UniDimensionalSolverDemoException(string msg): base(msg)
        {
        }

        /// <summary>
        /// Copies e.ToString() into the message, so InnerException stays null and a null e throws
        /// NullReferenceException.
        /// </summary>
        public UniDimensionalSolverDemoException(Exception e): base(e.ToString())
        {
        }
    }
}
