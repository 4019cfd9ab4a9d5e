/*
 * Holds a rectangular grid of doubles with transpose, product and sum, each returning a new matrix
 * and leaving its operands unchanged; PolynomialModel and SingularValueDecomposition build and
 * solve their systems with it.
 */
using System;

namespace cylerel.Modelling.Curve_Fitting
{
    /// <summary>
    /// A dense matrix of doubles.
    /// </summary>
    public class MatrixNumeric
    {
        private double[,] m_values;

        public MatrixNumeric(int rows, int cols)
        {
            // Every entry starts at zero, which the solvers depend on when they fill only some
            // cells or accumulate with +=.
            m_values = new double[rows, cols];
        }

        public int Rows
        {
            get { return m_values.GetLength(0); }
        }

        public int Cols
        {
            get { return m_values.GetLength(1); }
        }

        public double this[int row, int col]
        {
            get { return m_values[row, col]; }
            set { m_values[row, col] = value; }
        }

        public MatrixNumeric Transpose()
        {
            MatrixNumeric t = new MatrixNumeric(Cols, Rows);
            for (int i = 0; i < Rows; i++)
                for (int j = 0; j < Cols; j++)
                    t[j, i] = this[i, j];
            return t;
        }

        public static MatrixNumeric operator *(MatrixNumeric a, MatrixNumeric b)
        {
            // The inner sizes must agree: a 2 x 3 matrix times a 3 x 1 matrix gives a 2 x 1
            // matrix.
            if (a.Cols != b.Rows)
                throw new ArgumentException("The matrix sizes do not match for multiplication.");

            MatrixNumeric c = new MatrixNumeric(a.Rows, b.Cols);
            for (int i = 0; i < a.Rows; i++)
                for (int j = 0; j < b.Cols; j++)
                {
                    // Entry (i, j) is the dot product of row i of a with column j of b.
                    double sum = 0;
                    for (int k = 0; k < a.Cols; k++)
                        sum += a[i, k] * b[k, j];
                    c[i, j] = sum;
                }
            return c;
        }

        public static MatrixNumeric operator +(MatrixNumeric a, MatrixNumeric b)
        {
            if (a.Rows != b.Rows || a.Cols != b.Cols)
                throw new ArgumentException("The matrix sizes do not match for addition.");

            MatrixNumeric c = new MatrixNumeric(a.Rows, a.Cols);
            for (int i = 0; i < a.Rows; i++)
                for (int j = 0; j < a.Cols; j++)
                    c[i, j] = a[i, j] + b[i, j];
            return c;
        }
    }
}
