/*
 * Provides a closed set of five named algorithm choices as shared static instances. The private
 * constructor blocks any other instance, and the class defines no equality members, so callers
 * compare these fields by reference.
 */
using System;
namespace PrireTec.COM.Math.Optimization.MultiDimensional {
    /// <summary>Defines the type of algorithm in an annealing routine.</summary>
    /// <seealso cref="MultiDimensionalSolver.GlobalAnnealing"/>

    public sealed class AnnealingAlgorithmTypes {
        private int value = 0;

        /// <summary>
        /// Private, so the five static fields below are the only instances that can exist.
        /// </summary>
        private  AnnealingAlgorithmTypes(int value) {
            this.value = value;
        }

        private int getValue() {
            return value;
        }

        /// <summary>
        /// Each field carries a distinct integer code, from 0 to 4.
        /// </summary>
        public static readonly AnnealingAlgorithmTypes STEEPEST_DESCENT = new AnnealingAlgorithmTypes(0);
        
        public static readonly AnnealingAlgorithmTypes FLETCHER_POWELL = new AnnealingAlgorithmTypes(1);
        
        public static readonly AnnealingAlgorithmTypes BFGS = new AnnealingAlgorithmTypes(2);
        
        public static readonly AnnealingAlgorithmTypes POLAK_RIVIERE = new AnnealingAlgorithmTypes(3);
        
        public static readonly AnnealingAlgorithmTypes FLETCHER_REEVES = new AnnealingAlgorithmTypes(4);
    }

}//PrireTec.COM.Math.Optimization.MultiDimensional
