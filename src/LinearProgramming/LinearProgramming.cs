using System;
using System.Runtime.InteropServices;

namespace PrireTec.COM.Math.Optimization.LinearProgramming
{
	/// <summary>
	/// The <c>LinearProgramming</c> is an implementation of the Linear Programming 
	/// methods in terms of the <i>EasySolver</i> interface.
	/// <h3>In brief</h3>
	/// <para>The Linear Programming problem as it is defined in [O, M].</para>
	/// <para>Consider the problem</para>
	///     <code><c>max F [X] = CT * X</c></code>
	/// <para>subject to </para>
	///     <code><pre>   P * X &lt;= Q
    ///   R * X = S
    ///   X >= 0 </pre></code>
    /// <para>with </para>
	///     <code>X=[x1, x2 . . . xn]T</code>
	/// <para>and</para>
    ///     <code>CT=[c1, c2 . . . cn]</code>
	/// <para>and</para>
	///     <code><pre>    P * X &lt;= Q</pre></code>
    ///     <code><pre>        p11 p12 . . . . . . p1n
    ///   P =   p21 p22 . . . . . . p2n
    ///         pn1 pn2 . . . . . . pnn  </pre></code>
    /// <para>and</para>
	///     <code>X=[x1, x2 . . . xn]T</code>
	/// <para>and</para>
	///     <code><pre>    R * X = S</pre></code>
    ///     <code><pre>        r11 r12 . . . . . . r1n
    ///   R =   r21 r22 . . . . . . r2n
    ///         rn1 rn2 . . . . . . rnn  </pre></code>
    /// <para>and</para>
    ///     <code><pre>   X >= 0 </pre></code>
	/// <para>where:</para>
	/// <code>
	/// <para>X - is the <b>vector of unknowns</b>.<br/></para>
	/// <para>CT - is the <b>vector of coefficients</b> of the objective function <b><i>F [X] = CT * X</i></b>.<br/></para>
	/// <para>P - is the <b>matrix of coefficients</b> of the linear inequalities.<br/></para>
	/// <para>Q - is the <b>vector of free terms</b> of the linear inequalities.<br/></para>
	/// <para>R - is the <b>matrix of coefficients</b> of the linear equations.<br/></para>
	/// <para>S - is the <b>vector of free terms</b> of the linear equations.<br/></para>
	///</code>
	/// <para>The <i>max</i> operator may be replaced with the <i>min</i> operator as well.</para>
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public partial class LinearProgramming : COM_LinearProgramming 
	{
		/// <summary>
		/// Instance performing the computations.
		/// </summary>
		private LinearProgrammingImplementation reference = null;

		/// <summary>
		/// Counter that allows <see cref="LinearProgramming"/> instance 600 successfull method invocations.
		/// </summary>
		private static int creditsLeft = 600;

		/// <summary>
		/// Creates the instance together with its computation engine.
		/// </summary>
		public LinearProgramming()
		{
			// Each wrapper owns its own engine, but the call quota below is static and shared.
			reference = new LinearProgrammingImplementation();
		}

		/// <summary>
		/// Implementation of <see cref="LinearProgrammingImplementation"/>.
		/// </summary>
		private partial class LinearProgrammingImplementation
		{
			/// <summary>
			/// Result of the pivot column search performed by <see cref="simp1"/>.
			/// </summary>
			private class Simp1Params
			{
				/// <summary>
				/// Stays 0 when no candidate columns are given; callers must go by bmax in that
				/// case.
				/// </summary>
				internal int kp;
				internal double bmax;
			}

			/// <summary>
			/// Simplex algorithm locating max or min or the linear function <i><c>F [X] = CT * X</c></i>
			/// under the imposed linear constraints.
			/// </summary>
			/// <param name="extremumType">type of requested optimum</param>
			/// <param name="coefficients">coefficients in the objective function</param>
			/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
			/// <param name="equalityConstraints">coefficients in the equalities</param>
			/// <returns>array with solution values found for each argument or <code>null</code> if algorithm fails to converge</returns>
			virtual public double[] multiLinearSimplex(ExtremumTypes extremumType,double[] coefficients,double[][] inequalityConstraints, double[][] equalityConstraints) 
			{
				// Null arrays count as zero rows, so a missing equality or inequality set is
				// treated as empty.
				int n = 0;
				int l = 0;
				int neq = 0;

				if (coefficients != null) n = coefficients.Length;
				if (inequalityConstraints != null) l = inequalityConstraints.Length;
				if (equalityConstraints != null) neq = equalityConstraints.Length;
         
				// Counts come from the array lengths, so every constraint row must hold N
				// coefficients followed by its free term at index N.
				return multiLinearSimplex(extremumType,coefficients,n,inequalityConstraints,l,equalityConstraints,neq);
			}

			/// <summary>
			/// Simplex algorithm locating max or min or the linear function <i><c>F [X] = CT * X</c></i>
			/// under the imposed linear constraints.
			/// </summary>
			/// <param name="extremumType">type of requested optimum</param>
			/// <param name="f_coeffs">coefficients in the objective function</param>
			/// <param name="N">number of coefficients in the objective function</param>
			/// <param name="ineq_constraints">coefficients in the inequalities</param>
			/// <param name="ni">number of inequalities</param>
			/// <param name="eq_constraints">coefficients in the equalities</param>
			/// <param name="ne">number of equalities</param>
			/// <returns>array with solution values found for each argument or <code>null</code> if algorithm fails to converge</returns>
			virtual public double[] multiLinearSimplex(ExtremumTypes extremumType, double[] f_coeffs, int N, double[][] ineq_constraints, int ni, double[][] eq_constraints, int ne)
			{
				// nl1 counts inequalities with a positive free term, nl2 the rest; the tableau
				// keeps them in two blocks in that order.
				int nl1 = 0;
				int nl2 = 0;
				int mm = ne;
				int m = ni + ne;
				// Two rows more than there are constraints; row 0 holds the objective and rows
				// 1..m the constraints.
				double[][] a = new double[m+2][];

				for (int i = 0; i < m + 2; i++) {
					a[i] = new double[N+1];
				}

				int[] izrov = new int[m];
				int[] iposv = new int[N];            
 
				//construct the simplex method tableau
				//step 1. initialize the tableau
 
				a[0][0] = 0;

				// A minimum is found by maximizing the negated objective, so only this sign
				// separates the two cases.
				double sign = (extremumType == ExtremumTypes.MAXIMUM ? 1.0 : -1.0);

				for (int j = 0; j <= N - 1; j++)
				{
					a[0][j + 1] = sign * f_coeffs[j];
				}

				//step 2. fill the tableau with inequalities
  
				int k;
				for (int i = 0; i <= ni - 1; i++)
				{
					// First pass copies rows whose free term is positive, unchanged.
					if (ineq_constraints[i][N] > 0.0)
					{
						nl1 = nl1 + 1;

						a[nl1][0] = ineq_constraints[i][N];
						for (k = 0; k <= N - 1; k++)
						{
							a[nl1][k + 1] = ineq_constraints[i][k];
						}
					}
				}
             
				// Second pass appends the remaining rows, negated, so their column 0 is
				// non-negative; a free term of exactly 0 falls here.
				for (int i = 0; i <= ni - 1; i++)
				{
					if (ineq_constraints[i][N] <= 0)
					{
						nl2 = nl2 + 1;

						a[nl1 + nl2][0] = -ineq_constraints[i][N];	
						for (int j = 0; j <= N - 1; j++)
						{
							a[nl1 + nl2][j + 1] = -ineq_constraints[i][j];
						}
					}
				}
            
				//step 3. fill the tableau with equalities

				double value;
				// phi is chosen so that column 0 of each equality row ends up non-negative; e.g. a
				// free term of 5 gives value -5, phi -1 and 5 in column 0.
				double phi;
				// Equality rows come after all inequality rows, which is what mm = ne tells
				// simplx.
				for (int i = 0; i <= ne - 1; i++)
				{
					value = -eq_constraints[i][N];
					if (value < 0.0)
					{
						phi = -1;
					}
					else
					{
						phi = 1;
					}
					
					a[1 + nl1 + nl2 + i][0] = -eq_constraints[i][N] * phi;					
					for (int j = 0; j <= N - 1; j++)
					{
						a[1 + nl1 + nl2 + i][j + 1] = -eq_constraints[i][j] * phi;
					}					
				}
				
				//step 4. call for simplex method in the requested extremum determination

				int result = simplx(a,m,N,nl1,nl2,mm,iposv,izrov);

				//if solution does not exist raise exception runtime
				if(result == -1) 
				{
					throw new LinearProgrammingException("No solution satisfies the given constraints");
				}

				//if function is unbounded raise exception runtime
				if(result == +1) 
				{					
					throw new LinearProgrammingException("Unbounded function");
				}
            
				//otherwise fill new x array
				double[] x = new double[N];
				bool cond = false;

				// A variable gets the value in column 0 of the row it is recorded under in izrov;
				// variables not found there are 0.
				for (int i = 0; i <= N - 1; i++)
				{
					for(int j = 0; j <= m - 1; j++)
					{
						if(izrov[j] == i + 1)
						{
							x[i] = a[j + 1][0];
							cond = true;

							break;
						}
					}

					// Resets the flag for the next variable; the else branch is already covered by
					// the zero-initialised array.
					if(cond) cond = false; else x[i] = 0;
				}

				return x;
			}

			/// <summary>
			/// Simplex algorithm locating max or min of the linear function <i><c>F [X] = CT * X</c></i>
			/// subject to imposed linear constraints.
			/// </summary>
			/// <param name="extremumType">type of requested optimum</param>
			/// <param name="shifts">shifting values of the constants in the inequalities/equalities system</param>
			/// <param name="coefficients">coefficients in the objective function</param>
			/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
			/// <param name="equalityConstraints">coefficients in the equalities</param>
			/// <returns>the scenario derived optimum</returns>
			virtual public double[] multiLinearSimplex(double[] shifts, ExtremumTypes extremumType,double[] coefficients,double[][] inequalityConstraints,double[][] equalityConstraints)
			{
				// The constraint arrays passed in are modified in place, so the caller's matrices
				// carry the shifts afterwards.
				double[] inequalityDeviations = new double[inequalityConstraints.Length];
				for (int i = 0; i < inequalityConstraints.Length; i++)
				{
					for (int j = 0; j < shifts.Length; j++)
					{
						// Deviation of row i is the dot product of the shifts with the row's first
						// shifts.Length coefficients; e.g. shifts [1,2] on row [3,4,…] gives 11.
						inequalityDeviations[i] = inequalityDeviations[i] + shifts[j] * inequalityConstraints[i][j];
					}

				}

				for (int i = 0; i < inequalityConstraints.Length; i++)
				{
					// Adds the deviation to the free term, at column shifts.Length when it equals N.
					inequalityConstraints[i][shifts.Length] = inequalityConstraints[i][shifts.Length] + inequalityDeviations[i];
				}

				double[] equalityDeviations = new double[equalityConstraints.Length];
				for (int i = 0; i < equalityConstraints.Length; i++)
				{
					for (int j = 0; j < shifts.Length; j++)
					{
						equalityDeviations[i] = equalityDeviations[i] + shifts[j] * equalityConstraints[i][j];
					}

				}
                                        
				for (int i = 0; i < equalityConstraints.Length; i++)
				{
					equalityConstraints[i][shifts.Length] = equalityConstraints[i][shifts.Length] + equalityDeviations[i];
				}

				double[] sensitivityArray = multiLinearSimplex(extremumType,coefficients,inequalityConstraints,equalityConstraints); 
				double[] deviationArray = new double[shifts.Length];

				for (int i = 0; i < shifts.Length; i++)
				{
					// The result is the solution minus the shifts, so it requires the solution to
					// hold at least shifts.Length values.
					deviationArray[i] = sensitivityArray[i] - shifts[i];
				}

				return deviationArray;
			}

			/// <summary>
			///<code> F [X] = CT * X</code>= <code>SUM(coefficients[<i>i</i>] * coordinateValues[<i>i</i>] </code><i>for all <i>i</i> such that 1 &lt;= <i>i</i> &lt;= <i>coefficients.size()</i></i><code>)</code>
			/// </summary>
			/// <param name="coefficients">vector of coefficients of the function <i><c>F [X] = CT * X</c></i></param>
			/// <param name="coordinateValues">vector of coordinate values</param>
			/// <returns>function value</returns>
			public double functionValue(double[] coefficients,double[] coordinateValues)
			{
				// Null inputs count as length 0 and are reported by the argument checks below.
				int nc = 0;
				int ncv = 0;

				//implicit null pointer check
				if(coefficients != null) nc = coefficients.Length;
				if(coordinateValues != null) ncv = coordinateValues.Length;    	
    
				if(nc == 0) throw new System.ArgumentException("The number of coefficients must be at least 1");
				if(ncv != nc) throw new System.ArgumentException("The number of coordinates must match the number of coefficients");

				double value = 0.0;
				// Sums from the last index down; the order only affects floating-point rounding.
				int iCount = nc;
				while(--iCount >= 0) value = value + coefficients[iCount]*coordinateValues[iCount];
															
				return value;

			}

			/// <summary>
			/// Computes the <code>Sensitivity Grid</code> with respect to the variations
			/// of the function coefficients.
			/// <para>Keeping in mind that the function
			///	<code>F [X] = CT * X</code> = <code>SUM(coefficients[<i>i</i>] * coordinateValues[<i>i</i>]
			///	</code> <i>for all <i>i</i> such that 1 &lt;= <i>i</i> &lt;= <i>coefficients.size()</i></i><code>)</code>.</para>
			/// <para>The current method computes the optimum extremum for all values
			/// obtained from <i><code>F [X] = CT * X</code></i> by varying components in the
			/// vector of function coefficients (one at a time).</para>
			/// <para>List of results are returned in the (omega) matrix comming in response.
			/// The entry omega[0][0] will hold the optimum extremum for the value of <i><code>F [X] = CT * X</code></i>
			/// which was the one given initally. Further on, omega[<i>i</i>][0] will hold
			/// the optimum extremum refering to a function value obtained by decreasing <b><i>x</i><sub>i</sub></b>
			/// (being the factor of <b><i>w</i><sub>i</sub></b>) <i>i</i> times by a constant percent.</para>
			/// <para>At the same time, omega[0][<i>j</i>] will hold
			/// the optimum extremum for the value of <i><code>F [X] = CT * X</code></i>
			/// obtained by increasing <b><i>w</i><sub>j</sub></b>, for <i>j</i> times.</para>
			/// <para>Finally omega[<i>i</i>][<i>j</i>] will hold the optimum extremum for the value of <i><code>F [X] = CT * X</code></i>
			/// obtained by increasing <b><i>w</i><sub>i</sub></b>, for <i>i</i> times.</para>
			/// <para>The method locates, using the <see cref="multiLinearSimplex(ExtremumTypes, double[], double[][], double[][])"/>
			/// method, the sensitivity grid of the solution to the system of Linear Diophatine equations
			/// that it was given prior to the method's call.</para>
			/// <para>The sensitivity grid members are the optimum extremum values in the <see cref="multiLinearSimplex(ExtremumTypes, double[], double[][], double[][])"/>
			/// equivalence to the appropriate equation in the system.</para>
			/// <para>The method allows one also to provide the shift percentage in the vector of
			/// coefficients for each requested variable xi.</para>
			/// <para class="MsoBodyTextIndent">The sensitivyty grid created by means of the current method
			/// allows for visual estimations in relation to the monotonicity of the system's 
			/// variation at each possible point <i>X=[x1, x2 . . . xn]<sup>T</sup></i> per se.</para>
			/// </summary>
			/// <param name="extremumType">type of requested optimum</param>
			/// <param name="coefficients">coefficients in the objective function</param>
			/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
			/// <param name="equalityConstraints">coefficients in the equalities</param>
			/// <param name="height">height of the matrix to be returned</param>
			/// <param name="width">width of the matrix to be returned</param>
			/// <param name="middleIndex1">indicator of middle index horizontal (middle column omega[<i>i</i>][middleIndex1])</param>
			/// <param name="middleIndex2">indicator of middle index vertical (middle row omega[middleIndex2][<i>j</i>])</param>
			/// <param name="variableIndex1">indicator of the coefficient corresponding to the horizontal dimension of the grid</param> 
			/// <param name="variableIndex2">indicator of the coefficient corresponding to the vertical dimension of the grid</param> 
			/// <param name="percentShift1">the shifting percentage for each variation in the horizontal</param>
			/// <param name="percentShift2">the shifting percentage for each variation in the vertical</param>
			/// <returns>the sensitivity grid matrix of variants of the <i><code>F [X] = CT * X</code></i> </returns>
            /// <value>the number of rows <i>width</i> and columns <i>height</i> in the empty matrix that will be returned..</value>
			virtual public double[][] sensitivityGrid(ExtremumTypes extremumType,double[] coefficients,double[][] inequalityConstraints,double[][] equalityConstraints,int height,int width,int middleIndex1,int middleIndex2,int variableIndex1,int variableIndex2,double percentShift1,double percentShift2)
			{
				// Rows run over the first selected coefficient, columns over the second.
				double[][] omega = new double[height][];

				for (int i = 0; i < height; i++)
				{
					omega[i] = new double[width];
				}
				
				int N = 0;
				if(coefficients != null) N = coefficients.Length;
                        
				// Steps scale with the coefficient's magnitude, so a coefficient of 0 gives a step
				// of 0 and every row repeats the same value.
				double shift1 = percentShift1 * System.Math.Abs(coefficients[variableIndex1]);
				double shift2 = percentShift2 * System.Math.Abs(coefficients[variableIndex2]);

				// Works on a copy so the caller's coefficients are never changed.
				double[] coefficientsNew = new double[N];
				Array.Copy(coefficients, 0, coefficientsNew, 0, N);	
                                
				for (int i = 0; i <= height - 1; i++)
				{
					// E.g. coefficient 4, percentShift1 0.1 and middleIndex1 2 give 3.2, 3.6, 4.0,
					// 4.4 for rows 0 to 3; the middle row keeps the original value.
					coefficientsNew[variableIndex1] = coefficients[variableIndex1] + (i - middleIndex1) * shift1;

					for (int j = 0; j <= width - 1; j++)
					{
						// Rewritten on every column, so each cell differs from the base only in
						// the two selected coefficients; when both indices are equal, the column
						// value wins.
						coefficientsNew[variableIndex2] = coefficients[variableIndex2] + (j - middleIndex2) * shift2;
						// One full simplex solve per cell, so the cost is height × width solves;
						// an infeasible or unbounded cell throws and aborts the whole grid.
						double[] solution = multiLinearSimplex(extremumType,coefficientsNew,inequalityConstraints,equalityConstraints);
						double value = 0.0;

						for (int k = 0; k < N; k++)
						{
							// The cell holds the objective value under the shifted coefficients,
							// not the solution vector.
							value = value + coefficientsNew[k] * solution[k];
						}

						omega[i][j] = value;
					}    
				} 

				return omega;
			}

			/// <summary>
			/// Evaluates the so called &quot;scenario analysis&quot; of the method of Simplex applied
			/// for determination of extremum of the linear objective function.
			/// </summary>
			/// <param name="extremumType">type of requested optimum</param>
			/// <param name="coefficients">coefficients in the objective function</param>
			/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
			/// <param name="equalityConstraints">coefficients in the equalities</param>
			/// <param name="perCoeff">percentage of shrinking the coefficients in the objective</param>
			/// <param name="ineqShift">value of shift of the inequalities</param>
			/// <param name="equaShift">value of shift of the equalities</param>
			/// <returns>the scenario derived optimum</returns>
			virtual public double scenarioAnalysis(ExtremumTypes extremumType, double[] coefficients, double[][] inequalityConstraints, double[][] equalityConstraints, double[] perCoeff, double[] ineqShift, double[] equaShift)
			{				
                               
				// The solution is priced with the original, unshifted coefficients.
				double[] solution = scenarioAnalysisCor(extremumType,coefficients,inequalityConstraints,equalityConstraints,perCoeff,ineqShift,equaShift);
				double value = 0.0;

				for (int i = 0; i < coefficients.Length; i++)
				{
					value = value + solution[i] * coefficients[i];
				}

				return value;
			}

			/// <summary>
			/// Evaluates the shifts in the ancillary conditions making up the constraints
			/// for the dual LP problem.
			/// </summary>
			/// <param name="inequalities">matrix of coefficients in the linear inequality constraints</param>
			/// <param name="multiSimplexSolution">a <i>Linear Programming</i> problem solution</param>
			/// <returns>the slack of each inequality</returns>
			virtual public double[] multiLinearSimplexBoundarySensitivity(double[][] inequalities, double[] multiSimplexSolution)
			{
				// Same computation as solutionSlack; only the name differs.
				return solutionSlack(inequalities, multiSimplexSolution);
			}

			/// <summary>
			/// Returns an array of shift lengths in the very  constraints of the system.
			/// <para>The caller has to supply the constraints (both inqualities and equalities)
            /// as well as the optimum of the objective function together with the vector of coeffs.</para>
			/// </summary>
			/// <param name="inequalities">matrix of coefficients in the linear inequality constraints</param>
			/// <param name="multiSimplexSolution">a <i>Linear Programming</i> problem solution of all variations allowed</param>
			/// <returns>the shifts resulted from applying the given solution to the given inequalities</returns>
			virtual public double[] solutionSlack(double[][] inequalities, double[] multiSimplexSolution)
			{
				// Null inputs count as zero length, so a null matrix gives an empty result.
				int numberOfInequalities = 0;
				int numberOfValues = 0;

				//implicit null pointer check
				if(inequalities != null) numberOfInequalities = inequalities.Length;
				if(multiSimplexSolution != null) numberOfValues = multiSimplexSolution.Length;    	
    
				double[] shifts = new double[numberOfInequalities];

				for (int i = 0; i < numberOfInequalities; i++)
				{
					double[] inequality = inequalities[i];
					int inequalityLength = 0;
					double solutionSum = 0.0;

					if(inequality != null) inequalityLength = inequality.Length;

					// A row with room for a free term gets it added at index numberOfValues.
					if(inequalityLength >= numberOfValues + 1)
					{
						for(int j = 0; j < numberOfValues; j++)
						{
							solutionSum = solutionSum + inequality[j] * multiSimplexSolution[j];
						}
						
						// E.g. row [2, 3, -10] with solution [1, 2] gives 2 + 6 - 10 = -2, which
						// the clamp below turns into 0.
						solutionSum = solutionSum + inequality[numberOfValues];
					}
					else
					{
						// Shorter rows are summed only over the entries they have, with no free
						// term.
						for(int j = 0; j < inequalityLength; j++)
						{
							solutionSum = solutionSum + inequality[j] * multiSimplexSolution[j];
						}
					}

					// Negative sums are reported as zero, so the result is never negative.
					solutionSum = System.Math.Max(solutionSum,0.0);
					shifts[i] = solutionSum;
				}

				return shifts;                                
			}

			/// <summary>
			/// Evaluates the objective function of the dual problem.
			/// <para>Takes exactly one vector with coefficients for the objective function 
			/// for the primary problem and derives a vector of coefficients which 
			/// corresponds to the needs of the ancillary conditions in the dual problem.</para>
			/// </summary>
			/// <param name="coefficients">vector of double precision coefficients of the primary objective function</param>
			/// <param name="inequalities">matrix of coefficients in the linear inequality constraints</param>
			/// <param name="equalities">coefficients in the equalities</param>
			/// <exception cref="LinearProgrammingException">This exception is thrown when supplied
			/// with invalid data or dimensional inconsistency</exception>
			/// <returns>a matrix with ancilliary conditions of the dual problem</returns> 			
			virtual public double[] dualCoeff(double[] coefficients, double[][] inequalities, double[][] equalities)
			{
				// Null arrays count as zero rows; only the objective coefficients are mandatory.
				int numberOfVariables = 0;
				int numberOfInequalities = 0;
				int numberOfEqualities = 0;                                

				// implicit null pointer check
				if(coefficients != null) numberOfVariables = coefficients.Length;
				if(inequalities != null) numberOfInequalities = inequalities.Length;
				if(equalities != null) numberOfEqualities = equalities.Length;

				if (numberOfVariables == 0) throw new LinearProgrammingException("The object function coefficients array is empty. Please provide a non-empty coefficients array.");

				// Each equality becomes two dual variables, one for each sign, so the dual has
				// inequalities + 2 × equalities variables.
				int numberOfVariablesDual = numberOfInequalities + 2 * numberOfEqualities;

				double[] coefficientsDual = new double[numberOfVariablesDual];
                
				for (int i = 0; i < numberOfInequalities; i++)
				{	
					// Reads the free term at index numberOfVariables, so every row must hold one
					// entry per primal variable plus that term.
					coefficientsDual[i] = -inequalities[i][numberOfVariables];
				}

				for (int i = 0; i < numberOfEqualities; i++)
				{
					// The pair for equality i sits at positions ineq + 2i and ineq + 2i + 1 and
					// holds the negated and the plain free term; dualSolve relies on this layout.
					coefficientsDual[numberOfInequalities + 2 * i] = -equalities[i][numberOfVariables];
					coefficientsDual[numberOfInequalities + 2 * i + 1] = equalities[i][numberOfVariables];
				}

				return(coefficientsDual);
			}

			/// <summary>
			/// Reduced shematic transformation of the primary &quot;less than&quot; inequalities
			/// to the dual &quot;greater than&quot; inequalities.
			/// </summary>
			/// <param name="coefficients">vector of double precision coefficients of the primary objective function</param>
			/// <param name="inequalities">matrix of coefficients in the linear inequality constraints</param>
			/// <param name="equalities">coefficients in the equalities</param>
			/// <param name="positivity">determines positivity</param>
			/// <exception cref="LinearProgrammingException">This exception is thrown when supplied
			/// with invalid data or dimensional inconsistency</exception>
			/// <returns>matrixof ancillary conditions of the non negativity constraints</returns> 			
			virtual public double[][] dualInequal(double[] coefficients, double[][] inequalities, double[][] equalities, bool[] positivity)
			{
                // Null inequalities or equalities count as empty.
                int numberOfVariables = 0;
				int numberOfInequalities = 0;
				int numberOfEqualities = 0;				
				bool noPositivity = false;

				// implicit null pointer check
				if(coefficients != null) numberOfVariables = coefficients.Length;
				if(inequalities != null) numberOfInequalities = inequalities.Length;
				if(equalities != null) numberOfEqualities = equalities.Length;				

				if(numberOfVariables == 0) throw new LinearProgrammingException("The object function coefficients array is empty. Please provide a non-empty coefficients array.");

				// A null or empty positivity array means every variable is treated as
				// non-negative.
				if((positivity == null) || (positivity.Length == 0))
				{
					noPositivity = true;					
				}
				else if(positivity.Length < numberOfVariables)
				{
					throw new LinearProgrammingException("Insufficient positivity elements. You must provide positivity elements for every variable. A null or empty positivity array implies all variables satisfy primary constraints.");
				}
				
				int numberOfVariablesDual = numberOfInequalities + 2 * numberOfEqualities;

				// One dual inequality per non-negative primal variable; the others go to
				// dualEqual.
				int numberSatisfyingPositivity = 0;
				if(noPositivity)
				{
					numberSatisfyingPositivity = numberOfVariables;
				}
				else
				{
					for(int i = 0; i < numberOfVariables; i++)
					{
						if(positivity[i])
						{
							numberSatisfyingPositivity++;
						}
					}
				}

				// Each dual row holds one coefficient per dual variable and the right-hand side at
				// the end.
				double[][] inequalitiesDualInequal = new double[numberSatisfyingPositivity][];
				for (int i = 0; i < numberSatisfyingPositivity; i++)
				{
					inequalitiesDualInequal[i] = new double[numberOfVariablesDual + 1];
				}

				// inequalitiesIndex advances only for kept variables, so rows stay packed in
				// variable order.
				for (int j = 0, inequalitiesIndex = 0; j < numberOfVariables; j++)
				{
					if(!noPositivity && !positivity[j])
					{
						continue;
					}

					for (int i = 0; i < numberOfInequalities; i++)
					{
						// Column j of the primal constraints becomes row inequalitiesIndex of the
						// dual, negated.
						inequalitiesDualInequal[inequalitiesIndex][i] = -inequalities[i][j];
					}

					for(int i = 0; i < numberOfEqualities; i++)
					{
						// Same sign-pair layout as in dualCoeff.
						inequalitiesDualInequal[inequalitiesIndex][numberOfInequalities + 2 * i] = -equalities[i][j];
						inequalitiesDualInequal[inequalitiesIndex][numberOfInequalities + 2 * i + 1] = equalities[i][j];
					}

					// The right-hand side is the negated objective coefficient of variable j.
					inequalitiesDualInequal[inequalitiesIndex][numberOfVariablesDual] = -coefficients[j];
					inequalitiesIndex++;
				}                                

				return(inequalitiesDualInequal);
			}

			/// <summary>
			/// Reduced shematic transformation of the primary &quot;less than&quot; inequalities
			/// to the dual &quot;greater than&quot; inequalities (equations).
			/// </summary>
			/// <param name="coefficients">vector of double precision coefficients of the primary objective function</param>
			/// <param name="inequalities">matrix of coefficients in the linear inequality constraints</param>
			/// <param name="equalities">coefficients in the equalities</param>
			/// <param name="positivity">negativity/positivity constraints imposed</param>
			/// <exception cref="LinearProgrammingException">This exception is thrown when supplied
			/// with invalid data or dimensional inconsistency</exception>
			/// <returns>matrix of ancillary equations of the dual problem</returns> 			
			virtual public double[][] dualEqual(double[] coefficients, double[][] inequalities, double[][] equalities, bool[] positivity)
			{
                // Null inequalities or equalities count as empty.
                int numberOfVariables = 0;
				int numberOfInequalities = 0;
				int numberOfEqualities = 0;				
				bool noPositivity = false;

				// implicit null pointer check
				if(coefficients != null) numberOfVariables = coefficients.Length;
				if(inequalities != null) numberOfInequalities = inequalities.Length;
				if(equalities != null) numberOfEqualities = equalities.Length;				

				if(numberOfVariables == 0) throw new LinearProgrammingException("The object function coefficients array is empty. Please provide a non-empty coefficients array.");

				// With no positivity array, no variable is free and the result has no rows.
				if((positivity == null) || (positivity.Length == 0))
				{
					noPositivity = true;					
				}
				else if(positivity.Length < numberOfVariables)
				{
					throw new LinearProgrammingException("Insufficient positivity elements. You must provide positivity elements for every variable. A null or empty positivity array implies all variables satisfy primary constraints.");
				}
				
				int numberOfVariablesDual = numberOfInequalities + 2 * numberOfEqualities;

				// Counts the variables not marked positive; each gets a dual equation.
				int numberNotSatisfyingPositivity = 0;
				if(noPositivity)
				{
					numberNotSatisfyingPositivity = 0;
				}
				else
				{
					for(int i = 0; i < numberOfVariables; i++)
					{
						if(!positivity[i])
						{
							numberNotSatisfyingPositivity++;
						}
					}
				}

				double[][] equalitiesDual = new double[numberNotSatisfyingPositivity][];
				for (int i = 0; i < numberNotSatisfyingPositivity; i++)
				{
					equalitiesDual[i] = new double[numberOfVariablesDual + 1];
				}

				// Mirror of dualInequal: skips exactly the variables that dualInequal keeps.
				for (int j = 0, equalitiesIndex = 0; j < numberOfVariables; j++)
				{
					if(noPositivity || positivity[j])
					{
						continue;
					}

					for (int i = 0; i < numberOfInequalities; i++)
					{
						equalitiesDual[equalitiesIndex][i] = -inequalities[i][j];
					}

					for(int i = 0; i < numberOfEqualities; i++)
					{
						equalitiesDual[equalitiesIndex][numberOfInequalities + 2 * i] = -equalities[i][j];
						equalitiesDual[equalitiesIndex][numberOfInequalities + 2 * i + 1] = equalities[i][j];
					}

					equalitiesDual[equalitiesIndex][numberOfVariablesDual] = -coefficients[j];
					equalitiesIndex++;
				}                                

				return(equalitiesDual);
			}

			/// <summary>
			/// Method that accesses the simplex procedure soliciting solution at dual
			/// level.
			/// </summary>
			/// <param name="coefficients">coefficients in the objective function</param>
			/// <param name="inequalities">coefficiengs in the inequalities</param>
			/// <param name="equalities">coefficients in the equalities</param>
			/// <param name="positivity">determines positivity constraints</param>
			/// <exception cref="LinearProgrammingException">This exception is thrown when supplied
			/// with invalid data or dimensional inconsistency</exception>
			/// <returns>result of call for simplex algorithm against dual problem</returns> 			
			virtual public double[] dualSolve(double[] coefficients, double[][] inequalities, double[][] equalities, bool[] positivity)
			{
				// All three builders validate the same input, so an empty coefficient array fails
				// in the first one.
				double[] coefficientsDual = dualCoeff(coefficients,inequalities,equalities);
				double[][] inequalitiesDual = dualInequal(coefficients,inequalities,equalities,positivity);
				double[][] equalitiesDual = dualEqual(coefficients,inequalities,equalities,positivity);	

				// The dual is always solved as a maximum, whatever extremum the primal asked for.
				double[] solutionDualRaw = multiLinearSimplex(ExtremumTypes.MAXIMUM,coefficientsDual,inequalitiesDual,equalitiesDual);
				int signedVariablesNumberDual = solutionDualRaw.Length;

				int numberOfEqualities = 0;

				if (equalities != null) numberOfEqualities = equalities.Length;

				// Folds each pair of sign-split equality variables back into one signed value.
				if (numberOfEqualities > 0)
				{
					// The leading entries are the inequality duals and are copied unchanged.
					int inequalitiesVariableNumbers = signedVariablesNumberDual - 2 * numberOfEqualities;
					double[] solutionDualReduced = new double[inequalitiesVariableNumbers + numberOfEqualities];

					Array.Copy(solutionDualRaw,0,solutionDualReduced,0,inequalitiesVariableNumbers);
					
					for (int j = 0; j < numberOfEqualities; j++)
					{
						double valueOfPositiveDualVariable = solutionDualRaw[inequalitiesVariableNumbers + 2 * j];

						// Takes the first entry of the pair when it is positive, otherwise the
						// negated second entry; e.g. pair (0, 3) gives -3.
						if (valueOfPositiveDualVariable > 0.0)
						{
							solutionDualReduced[inequalitiesVariableNumbers + j] = valueOfPositiveDualVariable;
						}
						else
						{
							solutionDualReduced[inequalitiesVariableNumbers + j] = -solutionDualRaw[inequalitiesVariableNumbers + 2 * j + 1];
						}
					}

					solutionDualRaw = solutionDualReduced;
				}
				
				return(solutionDualRaw);
			}

			/// <summary>
			/// Provides boundary sensitivity analysis of the duel problem.
			/// </summary>
			/// <param name="dualSolution">vector of dual variables</param>
			/// <param name="boundaryShifts">vector of shifts in the boundary conditions of the primary</param>
			/// <returns>boundary sensitivity metric</returns>
			virtual public double dualSensitivity(double[] dualSolution, double[] boundaryShifts)
			{
				// boundaryShifts must be at least as long as dualSolution.
				double objectiveFunctionValue = 0.0;

				for(int i = 0; i < dualSolution.Length; i++)
				{
					objectiveFunctionValue = objectiveFunctionValue + boundaryShifts[i] * dualSolution[i];
				}

				return(objectiveFunctionValue);
			}
                        
			/// <summary>
			/// Locates, among the given columns of a tableau row, the column holding the
			/// largest element (or the largest element in absolute value).
			/// </summary>
			/// <param name="a">simplex tableau</param>
			/// <param name="mm">index of the examined row</param>
			/// <param name="ll">indices of the candidate columns</param>
			/// <param name="nll">number of candidate columns</param>
			/// <param name="iabf">zero to compare plain values, otherwise absolute values</param>
			/// <returns>pivot column index and its value</returns> 
			private Simp1Params simp1(double[][] a, int mm, int[] ll, int nll, int iabf)
			{
				int i;
				double test;

				Simp1Params result = new Simp1Params();

				// With no candidates bmax is 0 and kp stays 0.
				if(nll <= 0) 
				{
					result.bmax = 0.0;
				}
				else
				{
					// Starts from the first candidate; later ones replace it only when strictly
					// larger, so ties keep the earliest column.
					result.kp = ll[0];
					result.bmax = a[mm][result.kp];

					for(i = 1; i < nll; i++)
					{
						if(iabf == 0) 
						{
							test=a[mm][ll[i]] - result.bmax;
						}
						else
						{
							// The absolute mode compares magnitudes but still stores the signed
							// value in bmax.
							test = System.Math.Abs(a[mm][ll[i]]) - System.Math.Abs(result.bmax);
						}
						
						if(test > 0.0) 
						{
							result.bmax = a[mm][ll[i]];
							result.kp=ll[i];
						}
					}
				}

				return result;
			}
                        
			/// <summary>
			/// Locates the pivot row of the Simplex algorithm for the given pivot column.
			/// </summary>
			/// <param name="a">simplex tableau</param>
			/// <param name="m">the number of constraints</param>
			/// <param name="n">the number of arguments of the objective function</param>
			/// <param name="kp">index of the pivot column</param>
			/// <returns>index of the pivot row, or zero if none is found</returns>
			private int simp2(double[][] a, int m, int n, int kp)
			{
				int ip;
				int k;
				double q1 = 0.0;
				double q;
				double qp = 0.0;
				double qi = 0.0;

				// Entries within 1e-6 of zero or above are not treated as negative, so near-zero
				// pivots are skipped.
				const double eps = 0.000001;
                
				ip = 0;
				int iCount = 1;

				// Finds the first row with a usable negative entry in the pivot column.
				for(; iCount <= m;iCount++)
				{
					if(a[iCount][kp] < -eps)
					{	
						break;
					}
				}
				// A return of 0 means no row limits the pivot column.
				if(iCount > m) return(ip);

				// Ratio of the free term to the pivot entry; e.g. free term 6 and entry -2 give 3.
				q1 = -a[iCount][0] / a[iCount][kp];
				ip = iCount;
				iCount = ip + 1;
				
				for(; iCount <= m; iCount++)
				{
					if(a[iCount][kp] < -eps)
					{
						q = -a[iCount][0] / a[iCount][kp];

						// Keeps the row with the smallest ratio.
						if (q < q1) 
						{
							ip = iCount;
							q1 = q;
						}
						else if(q == q1)
						{
							// On an exact tie, compares the ratios column by column and takes the
							// first column where they differ.
							for(k = 1; k <= n; k++)
							{
								qp = -a[ip][k] / a[ip][kp];
								qi = -a[iCount][k] / a[iCount][kp];

								if(qi != qp) break;
							}

							// The later row wins only if its ratio is smaller in that deciding
							// column.
							if (qi < qp) ip = iCount;
						}
					}
				}

				return(ip);
			}
		}
    
		/// <summary>
		/// Returns the value of the objective function of type F(X)=CT*X where
		/// CT is the VECTOR of coefficients of the objective function, X is
		/// the VECTOR of coordinates. (X is retrieved from Vector coordinateValues)
		/// </summary>
		/// <param name="coefficients">vector of coefficients of the objective function F(X)</param>
		/// <param name="coordinateValues">vector of coordinates</param>
		/// <returns>objective function value, a double precision float point</returns>
		public double FunctionValue(double[] coefficients, double[] coordinateValues)
		{
			// The quota is charged before the computation, so calls that go on to throw still use
			// up a credit.
			payUp();
			return reference.functionValue(coefficients, coordinateValues);
		}
		
		/// <summary>
		/// Computes the SIMPLEX solution to a linear programming problem.
		/// </summary>
		/// <param name="extremumType">type of requested optimum</param>
		/// <param name="coefficients">coefficients in the objective function</param>
		/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
		/// <param name="equalityConstraints">coefficients in the equalities</param>
		/// <returns>array with solution values found for each argument or <code>null</code> if algorithm fails to converge</returns> 			
		public double[] MultiLinearSimplex(ExtremumTypes extremumType,double[] coefficients,double[,] inequalityConstraints,double[,] equalityConstraints)
		{
			payUp();
            // The COM side passes rectangular arrays; they are converted to jagged rows for the
            // engine.
            return reference.multiLinearSimplex(extremumType,coefficients,(double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double),inequalityConstraints),(double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double),equalityConstraints));
		}

		/// <summary>
		/// Computes the SIMPLEX solution to a linear programming problem.
		/// </summary>
		/// <param name="extremumType">type of requested optimum</param>
		/// <param name="coefficients">coefficients in the objective function</param>
		/// <param name="numberOfVariables">number of coefficients in the objective function</param>
		/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
		/// <param name="numberOfInequalities">number of inequalities</param>
		/// <param name="equalityConstraints">coefficients in the equalities</param>
		/// <param name="numberOfEqualities">number of equalities</param>
		/// <returns>array with solution values found for each argument or <code>null</code> if algorithm fails to converge</returns>
		public double[] MultiLinearSimplexExplicit(ExtremumTypes extremumType,double[] coefficients,int numberOfVariables,double[,] inequalityConstraints,int numberOfInequalities,double[,] equalityConstraints,int numberOfEqualities)
		{
			payUp();

            // The explicit counts are passed through as given, so they must not exceed the sizes
            // of the arrays.
            return reference.multiLinearSimplex(extremumType,coefficients,numberOfVariables,(double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double),inequalityConstraints),numberOfInequalities, (double[][]) PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double),equalityConstraints), numberOfEqualities);
		}
                      
		/// <summary>
		/// Computes solution slack of a linear system of inequalities given that solution.
		/// </summary>
		/// <param name="inequalities">coefficients in the inequalities</param>
		/// <param name="multiSimplexSolution">solution of the linear programming problem</param>
		/// <returns>array with slack of each inequality</returns> 
		public double[] SolutionSlack(double[,] inequalities,double[] multiSimplexSolution)
		{
			payUp();
            return reference.solutionSlack((double[][]) PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double),inequalities),multiSimplexSolution);
		}

		/// <summary>
		/// Computes the sensitivity grid of a linear function w.r.t. variations in coefficients.
		/// </summary>
		/// <param name="extremumType">type of requested optimum</param>
		/// <param name="coefficients">coefficients in the objective function</param>
		/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
		/// <param name="equalityConstraints">coefficients in the equalities</param>
		/// <param name="noShiftsOfFirst">number of shifts of the first variable in the objective function</param>
		/// <param name="noShiftsOfSecond">number of shifts of the second variable in the objective function</param>
		/// <param name="middleIndexOfFirst">indicator of middle index horizontal (middle column <code>omega[<i>i</i>][middleIndexOfFirst]</code>)</param>
		/// <param name="middleIndexOfSecond">indicator of middle index vertical (middle row <code>omega[middleIndexOfFirst][<i>j</i>]</code>)</param>
		/// <param name="firstSelectedIndex">indicator of the coefficient corresponding to the horizontal dimension of the grid</param> 
		/// <param name="secondSelectedIndex">indicator of the coefficient corresponding to the vertical dimension of the grid</param>
		/// <param name="percentageShiftOfFirst">the shifting percentage for each variation in the horizontal</param>
		/// <param name="percentageShiftOfSecond">the shifting percentage for each variation in the vertical</param>
		/// <returns>the sensitivity grid matrix of variants of the <code>F [X] = CT * X</code> </returns>
		/// <value>the number of rows <i>width</i> and columns <i>height</i> in the empty matrix that will be returned..</value>
		public double[,] SensitivityGrid(ExtremumTypes extremumType,double[] coefficients,double[,] inequalityConstraints,double[,] equalityConstraints,int noShiftsOfFirst,int noShiftsOfSecond,int middleIndexOfFirst,int middleIndexOfSecond,int firstSelectedIndex,int secondSelectedIndex,double percentageShiftOfFirst,double percentageShiftOfSecond)
		{
			payUp();
            // The jagged grid is converted back to a rectangular array for COM clients.
            return (double[,])PrireTec.COM.InternalResources.COMConversions.JaggedToMultiMatrix(typeof(double), reference.sensitivityGrid(extremumType, coefficients, (double[][]) PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double), inequalityConstraints), (double[][]) PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double),equalityConstraints), noShiftsOfFirst, noShiftsOfSecond, middleIndexOfFirst, middleIndexOfSecond, firstSelectedIndex, secondSelectedIndex, percentageShiftOfFirst, percentageShiftOfSecond));
		}
                
		/// <summary>
		/// Evaluates the scenario analysis of a specified objective function with shifting
		/// coefficients and constraints.
		/// </summary>
		/// <param name="extremumType">type of requested optimum</param>
		/// <param name="coefficients">coefficients in the objective function</param>
		/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
		/// <param name="equalityConstraints">coefficients in the equalities</param>
		/// <param name="percentageShiftsOfCoefficients">percentage of shrinking the coefficients in the objective</param>
		/// <param name="shiftsOfInequalities">value of shift of the inequalities</param>
		/// <param name="shiftsOfEqualities">value of shift of the equalities</param>
		/// <returns>the scenario derived optimum</returns>
		public double[] ScenarioAnalysisCor(ExtremumTypes extremumType,double[] coefficients,double[,] inequalityConstraints,double[,] equalityConstraints,double[] percentageShiftsOfCoefficients,double[] shiftsOfInequalities,double[] shiftsOfEqualities)
		{
			payUp();
            // The grid dimensions and shifts are passed through unchanged to the engine.
            return reference.scenarioAnalysisCor(extremumType, coefficients, (double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double), inequalityConstraints), (double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double), equalityConstraints), percentageShiftsOfCoefficients, shiftsOfInequalities, shiftsOfEqualities);
		}
        
        
		/// <summary>
		/// Evaluates the scenario analysis of a specified objective function with shifting
		/// coefficients and constraints.
		/// </summary>
		/// <param name="extremumType">type of requested optimum</param>
		/// <param name="coefficients">coefficients in the objective function</param>
		/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
		/// <param name="equalityConstraints">coefficients in the equalities</param>
		/// <param name="percentageShiftsOfCoefficients">percentage of shrinking the coefficients in the objective</param>
		/// <param name="shiftsOfInequalities">value of shift of the inequalities</param>
		/// <param name="shiftsOfEqualities">value of shift of the equalities</param>
		/// <returns>the scenario derived optimum</returns>
		public double ScenarioAnalysis(ExtremumTypes extremumType,double[] coefficients, double[,] inequalityConstraints, double[,] equalityConstraints, double[] percentageShiftsOfCoefficients, double[] shiftsOfInequalities, double[] shiftsOfEqualities)
		{
			payUp();
            return reference.scenarioAnalysis(extremumType, coefficients, (double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double), inequalityConstraints), (double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double), equalityConstraints), percentageShiftsOfCoefficients, shiftsOfInequalities, shiftsOfEqualities);
		}

		/// <summary>
		/// Computes the coefficients matrix of a dual linear programming problem
		/// given the coefficients of the primary objective function (F(X)=CT*X)
		/// and the inequalities and equalities matrices.
		/// </summary>
		/// <param name="coefficients">coefficients in the objective function</param>
		/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
		/// <param name="equalityConstraints">coefficients in the equalities</param>
		/// <returns>a dual problem coefficients matrix</returns>
		/// <exception cref="LinearProgrammingException">This exception is thrown when supplied
		/// with invalid data or dimensional inconsistency</exception>
		public double[] DualCoeff(double[] coefficients, double[,] inequalityConstraints, double[,] equalityConstraints)
		{
			payUp();
            return reference.dualCoeff(coefficients,(double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double),inequalityConstraints),(double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double),equalityConstraints));
		}

		/// <summary>
		/// Transforms the primary &quot;less than&quot; inequalities in the &quot;greater than&quot; inequalities dual representation.
		/// </summary>
		/// <param name="coefficients">coefficients in the objective function</param>
		/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
		/// <param name="equalityConstraints">coefficients in the equalities</param>
		/// <param name="positivity">indicates positivity constraints</param>
		/// <returns>the matrix with ancillary conditions of the dual problem</returns>
		public double[,] DualInequal(double[] coefficients, double[,] inequalityConstraints, double[,] equalityConstraints, bool[] positivity)
	    {
			payUp();
            // With no variables marked positive the result has no rows.
            return (double[,])PrireTec.COM.InternalResources.COMConversions.JaggedToMultiMatrix(typeof(double), reference.dualInequal(coefficients, (double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double), inequalityConstraints), (double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double), equalityConstraints), positivity));
		}

		/// <summary>
		/// Transforms the primary &quot;less than&quot; inequalities in the &quot;greater than&quot; equations dual representation.
		/// </summary>
		/// <param name="coefficients">coefficients in the objective function</param>
		/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
		/// <param name="equalityConstraints">coefficients in the equalities</param>
		/// <param name="positivity">indicates positivity constraints</param>
		/// <returns>the matrix with ancillary equations of the dual problem</returns>
		public double[,] DualEqual(double[] coefficients, double[,] inequalityConstraints, double[,] equalityConstraints, bool[] positivity)
		{
			payUp();
            // With a null or empty positivity array the result has no rows.
            return (double[,])PrireTec.COM.InternalResources.COMConversions.JaggedToMultiMatrix(typeof(double), reference.dualEqual(coefficients, (double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double), inequalityConstraints), (double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double), equalityConstraints), positivity));
		}

		/// <summary>
		/// Computes the null integer matrix attempting to satisfy the LP needs of the
		/// dual problem.
		/// </summary>
		/// <param name="coefficients">coefficients in the objective function</param>
		/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
		/// <param name="equalityConstraints">coefficients in the equalities</param>
		/// <param name="positivity">indicates positivity constraints (defaults to demand negativity/positivity in all variables)</param>
		/// <returns>null integer matrix constituting the solution to the dual problem</returns>
		public double[] DualSolve(double[] coefficients, double[,] inequalityConstraints, double[,] equalityConstraints, bool[] positivity)
		{
			payUp();
            // Equality duals come back already folded into one signed value each.
            return reference.dualSolve(coefficients,(double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double),inequalityConstraints), (double[][])PrireTec.COM.InternalResources.COMConversions.MultiToJaggedMatrix(typeof(double),equalityConstraints),positivity);
		}
                      		
		/// <summary>
		/// Computes the objective function boundary sensitivity in terms of dual solution.
		/// </summary>
		/// <param name="dualSolution">solution of the dual problem</param>
		/// <param name="boundaryShifts">computed shitfs in the boundary conditions of the primary problem</param>
		/// <returns>the sensitivity of the objective function of the dual problem</returns>
		public double DualSensitivity(double[] dualSolution, double[] boundaryShifts)
		{
			payUp();
			return reference.dualSensitivity(dualSolution,boundaryShifts);
		}
    
		/// <summary>
		/// Member function responsible for refusing further calls once the quota of
		/// 600 method invocations has been used up.
		/// <para>The creditments counter is shared accross all <see cref="LinearProgramming"/> instances
		/// created in the current CLR instance. Yet every distinct CLR instance involves creation of
		/// a separate shared counter.</para>
		/// </summary>
		private void payUp()
		{
			// The counter is static, so all instances in one runtime share the 600 calls; once it
			// reaches 0, every later call throws.
			if(creditsLeft == 0) throw new LinearProgrammingDemoException("The demo version of the `LinearProgramming' class became unavailable after 600 method invocations. If you wish to pick up where you left off please restart this Common Language Runtime instance.");
			else creditsLeft--;
		}
	}
}
