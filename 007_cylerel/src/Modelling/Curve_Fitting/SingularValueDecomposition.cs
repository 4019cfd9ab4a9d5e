/*
 * Factors a tall matrix into orthonormal columns, singular values and a rotation matrix, then
 * solves least-squares systems with them. The constructor copies A into U and rotates pairs of its
 * columns, applying each rotation to V as well, so A V equals the working U throughout; SolveFor
 * only reads the results. Singular values stay in column order, unsorted.
 */
using System;

namespace cylerel.Modelling.Curve_Fitting
{
    /// <summary>
    /// The singular value decomposition A = U S V' of an m x n matrix (m >= n), by one-sided
    /// Jacobi rotations. SolveFor gives the least-squares solution through the pseudo-inverse,
    /// ignoring singular values too small to trust, so singular systems still get an answer.
    /// </summary>
    public class SingularValueDecomposition
    {
        private MatrixNumeric m_u;
        private MatrixNumeric m_v;
        private double[] m_s;

        public SingularValueDecomposition(MatrixNumeric a)
        {
            int m = a.Rows, n = a.Cols;
            if (m < n)
                throw new ArgumentException("The matrix must have at least as many rows as columns.");

            m_u = new MatrixNumeric(m, n);
            for (int i = 0; i < m; i++)
                for (int j = 0; j < n; j++)
                    m_u[i, j] = a[i, j];

            m_v = new MatrixNumeric(n, n);
            for (int i = 0; i < n; i++)
                m_v[i, i] = 1.0;

            // Rotate column pairs until every pair is orthogonal.
            for (int sweep = 0; sweep < 60; sweep++)
            {
                // Stays false through a sweep only when every pair already counts as orthogonal.
                bool rotated = false;
                for (int p = 0; p < n - 1; p++)
                {
                    for (int q = p + 1; q < n; q++)
                    {
                        // alpha and beta are the squared lengths of columns p and q, gamma their
                        // dot product.
                        double alpha = 0, beta = 0, gamma = 0;
                        for (int i = 0; i < m; i++)
                        {
                            alpha += m_u[i, p] * m_u[i, p];
                            beta += m_u[i, q] * m_u[i, q];
                            gamma += m_u[i, p] * m_u[i, q];
                        }

                        // A dot product tiny next to the column lengths counts as orthogonal, so
                        // the pair is skipped.
                        if (gamma == 0 || Math.Abs(gamma) <= 1e-15 * Math.Sqrt(alpha * beta))
                            continue;

                        rotated = true;
                        double zeta = (beta - alpha) / (2 * gamma);
                        // t is the tangent of the smaller angle that zeroes this pair's dot
                        // product, a root of t^2 + 2 zeta t - 1 = 0; equal lengths give zeta = 0
                        // and t = 1, a 45 degree turn.
                        double t = Math.Sign(zeta == 0 ? 1 : zeta) / (Math.Abs(zeta) + Math.Sqrt(1 + zeta * zeta));
                        double c = 1 / Math.Sqrt(1 + t * t);
                        double s = c * t;

                        for (int i = 0; i < m; i++)
                        {
                            double up = m_u[i, p], uq = m_u[i, q];
                            m_u[i, p] = c * up - s * uq;
                            m_u[i, q] = s * up + c * uq;
                        }
                        for (int i = 0; i < n; i++)
                        {
                            double vp = m_v[i, p], vq = m_v[i, q];
                            m_v[i, p] = c * vp - s * vq;
                            m_v[i, q] = s * vp + c * vq;
                        }
                    }
                }
                // Later rotations can disturb pairs already handled, hence repeated sweeps, capped
                // at 60.
                if (!rotated)
                    break;
            }

            // The column norms are the singular values; the normalised columns form U.
            m_s = new double[n];
            for (int j = 0; j < n; j++)
            {
                double norm = 0;
                for (int i = 0; i < m; i++)
                    norm += m_u[i, j] * m_u[i, j];
                norm = Math.Sqrt(norm);
                m_s[j] = norm;
                // A zero column keeps singular value 0 and is skipped by SolveFor.
                if (norm != 0)
                    for (int i = 0; i < m; i++)
                        m_u[i, j] /= norm;
            }
        }

        /// <summary>
        /// Solves A x = b in the least-squares sense: x = V S+ U' b.
        /// </summary>
        public MatrixNumeric SolveFor(MatrixNumeric b)
        {
            int m = m_u.Rows, n = m_u.Cols;
            if (b.Rows != m)
                throw new ArgumentException("The right-hand side must have as many rows as the matrix.");

            double maxS = 0;
            foreach (double s in m_s)
                maxS = Math.Max(maxS, s);
            // Values up to this bound count as zero; largest value 10 on a 5 x 3 matrix gives
            // 5e-11. If all are 0, every term is skipped and x stays zero.
            double tolerance = maxS * Math.Max(m, n) * 1e-12;

            MatrixNumeric x = new MatrixNumeric(n, b.Cols);
            for (int col = 0; col < b.Cols; col++)
            {
                for (int j = 0; j < n; j++)
                {
                    if (m_s[j] <= tolerance)
                        continue;

                    double uTb = 0;
                    for (int i = 0; i < m; i++)
                        uTb += m_u[i, j] * b[i, col];
                    // Each kept direction adds V column j times (u_j . b) / s_j.
                    uTb /= m_s[j];

                    for (int i = 0; i < n; i++)
                        x[i, col] += m_v[i, j] * uTb;
                }
            }
            return x;
        }
    }
}
