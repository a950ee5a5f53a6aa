using System;
using System.Drawing;

namespace TaldaZo.MapDownloader.EngineEdition
{
    internal static class Helper
    {
        #region 服务器数据坐标转XYZ

        /// <summary>
        /// Spherical Mercator radius in metres; earthPerimeter is about 40075016.7 m and half of it
        /// about 20037508.3 m.
        /// </summary>
        private static double earthRadius = 6378137;//地球半径
        private static double earthPerimeter = (earthRadius * 2 * Math.PI);
        private static double earthHalfPerimeter = earthPerimeter / 2;
        /// <summary>
        /// Every pixel and tile conversion here divides or multiplies by this, so changing it
        /// changes all tile numbers.
        /// </summary>
        public static int ImageSize = 256;//图临时大小默认是256*256,sx
        #region 根据经纬度 计算XYZ

        /// <summary> 
        /// 计算图块X坐标
        /// </summary> 
        /// <param name="x">经度（X轴）</param> 
        /// <param name="zoomLevel">缩放级别</param> 
        /// <returns>returns Int</returns> 
        public static int GetTileNumberX(double x, ZoomLevel zoomLevel)
        {
            // Only one wrap is applied, so inputs beyond 540 or below -540 stay out of range.
            if (x > 180)
            {
                x = x - 360.0;  //目的避免一个投影中X坐标比360度大
            }

            if (x < -180)
            {
                x = x + 360.0;  //目的避免一个投影中X坐标比-180度小
            }

            double totalTileX = GetTotalTileX(zoomLevel);
            //计算瓦片总数

            double totalPixelX = totalTileX * ImageSize;
            //像素总数

            double pixelX = (x + 180d) / 360d * totalPixelX;
            // The cast truncates toward zero before the division, so -180 maps to tile 0; 180,
            // the east edge, stays in the last column.
            return Math.Min((int)pixelX / ImageSize, (int)totalTileX - 1);
        }

        /// <summary> 
        /// 计算图块Y坐标
        /// </summary> 
        /// <param name="y">纬度（Y轴）</param> 
        /// <param name="zoomLevel">缩放级别</param> 
        /// <returns>returns Int</returns> 
        public static int GetTileNumberY(double y, ZoomLevel zoomLevel)
        {
            // This is a wrap, not a clamp: 100 becomes -80, landing on the opposite hemisphere.
            if (y > 90)
            {
                y = y - 180.0;	//目的避免一个投影中Y坐标比90度大
            }

            if (y < -90)
            {
                y = y + 180.0;
            }
            double Rad = GetRadians(y);
            //度转换成弧度
            double totalTileY = GetTotalTileY(zoomLevel);
            //计算瓦片总数

            double d = 0.5 * Math.Log((1d + Math.Sin(Rad)) /
                (1d - Math.Sin(Rad)));
            // Row 0 is the north edge; at zoom 1, latitude 0 gives (1 - 0) / 2 * 2 = row 1.
            return (int)((1d - d / Math.PI) / 2d * totalTileY);
        }

        /// <summary> 
        /// 计算像素Y坐标
        /// </summary> 
        /// <param name="y">纬度（Y轴）</param> 
        /// <param name="zoomLevel">缩放级别</param> 
        /// <returns>returns Int</returns> 
        public static int GetPixelY(double y, ZoomLevel zoomLevel)
        {
            // Unlike GetTileNumberY, latitude is not wrapped here, and poles give an infinite
            // value before the cast.
            double Rad = GetRadians(y);
            //度转换成弧度
            double totalTileY = GetTotalTileY(zoomLevel);
            //计算瓦片总数

            double d = 0.5 * Math.Log((1d + Math.Sin(Rad)) /
                (1d - Math.Sin(Rad)));
            return (int)((1d - d / Math.PI) / 2d * totalTileY * ImageSize);
        }


        /// <summary>
        /// Gets the pixel X.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="zoomLevel">The zoom level.</param>
        /// <returns></returns>
        public static int GetPixelX(double x, ZoomLevel zoomLevel)
        {
            double totalTileX = GetTotalTileX(zoomLevel);
            //计算瓦片总数
            double totalPixelX = totalTileX * ImageSize;
            // Longitude is not wrapped here; at zoom 1, longitude 0 gives 180 / 360 * 512 = pixel
            // 256.
            return (int)((x + 180d) / 360d * totalPixelX);
        }
        /// <summary> 
        /// 图块X坐标Q 
        /// </summary> 
        /// <param name="zoomLevel">缩放级别</param> 
        /// <returns>returns double</returns> 
        public static double GetTotalTileX(ZoomLevel zoomLevel)
        {

            // Tile count per axis is 2^zoom, e.g. 32768 at ZoomLevel15.
            return Math.Pow(2.0, (int)zoomLevel);
        }

