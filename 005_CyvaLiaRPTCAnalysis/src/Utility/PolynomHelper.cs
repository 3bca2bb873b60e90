/*
 * Fits a cubic y = A·x³ + B·x² + C·x + D by least squares to two columns of a DataTable, and
 * evaluates it at a given x. CalcCoeficients sums the power terms into the 4×4 normal equations
 * and solves them by Cramer's rule. The determinants come from cofactor expansion down to 3×3
 * Sarrus sums. The coefficients start at zero and keep their previous values when the system is
 * singular, so GetTrendParamValue is meaningful only after a successful fit.
 */
using System.Data;

namespace CyvaLia.RPTCAnalysis.Utility
{
    public class PolynomHelper
    {
        double A, B, C, D;

        public PolynomHelper()
        { }

        public decimal GetTrendParamValue(decimal X)
        {
            // Converting a double coefficient to decimal throws OverflowException if it is NaN,
            // infinite or beyond decimal's range.
            return (decimal)A * X * X * X + (decimal)B * X * X + (decimal)C * X + (decimal)D;
        }

        public void CalcCoeficients(DataTable table, string fieldNameX, string fieldNameY)
        {
            // free[k] holds Σ x^(3−k)·y, so index 0 is Σx³y and index 3 is Σy. koeff[i,j] holds Σ
            // x^(6−i−j), giving a symmetric matrix whose corner koeff[3,3] is the row count n.
            double[] free = new double[4];
            double[,] koeff = new double[4, 4];
            koeff[3, 3] = table.Rows.Count;
            foreach (DataRow row in table.Rows)
            {
                // Parsing the cell's string form with double.Parse uses the current culture. An
                // empty or DBNull cell, whose string is empty, throws FormatException.
                double X = double.Parse(row[fieldNameX].ToString());
                double Y = double.Parse(row[fieldNameY].ToString());
                double x = X;
                free[3] += Y;
                koeff[3, 2] += x;
                koeff[2, 3] += x;
                free[2] += Y * x;
                x *= X;
                koeff[1, 3] += x;
                koeff[2, 2] += x;
                koeff[3, 1] += x;
                free[1] += Y * x;
                x *= X;
                koeff[0, 3] += x;
                koeff[1, 2] += x;
                koeff[2, 1] += x;
                koeff[3, 0] += x;
                free[0] += Y * x;
                x *= X;
                koeff[0, 2] += x;
                koeff[1, 1] += x;
                koeff[2, 0] += x;
                x *= X;
                koeff[0, 1] += x;
                koeff[1, 0] += x;
                x *= X;
                koeff[0, 0] += x;
            }
            double determinant = CalcDeterminant4(koeff[0, 0], koeff[1, 0], koeff[2, 0], koeff[3, 0],
                koeff[0, 1], koeff[1, 1], koeff[2, 1], koeff[3, 1],
                koeff[0, 2], koeff[1, 2], koeff[2, 2], koeff[3, 2],
                koeff[0, 3], koeff[1, 3], koeff[2, 3], koeff[3, 3]);
            // An empty table leaves every sum at zero, so the determinant is 0 and the earlier
            // coefficients are kept.
            if (determinant != 0)
            {
                // Each numerator is the matrix determinant with one column replaced by free.
                // Because koeff is symmetric, passing it column by column gives the same matrix.
                double А = CalcDeterminant4(free[0], koeff[1, 0], koeff[2, 0], koeff[3, 0],
                    free[1], koeff[1, 1], koeff[2, 1], koeff[3, 1],
                    free[2], koeff[1, 2], koeff[2, 2], koeff[3, 2],
                    free[3], koeff[1, 3], koeff[2, 3], koeff[3, 3]);
                double В = CalcDeterminant4(koeff[0, 0], free[0], koeff[2, 0], koeff[3, 0],
                    koeff[0, 1], free[1], koeff[2, 1], koeff[3, 1],
                    koeff[0, 2], free[2], koeff[2, 2], koeff[3, 2],
                    koeff[0, 3], free[3], koeff[2, 3], koeff[3, 3]);
                double С = CalcDeterminant4(koeff[0, 0], koeff[1, 0], free[0], koeff[3, 0],
                    koeff[0, 1], koeff[1, 1], free[1], koeff[3, 1],
                    koeff[0, 2], koeff[1, 2], free[2], koeff[3, 2],
                    koeff[0, 3], koeff[1, 3], free[3], koeff[3, 3]);
                double D1 = CalcDeterminant4(koeff[0, 0], koeff[1, 0], koeff[2, 0], free[0],
                    koeff[0, 1], koeff[1, 1], koeff[2, 1], free[1],
                    koeff[0, 2], koeff[1, 2], koeff[2, 2], free[2],
                    koeff[0, 3], koeff[1, 3], koeff[2, 3], free[3]);
                A = А / determinant;
                B = В / determinant;
                C = С / determinant;
                D = D1 / determinant;
            }
        }

        /// <summary>
        /// Expands along the first row with alternating signs. Each minor drops row 1 and the
        /// matching column.
        /// </summary>
        private double CalcDeterminant4(double a11, double a12, double a13, double a14,
            double a21, double a22, double a23, double a24,
            double a31, double a32, double a33, double a34,
            double a41, double a42, double a43, double a44)
        {
            double retVal = 0;
            retVal = a11 * CalcDeterminant3(a22, a23, a24, a32, a33, a34, a42, a43, a44) -
                a12 * CalcDeterminant3(a21, a23, a24, a31, a33, a34, a41, a43, a44) +
                a13 * CalcDeterminant3(a21, a22, a24, a31, a32, a34, a41, a42, a44) -
                a14 * CalcDeterminant3(a21, a22, a23, a31, a32, a33, a41, a42, a43);
            return retVal;
        }

        private double CalcDeterminant3(double a11, double a12, double a13,
            double a21, double a22, double a23,
            double a31, double a32, double a33)
        {
            double retVal = 0;
            // Rule of Sarrus: three diagonal products minus three anti-diagonal products.
            retVal = a11 * a22 * a33 + a21 * a32 * a13 + a12 * a23 * a31 - (a31 * a22 * a13 + a32 * a23 * a11 + a21 * a12 * a33);
            return retVal;
        }
    }
}
