#region

using System;

#endregion

namespace cylerel.Modelling.Curve_Fitting
{
   /// <summary>
   /// A delegate giving a simpler format for the output of selected regression functions
   /// </summary>
   /// <returns>double: The y value calculated by the selected regression function</returns>
   public delegate double RegressionFunctionDelegate();

   /// <summary>
   /// Used to indicate the status of the LU Decomposition checked in a matrix during processing
   /// </summary>
   public enum LUDecompositionResultStatus
   {
      /// <summary>
      /// Result for a matrix whose LU decomposition completed, so the fit can continue to solve for
      /// the regression parameters.
      /// </summary>
      OK,
      /// <summary>
      /// Result for a matrix whose rows are linearly dependent, so the LU decomposition has no
      /// unique solution and the fitted parameters cannot be trusted as determined.
      /// </summary>
      LinearlyDependent
   }

   /// <summary>
   /// Common interface behaviours for all classes implementing a curve fitting algorithm
   /// </summary>
   public interface ICurveFit
   {
      /// <summary>
      /// The parameters in the curve of the incoming data
      /// </summary>
      Parameter[] RegressionParameters { get; set; }

      /// <summary>
      /// The parameters extracted from the data to compare with the results returned by the selected regression curve.
      /// </summary>
      Parameter[] ObservedParameters { get; set; }

      /// <summary>
      /// A pointer to the selected regression function owned by the class implementing ICurveFit
      /// </summary>
      RegressionFunctionDelegate RegressionDelegate { get; set; }

      /// <summary>
      /// The incoming data to be modeled
      /// </summary>
      Double[,] Data { get; set; }

      /// <summary>
      /// The length of the stored, incoming data
      /// </summary>
      Int32 DataLength { get; set; }

      /// <summary>
      /// Flag to indicate whether the Curve Fitting algorithm has finished
      /// </summary>
      bool Finished { get; set; }

      /// <summary>
      /// Identifier of the type of curve in the supporting assembly.
      /// </summary>
      CurveType CurveType { get; }
   }
}
