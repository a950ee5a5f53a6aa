using System;
using System.Collections.ObjectModel;

namespace TaldaZo.MapDownloader.EngineEdition
{
    /// <summary>
    /// Defines MapHandlerBase Type
    /// </summary>
    abstract class MapHandlerBase
    {
        #region Property

        private string name;

        /// <summary>
        /// Gets or sets name.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            protected set
            {
                name = value;
            }
        }

        #endregion

        #region Abstract Method

        /// <summary>
        /// Gets the download urls.
        /// </summary>
        /// <param name="tile">The tile.</param>
        /// <returns></returns>
        protected abstract Collection<string> GetDownloadUrlsCore(Tile tile);
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="MapHandlerBase"/> class.
        /// </summary>
        protected MapHandlerBase()
        {
            this.name = "";
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Gets the download urls.
        /// </summary>
        /// <param name="tile">The tile.</param>
        /// <returns></returns>
        public Collection<string> GetDownloadUrls(Tile tile)
        {
            return this.GetDownloadUrlsCore(tile);
        }
        /// <summary>
        /// Gets the satellite key.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="zoomLevel">The zoom level.</param>
        /// <returns></returns>
        public string GetSatelliteKey(int x, int y, ZoomLevel zoomLevel)
        {
            return GetSatelliteKeyCore(x, y, zoomLevel);
        }

        #endregion

        #region Helper Method

        /// <summary>
        /// Gets the satellite key.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="zoomLevel">The zoom level.</param>
        /// <returns></returns>
        protected virtual string GetSatelliteKeyCore(int x, int y, ZoomLevel zoomLevel)
        {
            // 2^zl x 2^zl tiles at quadtree/binary zoom level zl 

            string key = "";
            int zl = (int)zoomLevel;

            // Emits one digit per level from the most significant bit down, so the key length
            // equals the zoom level.
            for (int i = zl; i > 0; i--)
            {
                // Shift binds looser than subtraction, so this is 1 << (i - 1).
                int k = 1 << i - 1;
                int digit = 0;

                if ((x & k) != 0)
                {
                    digit += 1;
                }

                if ((y & k) != 0)
                {
                    digit += 2;
                }

                // Digit is 0 to 3: x bit adds 1, y bit adds 2; x=3, y=1 at zoom 2 gives "13".
                key += digit;
            }
            return key;
        }
 
        #endregion
    }
}
