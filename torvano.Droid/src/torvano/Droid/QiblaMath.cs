using System;

namespace torvano.Droid
{
    /// <summary>
    /// Trigonometry helpers that take and return angles in degrees. Inverse functions are built
    /// from the series in dATan rather than Math.Atan.
    /// </summary>
    public class QiblaMath
    {
        /// <summary>
        /// Degree/radian factors, e.g. 90 * DTR = PI / 2 and PI * RTD = 180.
        /// </summary>
        public static double RTD = 180 / Math.PI;
        public static double DTR = Math.PI / 180;



        /// <summary>
        /// Function to reduce an angle between the limits of 360 degress
        /// </summary>
        /// <param name="a"> Input angle </param>
        /// <returns> Angle within 360 degrees </returns>
        ///
        public static double fixAngle(double a)
        {

            // Math.Floor rounds toward negative infinity, so -30 becomes -30 - 360 * (-1) = 330,
            // and 370 becomes 10.
            a = a - 360 * (Math.Floor(a / 360.0f));

            a = a < 0 ? a + 360 : a;

            return a;
        }

        /// <summary>
        /// Function to reduce a time value between the limits of 24 hours
        /// </summary>
        /// <param name="a"> Input hours </param>
        /// <returns> Hours within 24 </returns>
        public static double fixHours(double a)
        {

            // Same wrap as fixAngle on a 24 scale: 25.5 becomes 1.5 and -2 becomes 22.
            a = a - 24 * (Math.Floor(a / 24.0f));

            a = a < 0 ? a + 24 : a;

            return a;
        }

        /// <summary>
        /// Angle sine function (Input in degrees)
        /// </summary>
        /// <param name="DegreeAngle"> Angle in degree </param>
        /// <returns></returns>
        public static double dSin(double DegreeAngle)
        {
            return Math.Sin(DegreeAngle * DTR);
        }

        /// <summary>
        /// Angle cosine function (Input in degrees)
        /// </summary>
        /// <param name="DegreeAngle"> Angle in degree </param>
        /// <returns></returns>
        public static double dCos(double DegreeAngle)
        {
            return Math.Cos(DegreeAngle * DTR);
        }

        /// <summary>
        /// Angle tangent function (Input in degrees)
        /// </summary>
        /// <param name="DegreeAngle"> Angle in degree </param>
        /// <returns></returns>
        public static double dTan(double DegreeAngle)
        {
            return Math.Tan(DegreeAngle * DTR);
        }

        /// <summary>
        /// Function to calculate arc sine 
        ///
        /// </summary>
        /// <param name="x"> Input Number for the function arc sine in the range [-1..1]</param>
        /// <returns> Output angle in degree</returns>
        /// 
        public static double dASin(double x)
        {
            // Uses asin(x) = 2 * atan(x / (1 + sqrt(1 - x^2))). For x in [-1, 1] the atan argument
            // stays within [-1, 1], e.g. x = 1 gives 2 * 45 = 90. Outside that range Sqrt returns
            // NaN.
            double a = x / (1 + Math.Sqrt(1 - power(x, 2)));

            return 2 * dATan(a);
        }

        /// <summary>
        /// Function to calculate arc cosine for the number in the limits of [-1, 1] 
        /// </summary>
        /// <param name="x"> Input Number for the function arc cosine in the range [-1..1]</param>
        /// <returns> Output angle in degree</returns>
        public static double dACos(double x)
        {
            // In degrees acos(x) = 90 - asin(x), so x = 0 gives 90 and x = 1 gives 0.
            return 90 - dASin(x);
        }

        /// <summary>
        /// Function approximating the arc tangent function for x numbeas in the limits of [-infinity, +infinity]
        /// </summary>
        /// <param name="x"> Input Number for the function arc tangent</param>
        /// <returns> Output angle in degree</returns>
        public static double dATan(double x)
        {
            // The result is in radians until the final RTD conversion.
            double res = 0f;
            double expp = -1;

            //for the limits of [-1..1]
            if (Math.Abs(x) < 1)
            {
                res = x;
                // Series x - x^3/3 + x^5/5 - ... up to x^299. It converges slowly as |x|
                // approaches 1.
                for (int i = 3; i < 300; i += 2)
                {
                    res += expp * power(x, i) / i;
                    expp *= -1;
                }
            }
            else
            {
                //out of the limits of [-1..1]
                for (int i = 1; i < 300; i += 2)
                {
                    // For |x| >= 1 it uses atan(x) = +-PI/2 - atan(1/x). The series runs in 1/x,
                    // and the first term is -1/x because expp starts at -1.
                    res += expp / (power(x, i) * i);
                    expp *= -1;
                }
                if (x >= 1)
                {
                    res += Math.PI / 2;
                }
                else
                {
                    res -= Math.PI / 2;
                }
            }
            return res * RTD;
        }

