using System;

namespace PrireTec.COM.Math.Optimization.LinearProgramming
{
	public partial class LinearProgramming
	{
		private partial class LinearProgrammingImplementation
		{
			/// <summary>
			/// Entries within this distance of zero count as zero when the simplex picks pivots.
			/// </summary>
			private const double EPS = 0.000001;

			/// <summary>
			/// Two-phase simplex method on the tableau built by multiLinearSimplex.
			/// <para>Row 0 is the objective, which is maximised; rows 1..m are the constraints,
			/// first m1 of the "&lt;=" kind, then m2 of the "&gt;=" kind, then m3 equalities; row
			/// m+1 is the auxiliary objective of phase one. Column 0 holds the constants (all
			/// non-negative), columns 1..n the variables: each row reads
			/// basic = a[i][0] + sum(a[i][k] * x_k).</para>
			/// </summary>
			/// <param name="a">simplex tableau of m+2 rows and n+1 columns</param>
			/// <param name="m">number of constraints</param>
			/// <param name="n">number of variables</param>
			/// <param name="m1">number of "&lt;=" constraints</param>
			/// <param name="m2">number of "&gt;=" constraints</param>
			/// <param name="m3">number of equalities</param>
			/// <param name="izrov">receives, for each column, the number of the non-basic variable standing there</param>
			/// <param name="iposv">receives, for row j+1, the number of the basic variable; numbers above n are slack or artificial variables</param>
			/// <returns>0 for a finite optimum, 1 for an unbounded objective, -1 when no point satisfies the constraints</returns>
			private int simplx(double[][] a, int m, int n, int m1, int m2, int m3, int[] izrov, int[] iposv)
			{
				// l1 lists the columns that may still enter the basis; l3 flags the "&gt;="
				// rows whose basic variable is still the artificial one.
				int[] l1 = new int[n];
				bool[] l3 = new bool[m2];
				int nl1 = n;
				int i, k, ip, kp;
				Simp1Params pivot;

				for (k = 1; k <= n; k++)
				{
					l1[k - 1] = k;
					izrov[k - 1] = k;
				}
				for (i = 1; i <= m; i++) iposv[i - 1] = n + i;

				if (m2 + m3 > 0)
				{
					for (i = 0; i < m2; i++) l3[i] = true;
					// The auxiliary objective is minus the sum of the artificial variables.
					for (k = 0; k <= n; k++)
					{
						double sum = 0.0;
						for (i = m1 + 1; i <= m; i++) sum += a[i][k];
						a[m + 1][k] = -sum;
					}

					for (; ; )
					{
						pivot = simp1(a, m + 1, l1, nl1, 0);
						ip = 0;
						kp = pivot.kp;
						if (pivot.bmax <= EPS && a[m + 1][0] < -EPS) return -1;
						if (pivot.bmax <= EPS)
						{
							// Phase one ended feasible: artificial variables of equalities still
							// basic at zero are pivoted out where their row allows it.
							for (i = m1 + m2 + 1; i <= m && ip == 0; i++)
							{
								if (iposv[i - 1] != n + i) continue;
								pivot = simp1(a, i, l1, nl1, 1);
								if (System.Math.Abs(pivot.bmax) > EPS)
								{
									ip = i;
									kp = pivot.kp;
								}
							}
							if (ip == 0) break;
						}
						else
						{
							ip = simp2(a, m, n, kp);
							if (ip == 0) return -1;
						}

						exchange(a, m + 1, n, ip, kp);
						if (iposv[ip - 1] >= n + m1 + m2 + 1)
						{
							// An artificial variable of an equality left the basis: it never
							// returns.
							nl1--;
							for (int is1 = Array.IndexOf(l1, kp, 0, nl1 + 1); is1 < nl1; is1++) l1[is1] = l1[is1 + 1];
						}
						else
						{
							int kh = iposv[ip - 1] - m1 - n;
							if (kh >= 1 && l3[kh - 1])
							{
								// The artificial variable of a "&gt;=" row left for the first
								// time: its column becomes that of the row's surplus variable.
								l3[kh - 1] = false;
								a[m + 1][kp] += 1.0;
								for (i = 0; i <= m + 1; i++) a[i][kp] = -a[i][kp];
							}
						}
						swapLabels(izrov, iposv, ip, kp);
					}

					// Rows whose artificial variable is still basic (at zero) now express the
					// surplus variable, which is minus the row.
					for (i = m1 + 1; i <= m1 + m2; i++)
						if (l3[i - m1 - 1])
							for (k = 0; k <= n; k++) a[i][k] = -a[i][k];
				}

				// Phase two: the original objective.
				for (; ; )
				{
					pivot = simp1(a, 0, l1, nl1, 0);
					if (pivot.bmax <= EPS) return 0;
					ip = simp2(a, m, n, pivot.kp);
					if (ip == 0) return 1;
					exchange(a, m, n, ip, pivot.kp);
					swapLabels(izrov, iposv, ip, pivot.kp);
				}
			}

