using System;

namespace cylerel.Modelling.Curve_Fitting
{
    /// <summary>
    /// A value of a regression function, either one solved for (a coefficient) or an observed one.
    /// Regression delegates read the current Value on each call.
    /// </summary>
    [Serializable]
    public class Parameter
    {
        public Parameter()
        {
            IsSolvedFor = true;
        }

        public Parameter(double value)
        {
            Value = value;
            IsSolvedFor = true;
        }

        public double Value { get; set; }

        public bool IsSolvedFor { get; set; }

        public static implicit operator double(Parameter p)
        {
            return p.Value;
        }
    }
}