        /// <summary>
        /// Function converting rectangular coordinates to polar coordinates
        /// </summary>
        /// <param name="y"> The y axis </param>
        /// <param name="x"> The x axis </param>
        /// <returns> Output angle in degree</returns>
        public static double dATan2(double y, double x)
        {

            // Both arguments zero leave z at 0.
            double z = 0;

            //first and fourth cartesian  
            if (x > 0) z = dATan(y / x);

            else if (x == 0)
            {
                if (y > 0) z = +90;
                else if (y < 0) z = -90;
            }//second and third cartesian
            else if (x < 0)
            {
                if (y > 0) z = dATan(y / x) + 180;
                else if (y < 0) z = dATan(y / x) - 180;
            }
            return z;
        }


        /// <summary>
        /// Function to calculate arc cotangent
        /// </summary>
        /// <param name="x"> Input Number for the function arc cotangent</param>
        /// <returns> Output angle in degree</returns>
        public static double dACot(double x)
        {
            // acot(x) = 90 - atan(x), which keeps the result in (0, 180), e.g. x = 0 gives 90.
            return 90 - dATan(x);
        }


        /// <summary>
        /// Returns the fractional part of x
        /// </summary>
        /// <param name="x"> Input number </param>
        /// <returns></returns>
        public static double frac(double x)
        {
            // The int cast truncates toward zero, so the sign is kept: -1.25 gives -0.25.
            return x - (int)x;
        }


        public static double normalize(double x)
        {
            // Maps into [0, 1): -1.25 truncates to -0.25, then adds 1 to give 0.75.
            x -= (int)x;

            return  x < 0 ? x + 1 : x;
        }

        public static double power(int base1, int pow)
        {
            return (power(base1 * 1.0f, pow));
        }

        /// <summary>
        /// A simple function to raise the base to the power of the second input
        /// </summary>
        /// <param name="base1"> Base </param>
        /// <param name="pow"> Power"> </param>
        /// <returns>base1 raised to the power of the parameter pow</returns>
        public static double power(double base1, int pow)
        {
            double res = 1f;

            // A zero exponent returns 1 even for base 0.
            if (pow == 0) res = 1;

            else if (pow > 0)
            {
                for (; pow > 0; pow--)
                {
                    res *= base1;
                }
            }
            else if (pow < 0)
            {
                // Negative exponents divide repeatedly, e.g. power(2, -2) = 0.25.
                for (; pow < 0; pow++)
                {
                    res /= base1;
                }
            }
            return res;
        }


        /// <summary>
        /// Returns x mod devisor 
        /// 
        /// </summary>
        /// <param name="x"> The Dividend </param>
        /// <param name="devisor"> The devisor  </param>
        /// <returns></returns>
        public static int mod(int x, int devisor)
        {
            //set opsitive values for parameters

            x = Math.Abs(x);
            // Works on absolute values, so mod(-7, 3) and mod(7, -3) both return 1.
            devisor = Math.Abs(devisor);

            //subtract the devisor until the devidend becames less than devisor
            while (x > (devisor - 1))
            {
                x -= devisor;
            }
            return x;
        }


        // Round input value to the nearest integer 
        public static int round(double input)
        {
            int int_part = (int)input;
            // For non-negative input this rounds half up: 2.5 gives 3 and 2.49 gives 2.
            if (input - int_part >= 0.5) int_part++;
            return int_part;
        }

        public static double roundTime(double time)
        {
            int int_part = (int)time;
            // Rounds fractional hours to whole minutes: 2.26 h gives 15.6 min, rounded to 16, so 2
            // + 16/60 = 2.2667. 2.995 h rounds to 60 min, giving 3.0.
            int min_int_part = round((time - int_part) * 60);
            return int_part + (double)min_int_part / 60;
        }

        /// <summary>
        /// Does not read the current time
        /// </summary>
        /// <returns> Always null</returns>
        public static int[] whatIsTheTimeNow()
        {
            return null;
        }
    }
}