			/// <summary>
			/// Exchanges the basic variable of row ip with the non-basic variable of column kp,
			/// updating rows 0..lastRow.
			/// </summary>
			private void exchange(double[][] a, int lastRow, int n, int ip, int kp)
			{
				double piv = 1.0 / a[ip][kp];
				for (int i = 0; i <= lastRow; i++)
				{
					if (i == ip) continue;
					a[i][kp] *= piv;
					for (int k = 0; k <= n; k++)
						if (k != kp) a[i][k] -= a[ip][k] * a[i][kp];
				}
				for (int k = 0; k <= n; k++)
					if (k != kp) a[ip][k] *= -piv;
				a[ip][kp] = piv;
			}

			private void swapLabels(int[] izrov, int[] iposv, int ip, int kp)
			{
				int label = izrov[kp - 1];
				izrov[kp - 1] = iposv[ip - 1];
				iposv[ip - 1] = label;
			}

			/// <summary>
			/// Solves the shifted problem: objective coefficient i becomes
			/// coefficients[i]*(100 + perCoeff[i])/100, and the free term of inequality (equality)
			/// row r grows by ineqShift[r] (equaShift[r]). The caller's arrays are not changed.
			/// </summary>
			/// <param name="extremumType">type of requested optimum</param>
			/// <param name="coefficients">coefficients in the objective function</param>
			/// <param name="inequalityConstraints">coefficiengs in the inequalities</param>
			/// <param name="equalityConstraints">coefficients in the equalities</param>
			/// <param name="perCoeff">percentage shifts of the coefficients in the objective</param>
			/// <param name="ineqShift">value of shift of the inequalities</param>
			/// <param name="equaShift">value of shift of the equalities</param>
			/// <returns>the solution of the shifted problem</returns>
			virtual public double[] scenarioAnalysisCor(ExtremumTypes extremumType, double[] coefficients, double[][] inequalityConstraints, double[][] equalityConstraints, double[] perCoeff, double[] ineqShift, double[] equaShift)
			{
				int N = coefficients.Length;
				double[] coefficientsNew = new double[N];

				for (int i = 0; i < N; i++)
				{
					coefficientsNew[i] = coefficients[i] * (100.0 + perCoeff[i]) / 100.0;
				}

				return multiLinearSimplex(extremumType, coefficientsNew, shiftFreeTerms(inequalityConstraints, ineqShift, N), shiftFreeTerms(equalityConstraints, equaShift, N));
			}

			/// <summary>
			/// Copies the rows, adding shifts[r] to the free term (index N) of row r.
			/// </summary>
			private double[][] shiftFreeTerms(double[][] constraints, double[] shifts, int N)
			{
				if (constraints == null) return null;

				double[][] shifted = new double[constraints.Length][];
				for (int r = 0; r < constraints.Length; r++)
				{
					shifted[r] = (double[])constraints[r].Clone();
					shifted[r][N] = shifted[r][N] + shifts[r];
				}

				return shifted;
			}
		}
	}
}
