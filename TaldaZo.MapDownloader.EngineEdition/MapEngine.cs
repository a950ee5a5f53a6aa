using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Globalization;

namespace TaldaZo.MapDownloader.EngineEdition
{
    /// <summary>
    /// Defines the MapEngine to Download the maps.
    /// </summary>
    public class MapEngine
    {
        #region Field

        private string cacheDirectory;

        private int httpTimeout;

        private MapType mapType;

        #endregion

        #region Public Event

        /// <summary>
        /// Occurs when [tile downloading].
        /// </summary>
        public event EventHandler<TileDownloadingEventArgs> TileDownloading;

        /// <summary>
        /// Occurs when [tile downloaded].
        /// </summary>
        public event EventHandler<TileDownloadedEventArgs> TileDownloaded;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MapEngine"/> class.
        /// </summary>
        public MapEngine()
            : this(MapType.Road)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapEngine"/> class.
        /// </summary>
        /// <param name="mapType">Type of the map.</param>
        public MapEngine(MapType mapType)
        {
            this.mapType = mapType;
            // Milliseconds, so the default is 30 seconds.
            this.httpTimeout = 30000;
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Called when [tile downloading].
        /// </summary>
        /// <param name="e">The <see cref="TaldaZo.MapDownloader.EngineEdition.TileDownloadingEventArgs"/> instance containing the event data.</param>
        protected virtual void OnTileDownloading(TileDownloadingEventArgs e)
        {
            // Raised with the engine as sender, not the tile that fired the event.
            if (TileDownloading != null)
            {
                TileDownloading(this, e);
            }
        }

        private void tile_TileDownloading(object sender, TileDownloadingEventArgs e)
        {
            this.OnTileDownloading(e);
        }

        /// <summary>
        /// Called when [tile downloaded].
        /// </summary>
        /// <param name="e">The <see cref="TaldaZo.MapDownloader.EngineEdition.TileDownloadedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnTileDownloaded(TileDownloadedEventArgs e)
        {
            if (TileDownloaded != null)
            {
                TileDownloaded(this, e);
            }
        }

        private void tile_TileDownloaded(object sender, TileDownloadedEventArgs e)
        {
            this.OnTileDownloaded(e);
        }
        #endregion

        #region Property

        /// <summary>
        /// Gets or sets the cache directory.
        /// </summary>
        /// <value>The cache directory.</value>
        public string CacheDirectory
        {
            get { return this.cacheDirectory; }
            set 
            {
                cacheDirectory = value;
                // Throws NullReferenceException when value is null; creating the directory is a
                // side effect of every assignment.
                if (!cacheDirectory.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.InvariantCulture))
                {
                    cacheDirectory += System.IO.Path.DirectorySeparatorChar;
                }
                System.IO.Directory.CreateDirectory(cacheDirectory);
            }
        }

        /// <summary>
        /// Gets or sets the type of the map.
        /// </summary>
        /// <value>The type of the map.</value>
        public MapType MapType
        {
            get
            {
                return this.mapType;
            }
            set
            {
                mapType = value;
            }
        }

        /// <summary>
        /// Gets or sets the HTTP timeout.
        /// </summary>
        /// <value>The HTTP timeout.</value>
        public int HttpTimeout
        {
            get { return this.httpTimeout; }
            set { this.httpTimeout = value; }
        }
        #endregion

        #region GetTilesByZoomLevel Method

        /// <summary>
        /// Gets the tiles by zoom level.
        /// </summary>
        /// <param name="downloadArea">The download area.</param>
        /// <param name="downloadZoomLevel">The download zoom level.</param>
        /// <returns></returns>
        public Collection<Tile> GetTilesByZoomLevel(RectangleD downloadArea, ZoomLevel downloadZoomLevel)
        {
            Collection<Tile> tiles = new Collection<Tile>();
            int minX = Helper.GetTileNumberX(downloadArea.MinX, downloadZoomLevel);
            int maxX = Helper.GetTileNumberX(downloadArea.MaxX, downloadZoomLevel);
            // Row numbers grow southward, so the area's MaxY gives the smaller row and MinY the
            // larger.
            int minY = Helper.GetTileNumberY(downloadArea.MaxY, downloadZoomLevel);
            int maxY = Helper.GetTileNumberY(downloadArea.MinY, downloadZoomLevel);

            int tileX = minX;
            // Counts use Math.Abs and a signed step, so reversed bounds still produce the full
            // inclusive range, e.g. columns 5..3 yield 5, 4, 3.
            for (int i = 0; i <= Math.Abs(maxX - minX); i++)
            {
                int tileY = minY;
                for (int j = 0; j <= Math.Abs(maxY - minY); j++)
                {
                    Tile tile = new Tile(tileX, tileY, downloadZoomLevel, this.mapType);
                    // Each tile is wired to the engine's relay handlers, so subscribing on the
                    // engine receives events from all returned tiles.
                    tile.TileDownloading += new EventHandler<TileDownloadingEventArgs>(this.tile_TileDownloading);
                    tile.TileDownloaded += new EventHandler<TileDownloadedEventArgs>(this.tile_TileDownloaded);
                    tiles.Add(tile);
                    tileY = minY >= maxY ? tileY - 1 : tileY + 1;
                }
                tileX = minX >= maxX ? tileX - 1 : tileX + 1;
            }

            return tiles;

        }

        #endregion

        #region Helper Method

        /// <summary>
        ///  Converts the extent of the map to the real world text.
        /// </summary>
        /// <param name="imageExtent">The image extent.</param>
        /// <param name="imageWidth">Width of the image.</param>
        /// <param name="imageHeight">Height of the image.</param>
        public static string GetWorldFileText(RectangleD imageExtent, int imageWidth, int imageHeight)
        {
            StringBuilder worldFileText = new StringBuilder();

            // Pixel width in map units; the height line below is negative, as world files expect
            // for north-up images.
            worldFileText.AppendLine(
                (imageExtent.Width / imageWidth).ToString(CultureInfo.InvariantCulture));

            worldFileText.AppendLine("0.000");

            worldFileText.AppendLine("0.000");

            worldFileText.AppendLine(
                (-imageExtent.Height / imageHeight).ToString(CultureInfo.InvariantCulture));

            // The last two lines give the upper-left corner coordinate.
            worldFileText.AppendLine(imageExtent.MinX.ToString(CultureInfo.InvariantCulture));

            worldFileText.AppendLine(imageExtent.MaxY.ToString(CultureInfo.InvariantCulture));

            return worldFileText.ToString();
        }

        private ZoomLevel GetZoomLevelBySize(int imageWidth, int imageHeight, double extentWidth, double extentHeight)
        {
            return ZoomLevel.ZoomLevel01;
        }
        #endregion
    }
}