        /// <summary> 
        /// 图块Y坐标
        /// </summary> 
        /// <param name="zoomLevel">缩放级别</param> 
        /// <returns>returns double</returns> 
        public static double GetTotalTileY(ZoomLevel zoomLevel)
        {
            return Math.Pow(2.0, (int)zoomLevel);
        }
        #endregion

        #region 根据XY计算经纬度
        /// <summary>
        /// Gets the latitude from pixel.
        /// </summary>
        /// <param name="y">The y.</param>
        /// <param name="zoomLevel">The zoom level.</param>
        /// <returns></returns>
        public static double GetLatitudeFromPixel(long y, ZoomLevel zoomLevel)
        {
            double totalTileY = GetTotalTileY(zoomLevel);
            //计算瓦片总数
            double cPixelY = y / (totalTileY * ImageSize) * totalTileY;
            double mercatorY = Math.PI - cPixelY * 2.0 * Math.PI / totalTileY;
            // Inverse Mercator: (e^2m - 1) / (e^2m + 1) equals tanh(m), and asin(tanh(m)) is the
            // latitude in radians.
            double rad = Math.Asin((Math.Pow(Math.E, 2.0 * mercatorY) - 1) / (1.0 + Math.Pow(Math.E, 2.0 * mercatorY)));
            return GetDegree(rad);
        }

        /// <summary>
        /// Gets the longitude from pixel.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="zoomLevel">The zoom level.</param>
        /// <returns></returns>
        public static double GetLongitudeFromPixel(long x, ZoomLevel zoomLevel)
        {
            // Metres per pixel at the equator; at zoom 1 this is 40075016.7 / 512, about 78271.5.
            double tilePerimeter = earthPerimeter / ((1 << (int)zoomLevel) * ImageSize);
            //图块周长=地球围长/(2地图层级*256) 
            double mercatorX = x * tilePerimeter - earthHalfPerimeter;//基础像素点半周长  
            double longitude = GetDegree(mercatorX / earthRadius);//换算到地球经度 
            // Shifts results into (0, 360]: pixel 0 gives -180, which becomes 180, and a computed
            // 0 becomes 360.
            if (longitude <= 0)
            {
                longitude = 180d + (180d + longitude);
            }
            return longitude;
        }

        //弧度换算度 
        /// <summary>
        /// Gets the degree.
        /// </summary>
        /// <param name="radian">The radian.</param>
        /// <returns></returns>
        private static double GetDegree(double radian)
        {
            return radian * 180d / Math.PI;
        }
        /// <summary> 
        /// 度转换成弧度 
        /// </summary>
        /// <param name="degree">度</param> 
        /// <returns>弧度</returns> 
        private static double GetRadians(double degree)
        {
            return Math.PI * degree / 180;
        }

        #endregion

        /// <summary>
        /// Get x number within 0 and 360 degree.
        /// </summary>
        /// <param name="xValue"></param>
        /// <returns></returns>
        /// 
        public static double GetValidX(double xValue)
        {
            // Result range is [0, 360]; exactly 360 is kept, not reduced to 0.
            while (xValue > 360)
            {
                xValue = xValue - 360d;
            }
            while (xValue < 0)
            {
                xValue = xValue + 360;
            }
            return xValue;
        }

        /// <summary>
        /// Get y number within -84 and 84 degree when it is outside -90 and 90 degree.
        /// </summary>
        /// <param name="yValue"></param>
        /// <returns></returns>
        /// 
        public static double GetValidY(double yValue)
        {
            // The loops run at most once; anything outside +/-90 is replaced by +/-84, while
            // values already in range pass through unchanged.
            while (yValue > 90)
            {
                yValue = 84d;
            }
            while (yValue < -90)
            {
                yValue = -84d;
            }
            return yValue;
        }
        #endregion

        #region Validation方法

        /// <summary>
        /// Defines method to check MinValue is smaller than MaxValue.
        /// </summary>
        /// <param name="minValue">Minimum value.</param>
        /// <param name="maxValue">Maximum value.</param>
        public static void CheckMinValueIsSmallerThanMaxValue(double minValue, double maxValue)
        {
            if (minValue > maxValue)
            {
                throw new ArgumentOutOfRangeException("Input value error! MinValue is bigger than MaxValue.");
            }
        }

