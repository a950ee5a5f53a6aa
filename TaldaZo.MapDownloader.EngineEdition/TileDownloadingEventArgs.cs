using System;

namespace TaldaZo.MapDownloader.EngineEdition
{
    /// <summary>
    /// Defines the TileDownloading Event Argument.
    /// </summary>
    public class TileDownloadingEventArgs:EventArgs
    {
        private Tile tile;

        /// <summary>
        /// Initializes a new instance of the <see cref="TileDownloadingEventArgs"/> class.
        /// </summary>
        public TileDownloadingEventArgs()
            : this(new Tile())
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TileDownloadingEventArgs"/> class.
        /// </summary>
        /// <param name="tile">The tile.</param>
        public TileDownloadingEventArgs(Tile tile)
        {
            this.tile = tile;
        }

        /// <summary>
        /// Gets or sets the tile.
        /// </summary>
        public Tile Tile
        {
            get { return this.tile; }
            set { this.tile = value; }
        }
    }
}
