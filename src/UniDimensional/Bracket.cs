namespace PrireTec.COM.Math.Optimization.UniDimensional {

    /// <summary>
    /// Up to three points with their function values; bracketing routines fill a and b first and c
    /// only after extend.
    /// </summary>
    public class Bracket {
        /// <summary> a: first point of the bracket </summary>
        internal double a;
        /// <summary> b: second point of the bracket </summary>
        internal double b;
        /// <summary> c: third point of the bracket </summary>
        internal double c;
        /// <summary> value of f() at a </summary>        
        internal double voldg;
        /// <summary> value of f() at b </summary>
        internal double oldg;
        /// <summary> value of f() at c </summary>
        internal double g;

        /// <summary>
        /// Checks for an extreme type of the bracket: -1 means maximum, 1 means minimum 
        /// </summary>
        internal virtual int extremeType() {
            // Ties count as a minimum; the result only compares a with b.
            if (voldg < oldg) return -1; else return 1;
        }
    }
}