        /// <summary>
        /// Defines method to check input double value is between
        /// MinValue and MaxValue.
        /// </summary>
        /// <param name="value">Given value.</param>
        /// <param name="parameterName">Given value's parament name.</param>
        /// <param name="minValue">Given value's possible minium value.</param>
        /// <param name="maxValue">Given value's possible maxium value.</param>
        public static void CheckParameterIsInRange(double value, string parameterName,
            double minValue, double maxValue)
        {
            if ((value < minValue) || (value > maxValue))
            {
                throw new ArgumentOutOfRangeException(parameterName, "Parameter out of range.");
            }
        }

        /// <summary>
        /// Defines method to check given string whether it is empty or not.
        /// </summary>
        /// <param name="targetValue"></param>
        /// <param name="parameterName"></param>
        public static void CheckStringIsNullOrEmpty(string targetValue, string parameterName)
        {
            if (string.IsNullOrEmpty(targetValue))
            {
                // Throws ArgumentOutOfRangeException rather than ArgumentNullException for both
                // null and empty strings.
                throw new ArgumentOutOfRangeException(parameterName, "Parameter is Null.");
            }
        }

        /// <summary>
        /// Check the MapType is valid or not. 
        /// </summary>
        /// <param name="mapType">MapType value.</param>
        /// <param name="parameterName">MapType ParameterName.</param>
        public static void CheckMapTypeIsValid(MapType mapType, string parameterName)
        {
            switch (mapType)
            {
                case MapType.Road:
                case MapType.Satellite:
                case MapType.Hybrid:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(parameterName, "MapType out of range");
            }
        }

        /// <summary>
        /// Check the ZoomLevle is valid or not.
        /// </summary>
        /// <param name="zoomLevel">ZoomLevle value.</param>
        /// <param name="parameterName">ZoomLevle ParmaterName.</param>
        public static void CheckZoomLevelIsValid(ZoomLevel zoomLevel, string parameterName)
        {
            // Only ZoomLevel01 to ZoomLevel15 are accepted; any other enum value throws.
            switch (zoomLevel)
            {
                case ZoomLevel.ZoomLevel01:
                case ZoomLevel.ZoomLevel02:
                case ZoomLevel.ZoomLevel03:
                case ZoomLevel.ZoomLevel04:
                case ZoomLevel.ZoomLevel05:
                case ZoomLevel.ZoomLevel06:
                case ZoomLevel.ZoomLevel07:
                case ZoomLevel.ZoomLevel08:
                case ZoomLevel.ZoomLevel09:
                case ZoomLevel.ZoomLevel10:
                case ZoomLevel.ZoomLevel11:
                case ZoomLevel.ZoomLevel12:
                case ZoomLevel.ZoomLevel13:
                case ZoomLevel.ZoomLevel14:
                case ZoomLevel.ZoomLevel15:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(parameterName, "ZoomLevel Out of Range");
            }
        }
        internal static void CheckRegulateModeIsValid(RegulateMode regulateMode, string parameterName)
        {
            switch (regulateMode)
            {
                case RegulateMode.None:
                case RegulateMode.FixExtent:
                case RegulateMode.FixSize:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(parameterName, "RegulateMode is is invalid.");
            }
        }
        internal static void CheckPointIsValid(PointF pointF, string parameterName)
        {
            CheckLongitudeIsValid(pointF.X, parameterName);
            CheckLatitudeIsValid(pointF.Y, parameterName);

        }

        internal static void CheckLongitudeIsValid(double longitude, string parameterName)
        {
            // Longitude is expected in the 0 to 360 convention here, unlike the -180 to 180 input
            // that GetTileNumberX assumes.
            if (longitude < 0)
            {
                throw new ArgumentOutOfRangeException(parameterName, "Lontitude should be bigger than 0 degree.");
            }

            if (longitude > 360)
            {
                throw new ArgumentOutOfRangeException(parameterName, "Lontitude should be smaller than 360 degree.");
            }
        }

        internal static void CheckLatitudeIsValid(double latitude, string parameterName)
        {
            if (latitude < -90)
            {
                throw new ArgumentOutOfRangeException(parameterName, "Latitude should be bigger than -90 degree.");
            }

            if (latitude > 90)
            {
                throw new ArgumentOutOfRangeException(parameterName, "Latitude should be smaller than 90 degree.");
            }
        }
        #endregion

    }

}
