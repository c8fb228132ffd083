using System;
namespace PrireTec.COM.Math.Optimization.MultiDimensional {
    ///     /// 	<summary>	Defines the type of algorithm in an annealing routine.    	</summary>
    ///     ///
    ///     /// 	<seealso cref="MultiDimensionalAlgorithm.AnnealingAlgorithm"/>

    public sealed class AnnealingAlgorithmTypes {
        private int value_Renamed_Field = 0;

        private  AnnealingAlgorithmTypes(int value_Renamed) {
            this.value_Renamed_Field = value_Renamed;
        }

        private int value_Renamed() {
            return value_Renamed_Field;
        }

        /// <summary>
        /// Instances act as a closed set of selectors; the private constructor stops others being
        /// created, so comparison is by reference.
        /// </summary>
        public static readonly AnnealingAlgorithmTypes STEEPEST_DESCENT = new AnnealingAlgorithmTypes(0);
        
        public static readonly AnnealingAlgorithmTypes FLETCHER_POWELL = new AnnealingAlgorithmTypes(1);
        
        public static readonly AnnealingAlgorithmTypes BFGS = new AnnealingAlgorithmTypes(2);
        
        public static readonly AnnealingAlgorithmTypes POLAK_RIVIERE = new AnnealingAlgorithmTypes(3);
        
        public static readonly AnnealingAlgorithmTypes FLETCHER_REEVES = new AnnealingAlgorithmTypes(4);
    }

}//PrireTec.COM.Math.Optimization.MultiDimensional
