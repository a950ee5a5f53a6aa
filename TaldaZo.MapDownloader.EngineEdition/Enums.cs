/*
 * Map kinds, zoom levels and fitting modes used to choose and name tiles.
 */
namespace TaldaZo.MapDownloader.EngineEdition
{
    public enum MapType
    {
        Road = 1,
        Satellite = 2,
        Hybrid = 3,
    }

    public enum RegulateMode
    {
        None,
        FixExtent,
        FixSize,
    }
    
    public enum ZoomLevel
    {
        /// <summary>
        /// Starts at 1 so that the cast (int)ZoomLevel gives the zoom number written into URLs and
        /// file names.
        /// </summary>
        ZoomLevel01 = 1,
        ZoomLevel02,
        ZoomLevel03,
        ZoomLevel04,
        ZoomLevel05,
        ZoomLevel06,
        ZoomLevel07,
        ZoomLevel08,
        ZoomLevel09,
        ZoomLevel10,
        ZoomLevel11,
        ZoomLevel12,
        ZoomLevel13,
        ZoomLevel14,
        ZoomLevel15,
        ZoomLevel16,
        ZoomLevel17,
        ZoomLevel18,
        ZoomLevel19,
    }
}
