namespace cylerel.Modelling.Curve_Fitting
{
    /// <summary>
    /// The kinds of regression curve.
    /// </summary>
    public enum CurveType
    {
        Linear,
        Polynomial
    }
}
