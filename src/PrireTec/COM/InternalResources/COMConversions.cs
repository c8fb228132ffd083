/*
 * Converts between jagged arrays (arrays of row arrays) and rectangular two-dimensional arrays of
 * a given element type, in both directions. JaggedToMultiMatrix pads short or null rows up to the
 * longest row. MultiToJaggedMatrix rebases any lower bounds to zero-based rows and columns. Both
 * return null for null input.
 */
using System;
namespace PrireTec.COM.InternalResources {
    public class COMConversions {

        public static object JaggedToMultiMatrix(System.Type elementType, object o) {
            if (o == null) return null;
            
            System.Array joa = (System.Array) o;
            System.Array moa = null;

            // The column count n2 is the longest row's length. For example, rows of lengths 2 and
            // 3 give a 2x3 matrix, and the padding loop fills the first row's third cell. If the
            // outer array is empty or every row is null or empty, the result is null rather than
            // an empty matrix.
            int n1 = joa.Length;
            int n2 = 0;
            for (int i = 0; i < n1; i++) {
                Array row = (Array) joa.GetValue(i);
                if (row != null && row.Length > n2) n2 = row.Length;
            }

            if (n1 == 0 || n2 == 0) moa = null;
            else {
                System.Type rowType = elementType;
                int[] ub = {n1, n2};
                moa = Array.CreateInstance(rowType, ub);
                for (int i = 0; i < n1; i++) {
                    Array row = (Array) joa.GetValue(i);
                    int j = 0;
                    if (row != null)
                        for (; j < row.Length; j++) 
                            moa.SetValue(row.GetValue(j), i, j);
                    // Fills the cells past the row's end, or the whole row when it is null, with
                    // 0.
                    for (; j < n2; j++)
                        moa.SetValue(0, i, j);
                }
            }

            return moa;
        }

        public static Object MultiToJaggedMatrix(System.Type elementType, Object o) {
            if (o == null) return null;

            if (! (o is Array)) throw new System.ArgumentException("The given object must be an array");
            Array matrix = (Array) o;

            int dims = matrix.Rank;
            if (dims != 2) 
				throw new System.ArgumentException("The given array must have exactly two dimensions");

            Array joa = null;
            // For example, bounds [1..2, 5..7] give two rows of three elements, and matrix[1,5]
            // lands at [0][0].
            int row_lb = matrix.GetLowerBound(0);
            int row_ub = matrix.GetUpperBound(0); 
            int col_lb = matrix.GetLowerBound(1);
            int col_ub = matrix.GetUpperBound(1);
            // The row type is taken from a zero-length array of elementType, so the outer array is
            // typed as an array of elementType rows.
            System.Type rowtype = Array.CreateInstance(elementType, 0).GetType();
            joa = Array.CreateInstance(rowtype, row_ub - row_lb + 1);
            for (int i = row_lb; i <= row_ub; i++) {
                Array row = Array.CreateInstance(elementType, col_ub - col_lb + 1);
                joa.SetValue(row, i - row_lb);
                for (int j = col_lb; j <= col_ub; j++) 
                    row.SetValue(matrix.GetValue(i, j), j - col_lb);
            }

            return joa;
        }

    } // class COMConversions

}//PrireTec.COM.InternalResources
