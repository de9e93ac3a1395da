namespace Alvotor.Utilities.Extensions
{
    public static class NumberExtensions
    {
        /// <summary>
        /// The quotient, or fallback when the divisor is 0.
        /// </summary>
        public static int SafeDivide(this int dividend, int divisor, int fallback)
        {
            if (divisor == 0)
                return fallback;
            return dividend / divisor;
        }
    }
}
