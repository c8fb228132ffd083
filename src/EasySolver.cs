/*
 * Wraps one-dimensional and multi-dimensional optimizers behind one COM-visible class whose every
 * public method except the constructor spends one credit from a process-wide counter and then
 * forwards to a private implementation object that holds all settings and results. The function
 * must be set first: setFunction reads its interfaces to decide dimension and differentiability,
 * and solve picks an algorithm from those flags, the local/global choice and whether any linear
 * constraints exist. Constraints are collected in lists and turned into a LinearConstraints
 * snapshot only when needed, cached until a constraint or the function changes. Results and the
 * method name can be read only after a solve has completed. Lazily created proxies pass each call
 * unchanged to the library solvers.
 */
using System;
using PrireTec.COM.Math.Optimization.UniDimensional;
using PrireTec.COM.Math.Optimization.MultiDimensional;
using System.Collections;
using System.Runtime.InteropServices;
using PrireTec.COM.InternalResources;

namespace PrireTec.COM.Math.Optimization
{
	
	/// <summary>
	/// ClassInterfaceType.None stops COM from generating a class interface, so COM clients reach
	/// these methods only through the implemented COM_EasySolver interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class EasySolver: COM_EasySolver
	{
    

		/// <summary>
		/// Each EasySolver owns its own implementation, so settings, constraints and results are
		/// per instance, while the credit counter below is shared by all instances.
		/// </summary>
		private EasySolverImplementation reference = null;
		public EasySolver() 
		{
			reference = new EasySolverImplementation();
		}

		public bool IsMultiDimensional()
		{
			// The credit is spent before forwarding, so a call that then throws, for example
			// because no function is set yet, still uses up one credit.
			payUp();
			return reference.isMultiDimensional();
		}

		public bool IsUniDimensional()
		{
			payUp();
			return reference.isUniDimensional();
		}

		public bool IsDifferentiable()
		{
			payUp();
			return reference.isDifferentiable();
		}

		public bool IsFunctionSet()
		{
			payUp();
			return reference.isFunctionSet();
		}

		/// <summary>
		/// SetLocal and SetGlobal write the same flag, so SetLocal(true) has the same effect as
		/// SetGlobal(false), and the later call wins.
		/// </summary>
		public void SetLocal(bool local)
		{
			payUp();
			reference.setLocal(local);
		}

		public bool IsLocal()
		{
			payUp();
			return reference.isLocal();
		}

		public void SetGlobal(bool global)
		{
			payUp();
			reference.setGlobal(global);
		}

		public bool IsGlobal()
		{
			payUp();
			return reference.isGlobal();
		}

		public void SetFunction(Function instanceOfFunction)
		{
			payUp();
			reference.setFunction(instanceOfFunction);
		}

		public Function GetFunction()
		{
			payUp();
			return reference.getFunction();
		}

		public void SetExtremumType(ExtremumTypes extremumType)
		{
			payUp();
			reference.setExtremumType(extremumType);
		}

		public ExtremumTypes GetExtremumType()
		{
			payUp();
			return reference.getExtremumType();
		}

		/// <summary>
		/// These bounds are read only by the global one-dimensional searches in Solve; local and
		/// multi-dimensional solving ignore them.
		/// </summary>
		public void SetConstraints(double lowerBound, double upperBound)
		{
			payUp();
			reference.setConstraints(lowerBound, upperBound);
		}

		public double GetLowerBound()
		{
			payUp();
			return reference.getLowerBound();
		}

		public double GetUpperBound()
		{
			payUp();
			return reference.getUpperBound();
		}

		/// <summary>
		/// Inequalities and bounds apply only to multi-dimensional problems; in Solve their
		/// presence forces the constrained method and overrides the local/global choice.
		/// </summary>
		public void AddGreaterThanInequality(double[] coefficients, double greaterThanValue)
		{
			payUp();
			reference.addGreaterThanInequality(coefficients, greaterThanValue);
		}

		public void AddLessThanInequality(double[] coefficients, double lessThanValue)
		{
			payUp();
			reference.addLessThanInequality(coefficients, lessThanValue);
		}

		public void AddEqualityConstraint(double[] coefficients, double equalToValue)
		{
			payUp();
			reference.addEqualityConstraint(coefficients, equalToValue);
		}

		public void AddLowerBoundConstraint(int variableIndex, double greaterThanValue)
		{
			payUp();
			reference.addLowerBoundConstraint(variableIndex, greaterThanValue);
		}

		public void AddUpperBoundConstraint(int variableIndex, double lessThanValue)
		{
			payUp();
			reference.addUpperBoundConstraint(variableIndex, lessThanValue);
		}

		public void RemoveAllConstraints()
		{
			payUp();
			reference.removeAllConstraints();
		}

		public void SetTolerance(double tolerance)
		{
			payUp();
			reference.setTolerance(tolerance);
		}

		public double GetTolerance()
		{
			payUp();
			return reference.getTolerance();
		}

		public void SetMaxIterations(int maxIterations)
		{
			payUp();
			reference.setMaxIterations(maxIterations);
		}

		public int GetMaxIterations()
		{
			payUp();
			return reference.getMaxIterations();
		}

		public void SetNoSubIntervals(int noSubIntervals)
		{
			payUp();
			reference.setNoSubIntervals(noSubIntervals);
		}

		public int GetNoSubIntervals()
		{
			payUp();
			return reference.getNoSubIntervals();
		}

		/// <summary>
		/// The scalar overload feeds only the local one-dimensional searches; the array overload is
		/// the start point for every multi-dimensional method.
		/// </summary>
		public void SetInitialPoint(double initialPoint)
		{
			payUp();
			reference.setInitialPoint(initialPoint);
		}

		public double GetUniDimensionalInitialPoint()
		{
			payUp();
			return reference.getUniDimensionalInitialPoint();
		}

		public void SetInitialPoint(double[] initialPoint)
		{
			payUp();
			reference.setInitialPoint(initialPoint);
		}

		public double[] GetMultiDimensionalInitialPoint()
		{
			payUp();
			return reference.getMultiDimensionalInitialPoint();
		}

		/// <summary>
		/// Runs the algorithm chosen by the implementation; if it throws, earlier results stay
		/// readable because the calculated flag is set only on success.
		/// </summary>
		public void Solve()
		{
			payUp();
			reference.solve();
		}

		public string GetMethodUsed()
		{
			payUp();
			return reference.getMethodUsed();
		}

		public bool IsSolutionCalculated()
		{
			payUp();
			return reference.isSolutionCalculated();
		}

		public double GetUniDimensionalSolution()
		{
			payUp();
			return reference.getUniDimensionalSolution();
		}

		public double[] GetMultiDimensionalSolution()
		{
			payUp();
			return reference.getMultiDimensionalSolution();
		}

		public double GetValueAtExtremum()
		{
			payUp();
			return reference.getValueAtExtremum();
		}

		private void payUp()
		{
			// The check runs before the decrement, so exactly 3700 calls succeed; call 3701 finds
			// 0 and throws, and every later call throws too because the counter no longer changes.
			if (creditsLeft == 0)
				throw new EasySolverDemoException("The demo version of the `EasySolver' class became unavailable after 3700 method invocations. If you wish to pick up where you left off please restart this Common Language Runtime instance.");
			creditsLeft--;
		}

		/// <summary>
		/// Static, so the budget is shared by every EasySolver in the process and is restored only
		/// when the type is loaded again.
		/// </summary>
		private static int creditsLeft = 3700;
		
		/// <summary>
		/// Holds all solver settings, the constraint lists and the last result, and implements the
		/// dispatch in solve; the outer class only meters and forwards.
		/// </summary>
		private class EasySolverImplementation
		{
      
			/// <summary>
			/// Only valid while linearConstraintCacheUpToDate is true; each constraint change and
			/// setFunction clear that flag so the next read rebuilds it.
			/// </summary>
			private LinearConstraints cachedLinearConstraints;
			private bool global = false;
			private Function function = null;
			/// <summary>
			/// Defaults: maximize, tolerance 1e-5, at most 300 iterations, used by every solve
			/// unless changed.
			/// </summary>
			private ExtremumTypes extremumType = ExtremumTypes.MAXIMUM;
			private double tolerance = 0.00001;
			private int maxIterations = 300;
			/// <summary>
			/// double.MinValue is the most negative finite double, so by default the global
			/// one-dimensional search range spans all finite numbers.
			/// </summary>
			private double lowerBound = double.MinValue;
			private double upperBound = double.MaxValue;
			/// <summary>
			/// solve passes this value minus one to the global searches, so the default 100 reaches
			/// the library as 99.
			/// </summary>
			private int noSubIntervals = 100;
			private double uniDimensionalInitialPoint = 0;
			private double[] multiDimensionalInitialPoint = null;
			private bool linearConstraintCacheUpToDate = false;
			/// <summary>
			/// Parallel lists: entry i of the coefficients list (a double[]) belongs with entry i
			/// of the constants list (a boxed double), meaning coefficients·x &gt;= constant.
			/// </summary>
			private ArrayList generalConstraintCoefficients = new ArrayList();
			private ArrayList generalConstraintConstants = new ArrayList();
			/// <summary>
			/// Maps variable index to a lower bound. SortedList.Add throws ArgumentException on a
			/// duplicate key, so a second lower bound on the same variable fails.
			/// </summary>
			private SortedList simpleConstraints = new SortedList();
			/// <summary>
			/// Maps variable index to an upper bound; LinearConstraints later turns each entry into
			/// a general row, since the solver takes only lower bounds as simple bounds.
			/// </summary>
			private SortedList upperBoundConstraints = new SortedList();
			private MultiDimensionalSolverProxy multiDimensionalInstance = null;
			private UniDimensionalSolverProxy uniDimensionalInstance = null;
			private bool multiDimensional = false;
			private bool differentiable = false;
			/// <summary>
			/// NaN until the first one-dimensional solve stores a result.
			/// </summary>
			private double uniDimensionalSolution = double.NaN;
			private double[] multiDimensionalSolution = null;
			private double valueAtExtremum = double.NaN;
			private bool functionSet = false;
			private bool solutionCalculated = false;
			private BracketingAlgorithm derivBracketingAlgorithm = null;
			private LocateAlgorithm derivLocateAlgorithm = null;
			private BracketingAlgorithm bracketingAlgorithm = null;
			private LocateAlgorithm locateAlgorithm = null;
			/// <summary>
			/// Written by solve just before the chosen solver is called, so it holds the name of
			/// the latest attempted method.
			/// </summary>
			private string methodUsed = null;
			public EasySolverImplementation()
			{
        
        
			}

			public bool isMultiDimensional()
			{
				// Throws EasySolverException when no function has been set, since dimension and
				// differentiability come only from setFunction.
				requireFunctionSet();
				return multiDimensional;
			}

			public bool isUniDimensional()
			{
				requireFunctionSet();
				return !multiDimensional;
			}

			public bool isDifferentiable()
			{
				requireFunctionSet();
				return differentiable;
			}

			public double getUniDimensionalSolution()
			{
				// Guards result reads so callers get a message explaining what step is missing
				// instead of the NaN or null defaults.
				requireSolutionCalculated();
				return uniDimensionalSolution;
			}

			public double[] getMultiDimensionalSolution()
			{
				requireSolutionCalculated();
				return multiDimensionalSolution;
			}

			public double getValueAtExtremum()
			{
				requireSolutionCalculated();
				return valueAtExtremum;
			}

			public bool isFunctionSet()
			{
				return functionSet;
			}

			public bool isSolutionCalculated()
			{
				return solutionCalculated;
			}

			public string getMethodUsed()
			{
				requireSolutionCalculated();
				return methodUsed;
			}

			/// <summary>
			/// Local is simply the negation of global; there is no separate local flag.
			/// </summary>
			public void setLocal(bool local)
			{
				global = !local;
			}

			public bool isLocal()
			{
				return !global;
			}

			public void setGlobal(bool global) 
			{
				this.global = global;
			}

			public bool isGlobal()
			{
				return global;
			}

			public void setFunction(Function f)
			{
				// A null function is rejected before any state changes.
				if (f == null)
					throw new EasySolverException("You cannot set the function to a null reference (`null'). Please provide an instance of a class, which implements either the `UniDimensionalFunction' or the `MultiDimensionalFunction' interface.");
				// UniDimensionalFunction is tested first, so an object implementing both
				// interfaces is treated as one-dimensional. Differentiability comes only from also
				// implementing Derivative or Gradient.
				if (f is UniDimensionalFunction)
				{
					multiDimensional = false;
					differentiable = (f is Derivative);
					getUniDimensionalInstance().setFunction((UniDimensionalFunction)f);
				} 
				else if (f is MultiDimensionalFunction)
				{
					multiDimensional = true;
					differentiable = (f is Gradient);
					getMultiDimensionalInstance().setFunction((MultiDimensionalFunction)f);
				} 
				else throw new System.ArgumentException("Your function instance implements neither the `UniDimensionalFunction' nor the `MultiDimensionalFunction' interface.");
                // Setting a new function discards the old result, so results of one function can't
                // be read as if they belonged to the next.
                functionSet = true;
                function = f;
                solutionCalculated = false;
				// The upper-bound rows are sized by the function's dimension count.
				setLinearConstraintCacheUpToDate(false);
			}

			public Function getFunction()
			{
				requireFunctionSet();
				return function;
			}

			/// <summary>
			/// These setters leave solutionCalculated alone; a previous result stays readable until
			/// the next solve.
			/// </summary>
			public void setExtremumType(ExtremumTypes extremumType)
			{
				this.extremumType = extremumType;
			}

			public ExtremumTypes getExtremumType()
			{
				return extremumType;
			}

			public void setTolerance(double tolerance)
			{
				this.tolerance = tolerance;
			}

			public double getTolerance()
			{
				return tolerance;
			}

			public void setMaxIterations(int maxIterations)
			{
				this.maxIterations = maxIterations;
			}

			public int getMaxIterations()
			{
				return maxIterations;
			}

			public void setConstraints(double lowerBound, double upperBound)
			{
				this.lowerBound = lowerBound;
				this.upperBound = upperBound;
			}

			public double getLowerBound()
			{
				return lowerBound;
			}

			public double getUpperBound()
			{
				return upperBound;
			}

			/// <summary>
			/// Records coefficients·x &gt;= greaterThanValue. A row with exactly one nonzero,
			/// positive coefficient becomes a simple lower bound: [0, 2, 0] &gt;= 6 gives
			/// addLowerBoundConstraint(1, 3). An all-zero row with value 0 always holds and is
			/// dropped. An all-zero row with any other value, a single negative coefficient, or
			/// several nonzeros stays a general row. General rows are stored as the caller's array
			/// reference.
			/// </summary>
			public void addGreaterThanInequality(double[] coefficients, double greaterThanValue)
			{
				if (coefficients == null || coefficients.Length ==0 )
					throw new System.ArgumentException("The array of coefficients must contain at least one element");
				setLinearConstraintCacheUpToDate(false);
				int numberOfNonzeroCoefficients = 0;
				int oneIndex = -1;
				int i;
				for (i = 0; i < coefficients.Length; i++)
					if (coefficients[i] != 0)
					{
						numberOfNonzeroCoefficients++;
						if (oneIndex<0)
							oneIndex = i;
					}
				// Dividing by a negative coefficient would flip the inequality, so the
				// single-variable shortcut is limited to a positive coefficient.
				bool trivialConstraint = (numberOfNonzeroCoefficients == 0);
				if (trivialConstraint)
					trivialConstraint = (greaterThanValue == 0);
				if (!trivialConstraint)
					if (numberOfNonzeroCoefficients == 1 && coefficients[oneIndex] > 0)
						addLowerBoundConstraint(oneIndex, greaterThanValue / coefficients[oneIndex]);
					else 
					{
						generalConstraintCoefficients.Add(coefficients);
						generalConstraintConstants.Add(greaterThanValue);
					}
			}

			/// <summary>
			/// Rewrites a·x &lt;= b as (-a)·x &gt;= -b into a new array, leaving the caller's array
			/// unchanged. For example, [1, 0] &lt;= 4 becomes [-1, 0] &gt;= -4, which stays a
			/// general row because its only coefficient is negative.
			/// </summary>
			public void addLessThanInequality(double[] coefficients, double lessThanValue)
			{
				if (coefficients == null || coefficients.Length ==0 )
					throw new System.ArgumentException("The array of coefficients must contain at least one element");
				setLinearConstraintCacheUpToDate(false);
				double[] negatedCoefficients = new Double[coefficients.Length];
				for (int i = 0; i < negatedCoefficients.Length; i++)
					negatedCoefficients[i] = -coefficients[i];
				addGreaterThanInequality(negatedCoefficients, -lessThanValue);
			}

			/// <summary>
			/// An equality becomes two inequalities. [3] = 6 adds the simple bound x0 &gt;= 2 and
			/// the general row [-3] &gt;= -6.
			/// </summary>
			public void addEqualityConstraint(double[] coefficients, double equalToValue)
			{
				addGreaterThanInequality(coefficients, equalToValue);
				addLessThanInequality(coefficients, equalToValue);
			}

			/// <summary>
			/// The index is not checked against the function's dimension here; a repeated index
			/// throws from SortedList.Add.
			/// </summary>
			public void addLowerBoundConstraint(int variableIndex, double greaterThanValue)
			{
				setLinearConstraintCacheUpToDate(false);
				simpleConstraints.Add(variableIndex, greaterThanValue);
			}

			public void addUpperBoundConstraint(int variableIndex, double lessThanValue)
			{
				setLinearConstraintCacheUpToDate(false);
				upperBoundConstraints.Add(variableIndex, lessThanValue);
			}

			/// <summary>
			/// Clears every kind of linear constraint but not the bounds set by setConstraints,
			/// which belong to the one-dimensional global search.
			/// </summary>
			public void removeAllConstraints()
			{
				setLinearConstraintCacheUpToDate(false);
				generalConstraintCoefficients.Clear();
				generalConstraintConstants.Clear();
				simpleConstraints.Clear();
				upperBoundConstraints.Clear();
			}

			public void setNoSubIntervals(int noSubIntervals)
			{
				this.noSubIntervals = noSubIntervals;
			}

			public int getNoSubIntervals()
			{
				return noSubIntervals;
			}

			public void setInitialPoint(double initialPoint)
			{
				// NaN and the infinities are rejected; every finite double is accepted.
				if (double.IsNaN(initialPoint) || double.IsInfinity(initialPoint))
					throw new System.ArgumentException("Invalid initial point, must be a valid rational number.");
				uniDimensionalInitialPoint = initialPoint;
			}

			public double getUniDimensionalInitialPoint()
			{
				return uniDimensionalInitialPoint;
			}

			public void setInitialPoint(double[] initialPoint)
			{
				// The array is kept by reference and its length is not compared with the
				// function's dimension.
				if (initialPoint == null || initialPoint.Length == 0 )
					throw new System.ArgumentException("Initial point cannot be `null'.");
				multiDimensionalInitialPoint = initialPoint;
			}

			public double[] getMultiDimensionalInitialPoint()
			{
				// With no stored start point, a fresh all-zero vector of the function's dimension
				// is returned each time and not kept. This needs a multi-dimensional function;
				// with no function set the check throws the not-set error first.
				if (multiDimensionalInitialPoint == null)
				{
					requireMultiDimensionalFunctionSet();
					int nDim = getNoFunctionDimensions();
					double[] ret = new double[nDim];
					for (int i = 0; i < ret.Length; i++)
						ret[i] = 0;
					return ret;
				}
				return multiDimensionalInitialPoint;
			}

			public void solve()
			{
				// One-dimensional problems use local/global and differentiability only;
				// constraints are not read on that path.
				requireFunctionSet();
				if (isUniDimensional())
				{
					double solution;
					if (isLocal() && isDifferentiable())
					{
						methodUsed = "UniDimensional.SeekNextExtremeDeriv";
						solution = getUniDimensionalInstance().seekNextExtremeDeriv(
						extremumType, getUniDimensionalInitialPoint(), tolerance, maxIterations);
					} 
					else if (isLocal() && !isDifferentiable())
					{
						methodUsed = "UniDimensional.SeekNextExtreme";
						solution = getUniDimensionalInstance().seekNextExtreme(extremumType,
							getUniDimensionalInitialPoint(), tolerance, maxIterations);
					}
					else if (isGlobal() && isDifferentiable())
					{
						methodUsed = "UniDimensional.GlobalExtremeDeriv";
						// The global search runs over [lowerBound, upperBound] with noSubIntervals
						// - 1 passed as the subinterval count.
						solution = getUniDimensionalInstance().globalExtremeDeriv(extremumType,
							lowerBound, upperBound, noSubIntervals - 1,
							tolerance, maxIterations);
					}
					else
					{
						methodUsed = "UniDimensional.GlobalExtreme";
						solution = getUniDimensionalInstance().globalExtreme(extremumType,
							lowerBound, upperBound, noSubIntervals - 1,
							tolerance, maxIterations);
					}
					
					setUniDimensionalSolution(solution);
				}
				else 
				{
					double[] solution;
					// Building the snapshot here needs the function's dimension for the
					// upper-bound rows. Constraints take priority, so the local/global choice and
					// maxIterations are not used for constrained problems.
					if (isConstrained())
					{
						// We have to use the MultiDimensional.LinearConstraintRosen() method.

						if (!isDifferentiable())
							throw new System.ArgumentException("The given function is not differentiable. Currently, you can only solve linearly constrained problems for functions, which are differentiable. Please contact us on the online forum at http://vendor-forum.example/support for technical support.");
						methodUsed = "MultiDimensional.LinearConstraintRosen";
						LinearConstraints constraints = getLinearConstraints();
						solution = getMultiDimensionalInstance().linearConstraintRosen(extremumType,
							getMultiDimensionalInitialPoint(), constraints.getGeneralCoefficients(),
							constraints.getGeneralConstants(), constraints.getSimpleIndices(), constraints.getSimpleLowerBounds(),
							tolerance);
					} 
					else if (isLocal() && isDifferentiable())
					{
						// We have to use the MultiDimensional.DerivFletcherReeves() method.
						methodUsed = "MultiDimensional.DerivFletcherReeves";
						// The same tolerance is passed as minimum distance, tolerance and
						// fractional tolerance, with the fixed bracketing parameter 1.5.
						solution = getMultiDimensionalInstance().derivFletcherReeves(extremumType,
							getMultiDimensionalInitialPoint(), getDerivBracketingAlgorithm(),
							getDerivLocateAlgorithm(), tolerance, getDerivBracketingAlgorithmParameter(),
							tolerance, maxIterations, tolerance);
					}
					else if (isLocal() && !isDifferentiable())
					{
						// We have to use the MultiDimensional.NelderMead() method.
						methodUsed = "MultiDimensional.NelderMead";
						solution = getMultiDimensionalInstance().nelderMead(extremumType,
							getMultiDimensionalInitialPoint(), tolerance);
					}
					else if (isGlobal() && !isDifferentiable())
					{
						// We have to use the GlobalAnnealing method with a fixed search radius.
						methodUsed = "MultiDimensional.GlobalAnnealing";
						// Literal arguments map to annealing steps 100, initial temperature 10,
						// alpha 3, radius 1000 and 25 step iterations, per the proxy's parameter
						// names.
						solution = getMultiDimensionalInstance().globalAnnealing(extremumType,
							getMultiDimensionalInitialPoint(), 100, 10, 3, 1000,
							tolerance, 25);
					}
					else
					{
						// We have to use the GlobalAnnealing method with the Fletcher-Reeves annealing algorithm.
						methodUsed = "MultiDimensional.GlobalAnnealing";
						// Reached only for global search with a differentiable function; the
						// annealing runs Fletcher-Reeves line searches with the shared derivative
						// bracketing and locate objects.
						solution = getMultiDimensionalInstance().globalAnnealing(extremumType,
							getMultiDimensionalInitialPoint(), 100, 10, 3, 
							getDerivBracketingAlgorithm(),
							getDerivLocateAlgorithm(), tolerance, getDerivBracketingAlgorithmParameter(),
							tolerance, maxIterations, tolerance, AnnealingAlgorithmTypes.FLETCHER_REEVES);
					}
					// valueAtExtremum is computed from the stored solution inside this call;
					// solutionCalculated becomes true only after it returns.
					setMultiDimensionalSolution(solution);
				}
				solutionCalculated = true;
			}

			/// <summary>
			/// The proxy, and with it the library solver, is created on first use and reused for
			/// the life of this object.
			/// </summary>
			private UniDimensionalSolverProxy getUniDimensionalInstance()
			{
				if (uniDimensionalInstance == null)
                uniDimensionalInstance = createUniDimensionalSolverInstance();
				return uniDimensionalInstance;
			}

			private MultiDimensionalSolverProxy getMultiDimensionalInstance()
			{
				if (multiDimensionalInstance == null)
                multiDimensionalInstance = createMultiDimensionalSolverInstance();
				return multiDimensionalInstance;
			}

			/// <summary>
			/// Created once and shared by every derivative-based solve of this object.
			/// </summary>
			private BracketingAlgorithm getDerivBracketingAlgorithm()
			{
				if (derivBracketingAlgorithm == null)
					derivBracketingAlgorithm = new AccelDerivBracketing();
				return derivBracketingAlgorithm;
			}

			private double getDerivBracketingAlgorithmParameter()
			{
				return 1.5;
			}

			private LocateAlgorithm getDerivLocateAlgorithm()
			{
				if (derivLocateAlgorithm == null)
					derivLocateAlgorithm = new CubicDerivLocate();
				return derivLocateAlgorithm;
			}

			private int getNoFunctionDimensions()
			{
				try
				{
					// Any failure yields 0, including a one-dimensional function, where the cast
					// throws, and a null function, where the call throws.
					return ((MultiDimensionalFunction)function).GetNoDimensions();
				}
				catch (Exception e) {return 0;}
			}

			/// <summary>
			/// The solution is stored first. If evaluating the function throws, the exception is
			/// swallowed and valueAtExtremum is NaN, as before the first success.
			/// </summary>
			private void setUniDimensionalSolution(double solution)
			{
				uniDimensionalSolution = solution;
				try
				{
					valueAtExtremum = ((UniDimensionalFunction)function).GetValueAt(solution);
				}
				catch (Exception e) {valueAtExtremum = double.NaN;}
			}

			/// <summary>
			/// Same handling as the one-dimensional version, evaluating the function with
			/// GetValueAtVector.
			/// </summary>
			private void setMultiDimensionalSolution(double[] solution)
			{
				multiDimensionalSolution = solution;
				try
				{
					valueAtExtremum = ((MultiDimensionalFunction)function).GetValueAtVector(solution);
				}
				catch (Exception e) {valueAtExtremum = double.NaN;}
			}

			private void requireSolutionCalculated()
			{
				if (!isSolutionCalculated())
					throw getNotCalculatedYetException();
			}

			private void requireFunctionSet()
			{
				if (!isFunctionSet())
					throw new EasySolverException("The function is not set. Please call the `setFunction' method in order to set the function.");
			}

			private void requireMultiDimensionalFunctionSet()
			{
				// isMultiDimensional first requires a function, so with none set this throws the
				// not-set message rather than the one below.
				if (!isMultiDimensional())
					throw new EasySolverException("The set function is not multi-dimensional.");
			}
			private bool isLinearConstraintCacheUpToDate()
			{
				return linearConstraintCacheUpToDate;
			}

			private void setLinearConstraintCacheUpToDate(bool isUpToDate)
			{
				linearConstraintCacheUpToDate = isUpToDate;
			}

			private bool isConstrained()
			{
				return (!getLinearConstraints().isEmpty());
			}

			/// <summary>
			/// Rebuilds the snapshot only when stale and marks it fresh afterwards, so repeated
			/// solves with unchanged constraints reuse the same arrays.
			/// </summary>
			private LinearConstraints getLinearConstraints()
			{
				if (!isLinearConstraintCacheUpToDate())
					cachedLinearConstraints = new LinearConstraints(generalConstraintCoefficients, generalConstraintConstants,
						simpleConstraints, upperBoundConstraints, getNoFunctionDimensions());
				setLinearConstraintCacheUpToDate(true);
				return cachedLinearConstraints;
			}

			private EasySolverException getNotCalculatedYetException()
			{
				string message = "The solution has not yet been calculated.";
				// The hint names setFunction as well when no function is set, because solve would
				// fail without one.
				if (isFunctionSet())
					message += " Please run the `solve' method first.";
				else
					message += " Please set the function by calling the `setFunction' method and then call the `solve' method.";
				return new EasySolverException(message);
			}

			private UniDimensionalSolverProxy createUniDimensionalSolverInstance()
			{
				// Any construction failure is wrapped in ReferencedServiceException with the
				// original as its inner exception.
				try 
				{ 
					return new UniDimensionalSolverProxy();
				}
					catch (Exception e)
					{
						throw new ReferencedServiceException("Exception caught while instantiating the UniDimensionalSolver class. Nested exception is: ", e);
					}
			}

			private MultiDimensionalSolverProxy createMultiDimensionalSolverInstance()
			{
				try 
				{ 
					return new MultiDimensionalSolverProxy();
				}
					catch (Exception e)
					{
						throw new ReferencedServiceException("Exception caught while instantiating the MultiDimensionalSolver class. Nested exception is: ", e);
					}
			}

			
				
			/// <summary>
			/// Passes each call unchanged to one library UniDimensionalSolver created in the
			/// constructor.
			/// </summary>
			private class UniDimensionalSolverProxy
			{
				private UniDimensionalSolver reference = null;
				public UniDimensionalSolverProxy()
				{
					reference = new UniDimensionalSolver();
				}

				public UniDimensionalSolverProxy(UniDimensionalFunction instanceOfUniDimensionalFunction)
				{
					reference = new UniDimensionalSolver(instanceOfUniDimensionalFunction);
				}

				public void setFunction(UniDimensionalFunction instanceOfUniDimensionalFunction)
				{
					reference.SetFunction(instanceOfUniDimensionalFunction);
				}

				public double seekExtremeValueUnidir(double initialPoint, BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations)
				{
					return reference.SeekExtremeValueUnidir(initialPoint, bracketingAlgorithm, locateAlgorithm, minDistance, bracketingParameter, tolerance, maxIterations);
				}

				public Extremum seekExtremeUnidir(double initialPoint, BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations)
				{
					return reference.SeekExtremeUnidir(initialPoint, bracketingAlgorithm, locateAlgorithm, minDistance, bracketingParameter, tolerance, maxIterations);
				}

				public double seekExtremeBidir(double initialPoint, BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations)
				{
					return reference.SeekExtremeBidir(initialPoint, bracketingAlgorithm, locateAlgorithm, minDistance, bracketingParameter, tolerance, maxIterations);
				}

				public double seekNextExtreme(ExtremumTypes extremumType, double initialPoint, double tolerance, int maxIterations)
				{
					return reference.SeekNextExtreme(extremumType, initialPoint, tolerance, maxIterations);
				}

				public double seekNextExtreme(ExtremumTypes extremumType, double initialPoint, double tolerance, BracketingAlgorithm[] bracketingAlgorithm, LocateAlgorithm[] locateAlgorithm, int maxIterations)
				{
					return reference.SeekNextExtreme(extremumType, initialPoint, tolerance, bracketingAlgorithm, locateAlgorithm, maxIterations);
				}

				public double seekNextExtremeDeriv(ExtremumTypes extremumType, double initialPoint, double tolerance, int maxIterations)
				{
					return reference.SeekNextExtremeDeriv(extremumType, initialPoint, tolerance, maxIterations);
				}

				public double seekNextExtremeDeriv(ExtremumTypes extremumType, double initialPoint, double tolerance, BracketingAlgorithm[] bracketingAlgorithm, LocateAlgorithm[] locateAlgorithm, int maxIterations)
				{
					return reference.SeekNextExtremeDeriv(extremumType, initialPoint, tolerance, bracketingAlgorithm, locateAlgorithm, maxIterations);
				}

				public double globalExtremeDeriv(ExtremumTypes extremumType, double lowerBound, double upperBound, int noSubIntervals, double tolerance, int maxIterations)
				{
					return reference.GlobalExtremeDeriv(extremumType, lowerBound, upperBound, noSubIntervals, tolerance, maxIterations);
				}

				public double globalExtremeDeriv(ExtremumTypes extremumType, double lowerBound, double upperBound, int noSubIntervals, double tolerance, BracketingAlgorithm[] bracketingAlgorithm, LocateAlgorithm[] locateAlgorithm, int maxIterations)
				{
					return reference.GlobalExtremeDeriv(extremumType, lowerBound, upperBound, noSubIntervals, tolerance, bracketingAlgorithm, locateAlgorithm, maxIterations);
				}

				public double globalExtreme(ExtremumTypes extremumType, double lowerBound, double upperBound, int noSubIntervals, double tolerance, int maxIterations)
				{
					return reference.GlobalExtreme(extremumType, lowerBound, upperBound, noSubIntervals, tolerance, maxIterations);
				}

				public double globalExtreme(ExtremumTypes extremumType, double lowerBound, double upperBound, int noSubIntervals, double tolerance, BracketingAlgorithm[] bracketingAlgorithm, LocateAlgorithm[] locateAlgorithm, int maxIterations)
				{
					return reference.GlobalExtreme(extremumType, lowerBound, upperBound, noSubIntervals, tolerance, bracketingAlgorithm, locateAlgorithm, maxIterations);
				}
			}

			/// <summary>
			/// Passes each call to one library MultiDimensionalSolver; methods taking matrices
			/// first convert the jagged rows to a rectangular array via
			/// COMConversions.JaggedToMultiMatrix.
			/// </summary>
			private class MultiDimensionalSolverProxy
			{

				private MultiDimensionalSolver reference = null;
				public MultiDimensionalSolverProxy()
				{
					reference = new MultiDimensionalSolver();
				}

				public MultiDimensionalSolverProxy(MultiDimensionalFunction instanceOfMultiDimensionalFunction)
				{
					reference = new MultiDimensionalSolver(instanceOfMultiDimensionalFunction);
				}

				public void setFunction(MultiDimensionalFunction instanceOfMultiDimensionalFunction)
				{
					reference.SetFunction(instanceOfMultiDimensionalFunction);
				}

				public double[] nelderMead(ExtremumTypes extremumType, double[] initialPoint, double tolerance)
				{
					return reference.NelderMead(extremumType, initialPoint, tolerance);
				}

				public double[] powell(ExtremumTypes extremumType, double[] initialPoint, double[][] initialDirections, BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance)
				{
					return reference.Powell(extremumType, initialPoint, (double[,])COMConversions.JaggedToMultiMatrix(typeof(double), initialDirections), bracketingAlgorithm, locateAlgorithm, minDistance, bracketingParameter, tolerance, maxIterations, fractionalTolerance);
				}

				public double[] derivSteepestDescent(ExtremumTypes extremumType, double[] initialPoint, BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance)
				{
					return reference.DerivSteepestDescent(extremumType, initialPoint, bracketingAlgorithm, locateAlgorithm, minDistance, bracketingParameter, tolerance, maxIterations, fractionalTolerance);
				}

				public double[] derivFletcherPowell(ExtremumTypes extremumType, double[] initialPoint, BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance)
				{
					return reference.DerivFletcherPowell(extremumType, initialPoint, bracketingAlgorithm, locateAlgorithm, minDistance, bracketingParameter, tolerance, maxIterations, fractionalTolerance);
				}

				public double[] derivBFGS(ExtremumTypes extremumType, double[] initialPoint, BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance)
				{
					return reference.DerivBFGS(extremumType, initialPoint, bracketingAlgorithm, locateAlgorithm, minDistance, bracketingParameter, tolerance, maxIterations, fractionalTolerance);
				}

				public double[] derivPolakRiviere(ExtremumTypes extremumType, double[] initialPoint, BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance)
				{
					return reference.DerivPolakRiviere(extremumType, initialPoint, bracketingAlgorithm, locateAlgorithm, minDistance, bracketingParameter, tolerance, maxIterations, fractionalTolerance);
				}

				public double[] derivFletcherReeves(ExtremumTypes extremumType, double[] initialPoint, BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance)
				{
					return reference.DerivFletcherReeves(extremumType, initialPoint, bracketingAlgorithm, locateAlgorithm, minDistance, bracketingParameter, tolerance, maxIterations, fractionalTolerance);
				}

				public double[] linearConstraintRosen(ExtremumTypes extremumType, double[] initialPoint, double[][] coeffGeneral, double[] constGeneral, int[] simpleIndex, double[] lowerBounds, double projectionTolerance)
				{
					return reference.LinearConstraintRosen(extremumType, initialPoint, (double[,])COMConversions.JaggedToMultiMatrix(typeof(double), coeffGeneral), constGeneral, simpleIndex, lowerBounds, projectionTolerance);
				}

				public double[] globalAnnealing(ExtremumTypes extremumType, double[] initialPoint, int annealingSteps, double initialTemperature, double alpha, double radius, double fractionalTolerance, int stepIterations)
				{
					return reference.GlobalAnnealing(extremumType, initialPoint, annealingSteps, initialTemperature, alpha, radius, fractionalTolerance, stepIterations);
				}

				public double[] globalAnnealing(ExtremumTypes extremumType, double[] initialPoint, int annealingSteps, double initialTemperature, double alpha, BracketingAlgorithm bracketingAlgorithm, LocateAlgorithm locateAlgorithm, double minDistance, double bracketingParameter, double tolerance, int maxIterations, double fractionalTolerance, AnnealingAlgorithmTypes algorithmUsed)
				{
					return reference.GlobalAnnealing(extremumType, initialPoint, annealingSteps, initialTemperature, alpha, bracketingAlgorithm, locateAlgorithm, minDistance, bracketingParameter, tolerance, maxIterations, fractionalTolerance, algorithmUsed);
				}
			}

			/// <summary>
			/// Immutable snapshot of all linear constraints in the form the Rosen method takes:
			/// general rows meaning coefficients·x &gt;= constant, plus simple lower bounds as
			/// parallel index and value arrays.
			/// </summary>
			private class LinearConstraints
			{
				private double[][] generalCoefficients;
				private double[] generalConstants;
				private int[] simpleIndices;
				private double[] simpleLowerBounds;
				public LinearConstraints(ArrayList generalConstraintCoefficients, ArrayList generalConstraintConstants,
					SortedList simpleConstraints, SortedList upperBoundConstraints, int noDimensions)
				{
					ArrayList tmpGeneralCoefficients = new ArrayList();
					ArrayList tmpGeneralConstants = new ArrayList();
					int noGeneral = generalConstraintCoefficients.Count;
					int noUpper = upperBoundConstraints.Count;
					int noSimple = simpleConstraints.Count;
					// General rows keep insertion order and share their double[] objects with the
					// implementation's lists.
					if (noGeneral>0) 
					{
						for (int i = 0; i < noGeneral; i++)
						{
							double[] coeffs = (double[])generalConstraintCoefficients[i];
							double cons = (double)generalConstraintConstants[i];
							tmpGeneralCoefficients.Add(coeffs);
							tmpGeneralConstants.Add(cons);
						}
					}
					// SortedList enumerates in key order, so simple bounds come out sorted by
					// variable index, not in the order they were added.
					simpleIndices = new int[noSimple];
					simpleLowerBounds = new double[noSimple];
					IList simpleKeys = simpleConstraints.GetKeyList();
					IList simpleValues = simpleConstraints.GetValueList();
					for (int i = 0; i < simpleConstraints.Count; i++)
					{
						int key = (int)simpleKeys[i];
						double value = (double)simpleValues[i];
						simpleIndices[i] = key;
						simpleLowerBounds[i] = value;
					}
					IList upperKeys = upperBoundConstraints.GetKeyList();
					IList upperValues = upperBoundConstraints.GetValueList();
					// Each upper bound x_k <= u becomes the row -x_k >= -u after the user's rows,
					// in ascending index order. With 3 dimensions, x2 <= 5 gives [0, 0, -1] and
					// constant -5.
					for (int i = 0; i < upperBoundConstraints.Count; i++)
					{
						int key = (int)upperKeys[i];
						double value = (double)upperValues[i];
						double[] coeffs = new double[noDimensions];
						coeffs[key] = -1;
						tmpGeneralCoefficients.Add(coeffs);
						tmpGeneralConstants.Add(-value);
					}
					generalCoefficients = new double[tmpGeneralCoefficients.Count][];
					generalConstants = new double[tmpGeneralCoefficients.Count];
					for (int i = 0; i < generalCoefficients.Length; i++)
					{
						generalCoefficients[i] = (double[])tmpGeneralCoefficients[i];
						generalConstants[i] = (double)tmpGeneralConstants[i];
					}
				}
				public bool isEmpty()
				{
					// Upper-bound rows count as general rows, so a problem with only upper bounds
					// is still constrained.
					return (generalCoefficients.Length == 0 && simpleIndices.Length == 0);
				}
				public double[][] getGeneralCoefficients()
				{
					return generalCoefficients;
				}
				public double[] getGeneralConstants()
				{
					return generalConstants;
				}
				public int[] getSimpleIndices()
				{
					return simpleIndices;
				}
				public double[] getSimpleLowerBounds()
				{
					return simpleLowerBounds;
				}
			}
		}
	}
}
