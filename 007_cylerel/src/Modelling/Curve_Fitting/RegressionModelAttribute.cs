/*
 * Declares an attribute, valid only on classes, that tags a regression model type with a name held
 * in a public readonly field.
 */
using System;
using cylerel.Files;

namespace cylerel.Modelling.Curve_Fitting
{
    #region Attributes

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegressionModelAttribute : System.Attribute
    {
        public readonly string m_name;

        public RegressionModelAttribute(string name)
        {
            this.m_name = name;
        }
    }

    #endregion
}
