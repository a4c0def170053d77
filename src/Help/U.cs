namespace SeltaVel.Core.Help
{
    /// <summary>
    /// Measurement helper class
    /// </summary>
    public static class U
    {
        /// <summary>
        /// 1Kg = 2.20462 Lb
        /// </summary>
        public static float Kg2Lb = 2.20462f;

        /// <summary>
        /// 1Meter = 39.3701 Inches
        /// </summary>
        public static float M2In = 39.3701f;

        /// <summary>
        /// 1 Meter = 3.28084 Ft
        /// </summary>
        public static float M2Ft = 3.28084f;

        /// <summary>
        /// 1 Inch = 0.0254 Meters
        /// </summary>
        public static float In2M = 1f / M2In;

        /// <summary>
        /// 1 Ft = 0.3048 Meters
        /// </summary>
        public static float Ft2M = 1f / M2Ft;

        /// <summary>
        /// 1 Lb = 0.453592 Kg
        /// </summary>
        public static float Lb2Kg = 1f / Kg2Lb;


        /// <summary>
        /// 1 Horsepower = 746 Watts
        /// </summary>
        public static float Hp2N = 746;
    }
}
