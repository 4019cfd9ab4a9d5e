namespace cylerel.Modelling.Curve_Fitting
{
    /// <summary>
    /// This class is responsible for the Gauss-Newton curve fitting algorithm.
    /// </summary>
    public class GaussNewton
    {

        MatrixNumeric m_matJacobian;                      // Jacobian matrix used in the algorithm.
        MatrixNumeric m_matResiduals;                     // Residues of the regression matrix.
        MatrixNumeric m_matRegPar0;                       // The starting regression values (dependent parameters).

        Derivatives m_derDerivatives;    // The derivatives object used in the computation of the Gradient matrix (Jacobian).
        Parameter[] m_pRegressionParameters;    // The array with parameters (dependent parameters).
        Parameter[] m_pIndependentParameters;   // The array of independent parameters.
        RegressionFunctionDelegate m_fFunction; // The function delegate that performs the regression.
                
        /// <summary>
        /// Rows 0..k-1 hold the independent variables and row k holds the observed value, where k
        /// is the number of independent parameters. Each column is one sample.
        /// </summary>
        double[,] m_dData;

        /// <param name="algorithm">The curve fit providing the data, parameters and regression function.</param>
        /// <param name="nNumDerivativePoints">The number of points used to compute the derivatives.</param>
        public GaussNewton(ICurveFit algorithm, int nNumDerivativePoints)
        {
            m_dData = algorithm.Data;
            m_pIndependentParameters = algorithm.ObservedParameters;

            for (int i = 0; i < m_pIndependentParameters.Length; i++)
                m_pIndependentParameters[i].IsSolvedFor = false;

            m_pRegressionParameters = algorithm.RegressionParameters;        
            m_fFunction = algorithm.RegressionDelegate;

            int numberOfParameters = m_pRegressionParameters.Length;        
            // Each sample column gives one Jacobian row and one residual.
            int numSamples = algorithm.Data.GetLength(1);

            m_derDerivatives = new Derivatives(nNumDerivativePoints);
            m_matJacobian = new MatrixNumeric(numSamples, numberOfParameters);
            m_matResiduals = new MatrixNumeric(numSamples, 1);
            m_matRegPar0 = new MatrixNumeric(numberOfParameters, 1);
        }
        
        /// <returns>The sum of squared residues before the update.</returns>
        public double Iterate()
        {
            // Go through data, map functions            
            int numSamples = m_dData.GetLength(1);
            int numParameters = m_pRegressionParameters.Length;
            double ssq = 0;

            for (int i = 0; i < numSamples; i++)
            {
                // X values, the independent variable.
                for (int k = 0; k < m_pIndependentParameters.Length; k++)
                {                    
                    // The delegate takes no arguments and reads the current Parameter values, so
                    // these must be set before each call.
                    m_pIndependentParameters[k].Value = m_dData[k, i];
                }

                // Solve the function.
                double fx = m_fFunction();

                // Save the residues.
                double residue = m_dData[m_pIndependentParameters.Length, i] - fx;
                m_matResiduals[i, 0] = residue;

                // Compute the sum of squared errors.
                ssq += residue * residue;

                // Compute the gradient matrix (Jacobian). df(X,a_j) / da_j, the
                // partial derivatives of the function f(X,a_j).
                for (int p = 0; p < numParameters; p++)
                {                    
                    // fx, the value at the current point, is passed in so it is not computed again
                    // for each parameter.
                    m_matJacobian[i, p] = m_derDerivatives.ComputePartialDerivative(m_fFunction, m_pRegressionParameters[p], 1, fx);
                }
            }
            
            // Copy the regression parameters to the m_matRegPar0 matrix.
            for (int i = 0; i < numParameters; i++)
            {
                // Keep a copy of the values before the update, since the loop at the end
                // overwrites the parameters.
                m_matRegPar0[i, 0] = (double)(m_pRegressionParameters[i]);
            }
                                    
            MatrixNumeric Jt = m_matJacobian.Transpose();           // Transpose the Jacobian Matrix.
            // Together with J'J this forms the normal equations (J'J) h = J'R. The residuals are
            // observed minus fitted, so h is added to the parameters.
            MatrixNumeric JtR = Jt * m_matResiduals;                   // Multiply the transpose with the residues. J'R            
            MatrixNumeric JtJ = Jt * m_matJacobian;                    // Multiply the transpose with the matrix Jacobian. J'J
            
            MatrixNumeric h = null;      
      
            // SVD is used so that singular or badly conditioned systems
            // can still be solved.
            try
            {
                SingularValueDecomposition svd = new SingularValueDecomposition(JtJ);
                h = svd.SolveFor(JtR);
            }
            catch
            {
            }

            // Update the regression parameters.            
            MatrixNumeric A_prime = m_matRegPar0 + h;
            for (int i = 0; i < numParameters; i++)
            {
                m_pRegressionParameters[i].Value = A_prime[i, 0];
            }

            // ssq belongs to the parameters as they were before this update. Only the next call
            // measures the new ones.
            return ssq;
        }
    }
}
