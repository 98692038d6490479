namespace Obmevex.Util
{
    /// <summary>
    /// 经纬度坐标点（Utils 的坐标系换算与测距）
    /// </summary>
    public class Point
    {
        /// <summary>经度</summary>
        public double longitude { get; set; }
        /// <summary>纬度</summary>
        public double latitude { get; set; }
    }
}
