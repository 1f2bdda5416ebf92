namespace torvano.Droid
{
    /// <summary>
    /// Returns the qibla bearing in degrees. dACot yields (0, 180), so cities east of the qibla
    /// longitude, by the shorter way round, get 180 added, giving (180, 360).
    /// </summary>
    public class QiblaCalculator
    {
        public static double QIBLA_LATITUDE = 21.41666;
        public static double QIBLA_LONGITUDE = 39.81666;

        public static double doCalculate(double cityLat, double cityLong)
        {
            double lat_1 = cityLat;
            double lat_2 = QIBLA_LATITUDE;
            double dLong = cityLong - QIBLA_LONGITUDE;
            if (dLong < -180) dLong += 360;

            double Qibla = QiblaMath.dACot((QiblaMath.dSin(lat_1) * QiblaMath.dCos(dLong) - QiblaMath.dCos(lat_1) * QiblaMath.dTan(lat_2)) / QiblaMath.dSin(dLong));

            if (dLong > 0)
                Qibla += 180;

            return Qibla;
        }
    }
}
