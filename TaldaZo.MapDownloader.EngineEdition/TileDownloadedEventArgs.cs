#region Directives
using System;
#endregion

namespace TaldaZo.MapDownloader.EngineEdition
{
    /// <summary>
    /// Defines the TileDownloaded Event Argument.
    /// </summary>
    public class TileDownloadedEventArgs : EventArgs
    {
        #region Field

        private Tile tile;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TileDownloadedEventArgs"/> class.
        /// </summary>
        public TileDownloadedEventArgs()
            : this(new Tile())
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TileDownloadedEventArgs"/> class.
        /// </summary>
        /// <param name="tile">The tile.</param>
        public TileDownloadedEventArgs(Tile tile)
        {
            this.tile = tile;
        }
        #endregion

        #region Property

        /// <summary>
        /// Gets or sets the tile.
        /// </summary>
        public Tile Tile
        {
            get { return this.tile; }
            set { this.tile = value; }
        }
        #endregion
    }

    /// <summary>
    /// Defines the BeforeDownload Event Argument.
    /// </summary>
    public class BeforeDownloadEventArgs : EventArgs
    {
        #region Field

        private int totalTileCount;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeDownloadEventArgs"/> class.
        /// </summary>
        public BeforeDownloadEventArgs()
            : this(0)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeDownloadEventArgs"/> class.
        /// </summary>
        /// <param name="totalTileCount">The total tile count.</param>
        public BeforeDownloadEventArgs(int totalTileCount)
        {
            this.totalTileCount = totalTileCount;
        }
        #endregion

        #region Property

        /// <summary>
        /// Gets or sets the total tile count.
        /// </summary>
        public int TotalTileCount
        {
            get { return this.totalTileCount; }
            set { this.totalTileCount = value; }
        }
        #endregion
    }

    /// <summary>
    /// Defines the CompletedDownload Event Argument.
    /// </summary>
    public class CompletedDownloadEventArgs : EventArgs
    { }

}
