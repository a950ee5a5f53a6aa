/*
 * Represents one map tile by column, row, zoom and map type, and downloads its image. Every
 * constructor ends in the four-argument integer one, which fills in the tile's centre coordinates
 * and sets a VirtualEarthHandler that supplies URLs, the path key and a name prefix. GetImage
 * requests each URL in turn, draws every result onto one TileImage bitmap and records a
 * DownloadResult. It raises TileDownloading once before the requests and TileDownloaded after each
 * one. GetPathFilename builds the cache path from the handler's key and the tile's numbers.
 */
using System;
using System.IO;
using System.Net;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Collections.ObjectModel;

namespace TaldaZo.MapDownloader.EngineEdition
{
    public class Tile
    {
        /// <summary>
        /// Either the coordinates passed to a constructor or property, or the tile centre computed
        /// by the integer constructor.
        /// </summary>
        private double xCoordinate;
        private double yCoordinate;
        private int tileNumberX;
        private int tileNumberY;
        private ZoomLevel zoomLevel;
        private MapType mapType;
        private MapHandlerBase mapHandler;

        public event EventHandler<TileDownloadingEventArgs> TileDownloading;

        public event EventHandler<TileDownloadedEventArgs> TileDownloaded;

        protected virtual void OnTileDownloading(TileDownloadingEventArgs e)
        {
            // Copied to a local first, so a handler removed by another thread between the check
            // and the call cannot cause a NullReferenceException.
            EventHandler<TileDownloadingEventArgs> handler = TileDownloading;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnTileDownloaded(TileDownloadedEventArgs e)
        {
            EventHandler<TileDownloadedEventArgs> handler = TileDownloaded;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Tile 0,0 at zoom 1 as a road map, with its centre as coordinates.
        /// </summary>
        public Tile()
            : this(0, 0, ZoomLevel.ZoomLevel01, MapType.Road)
        {
        }

        public Tile(PointD pointD, ZoomLevel zoomLevel)
            : this(
                Helper.GetTileNumberX(pointD.X, zoomLevel),
                Helper.GetTileNumberY(pointD.Y, zoomLevel),
                zoomLevel,
                MapType.Road
            )
        {
        }

        /// <summary>
        /// The chained constructor first sets the tile centre, and this body then replaces it with
        /// the exact coordinates given. The PointD and four-argument double constructors keep the
        /// centre.
        /// </summary>
        public Tile(double xCoordinate, double yCoordinate, ZoomLevel zoomLevel)
            : this(
                Helper.GetTileNumberX(xCoordinate, zoomLevel),
                Helper.GetTileNumberY(yCoordinate, zoomLevel),
                zoomLevel,
                MapType.Road
            )
        {
            this.xCoordinate = xCoordinate;
            this.yCoordinate = yCoordinate;
        }

        public Tile(int tileX, int tileY, ZoomLevel zoomLevel)
            : this(tileX, tileY, zoomLevel, MapType.Road)
        {
        }

        public Tile(double xCoordinate, double yCoordinate, ZoomLevel zoomLevel, MapType mapType)
            : this(
                Helper.GetTileNumberX(xCoordinate, zoomLevel),
                Helper.GetTileNumberY(yCoordinate, zoomLevel),
                zoomLevel,
                mapType
            )
        {
        }

        public Tile(int tileNumberX, int tileNumberY, ZoomLevel zoomLevel, MapType mapType)
        {
            this.tileNumberX = tileNumberX;
            this.tileNumberY = tileNumberY;
            this.zoomLevel = zoomLevel;
            this.mapType = mapType;

            // No constructor assigns the coordinate fields before this body runs, so both are
            // still 0 here and the centre is always computed. The tile numbers and zoom are
            // assigned above first because the Get...Coordinate methods read them.
            if (xCoordinate == 0 && yCoordinate == 0)
            {
                xCoordinate = (this.GetMaxCoordinateX() + this.GetMinCoordinateX()) / 2;
                yCoordinate = (this.GetMaxCoordinateY() + this.GetMinCoordinateY()) / 2;
            }

            mapHandler = new VirtualEarthHandler();
        }

        public MapType MapType
        {
            get
            {
                return this.mapType;
            }
            set
            {
                this.mapType = value;
            }
        }

        public double XCoordinate
        {
            get { return xCoordinate; }
            set
            {
                // The column is recomputed at the current zoom, so set ZoomLevel first when both
                // change.
                this.tileNumberX = Helper.GetTileNumberX(value, zoomLevel);
                this.xCoordinate = value;
            }
        }

        public double YCoordinate
        {
            get { return yCoordinate; }
            set
            {
                this.tileNumberY = Helper.GetTileNumberY(value, zoomLevel);
                this.yCoordinate = value;
            }
        }

        public ZoomLevel ZoomLevel
        {
            get { return zoomLevel; }
            // Only the zoom is replaced. Tile numbers and coordinates keep the values worked out
            // for the old zoom.
            set
            {
                this.zoomLevel = value;
            }
        }

        public int TileNumberX
        {
            get { return tileNumberX; }
            // Setting a tile number leaves XCoordinate and YCoordinate as they were, so they may
            // then lie outside this tile.
            set
            {
                this.tileNumberX = value;
            }
        }

        public int TileNumberY
        {
            get { return tileNumberY; }
            set
            {
                this.tileNumberY = value;
            }
        }

        public string GetPathFilename(string downloadFolder)
        {
            StringBuilder sb = new StringBuilder();

            // Adds a trailing separator so that the key folders are joined below the folder and
            // not onto its last name.
            if (!downloadFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                downloadFolder += Path.DirectorySeparatorChar;
            }
            sb.Append(downloadFolder);

            string key = mapHandler.GetSatelliteKey(tileNumberX, tileNumberY, zoomLevel);
            // Each character of the key except the last becomes one folder level, so the key "120"
            // adds the nested folders 1 and 2. An empty key adds none.
            for (int j = 0; j < key.Length - 1; j++)
            {
                sb.Append(key[j].ToString() + Path.DirectorySeparatorChar);
            }

            // The file name is the handler's name followed by a type letter, column, row and zoom.
            // For example, a road tile at column 5, row 7, zoom 3 ends in M-5-7-3.png. A MapType
            // outside the three cases leaves only the handler name.
            sb.Append(mapHandler.Name);
            switch (MapType)
            {
                case MapType.Road:
                    sb.Append(string.Format("M-{0}-{1}-{2}.{3}", this.TileNumberX.ToString(), this.TileNumberY.ToString(), ((int)this.ZoomLevel).ToString(), "png"));
                    break;
                case MapType.Satellite:
                    sb.Append(string.Format("S-{0}-{1}-{2}.{3}", this.TileNumberX.ToString(), this.TileNumberY.ToString(), ((int)this.ZoomLevel).ToString(), "jpg"));
                    break;
                case MapType.Hybrid:
                    sb.Append(string.Format("H-{0}-{1}-{2}.{3}", this.TileNumberX.ToString(), this.TileNumberY.ToString(), ((int)this.ZoomLevel).ToString(), "png"));
                    break;
            }

            return sb.ToString();
        }

        public ImageFormat GetImageForamt()
        {
            ImageFormat imageFormat = null;
            // Matches the extensions in GetPathFilename: JPEG for satellite, and PNG for road and
            // hybrid. Any other MapType returns null.
            switch (this.MapType)
            {
                case MapType.Satellite:
                    imageFormat = ImageFormat.Jpeg;
                    break;
                case MapType.Road:
                case MapType.Hybrid:
                    imageFormat = ImageFormat.Png;
                    break;
            }

            return imageFormat;
        }

        public double GetMinCoordinateX()
        {
            // Longitude of the tile's first pixel column, TileNumberX × ImageSize. The maximum
            // uses the next tile's first pixel.
            return Helper.GetLongitudeFromPixel(TileNumberX * Helper.ImageSize, zoomLevel);
        }

        public double GetMaxCoordinateX()
        {
            return Helper.GetLongitudeFromPixel((TileNumberX + 1) * Helper.ImageSize, zoomLevel);
        }

        public double GetMinCoordinateY()
        {
            // The lower pixel edge, (row + 1) × ImageSize, is taken as the minimum, so latitude is
            // treated as falling as pixel y rises. If ImageSize were 256, row 3 would span pixels
            // 768 to 1024.
            return Helper.GetLatitudeFromPixel((TileNumberY + 1) * Helper.ImageSize, zoomLevel);
        }

        public double GetMaxCoordinateY()
        {
            return Helper.GetLatitudeFromPixel(TileNumberY * Helper.ImageSize, zoomLevel);
        }

        public TileImage GetImage()
        {
            // With null, locked or missing tiles draw a blank bitmap instead of a caller-supplied
            // placeholder.
            return this.GetImage(null);
        }

        public TileImage GetImage(Bitmap emptyImage)
        {
            TileImage tileImage = new TileImage();

            // With no URLs the loop never runs: no request is sent, TileDownloaded is not raised,
            // and the new TileImage is returned as built.
            Collection<string> urls = mapHandler.GetDownloadUrls(this);

            this.OnTileDownloading(new TileDownloadingEventArgs(this));

            Graphics graphics = null;

            foreach (string url in urls)
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1; .NET CLR 2.0.50727; .NET CLR 1.1.4322; .NET CLR 3.0.04506.648; .NET CLR 3.5.21022)";
                // A 10-second timeout. A request that times out raises a WebException that matches
                // none of the status checks below, so it ends as TimeOut.
                httpWebRequest.Timeout = 10000;

                // A fresh Graphics is made on the same bitmap for each URL after the previous one
                // is disposed, so every layer lands on tileImage.Bitmap.
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                graphics = Graphics.FromImage(tileImage.Bitmap);

                WebResponse webResponse = null;
                Bitmap bitmap = null;

                try
                {
                    webResponse = httpWebRequest.GetResponse();
                    Stream s = webResponse.GetResponseStream();

                    // A text answer, such as a page in place of an image, is read, discarded and
                    // counted as Locked. A content type that is neither text nor image leaves the
                    // result unchanged and bitmap null.
                    if (webResponse.ContentType.Contains("text"))
                    {
                        StreamReader sr = new StreamReader(s);
                        sr.ReadToEnd();
                        sr.Close();
                        sr.Dispose();

                        tileImage.DownloadResult = DownloadResult.Locked;
                    }
                    else if (webResponse.ContentType.Contains("image"))
                    {
                        bitmap = new Bitmap(s);
                        tileImage.DownloadResult = DownloadResult.Successed;
                    }
                }
                catch (Exception ex)
                {
                    // An error answer holds its connection too, so the finally block closes it.
                    if (ex is WebException)
                    {
                        webResponse = ((WebException)ex).Response;
                    }
                    // Only an exception of exactly type WebException can count as Locked or
                    // EmptyData. The status is found by searching the message for 403 or 503, or
                    // by a response URI containing "sorry", and 404 means EmptyData. Anything else
                    // is recorded as TimeOut and draws no emptyImage.
                    if (ex.GetType() == typeof(WebException) && ex.Message.Contains("403")
                        || ex.GetType() == typeof(WebException) && ex.Message.Contains("503")
                        || ex.GetType() == typeof(WebException) && ((WebException)ex).Response != null && ((WebException)ex).Response.ResponseUri.ToString().Contains("sorry")
                    )
                    {
                        tileImage.DownloadResult = DownloadResult.Locked;
                        bitmap = emptyImage;
                    }
                    else if (ex.GetType() == typeof(WebException) && ex.Message.Contains("404"))
                    {
                        tileImage.DownloadResult = DownloadResult.EmptyData;
                        bitmap = emptyImage;
                    }
                    else
                    {
                        tileImage.DownloadResult = DownloadResult.TimeOut;
                    }
                }
                finally
                {
                    // Raised after every URL, whether the request succeeded or failed, and before
                    // the image is drawn.
                    this.OnTileDownloaded(new TileDownloadedEventArgs(this));

                    // Null after an unrecognised content type, after a TimeOut, or for a locked or
                    // empty tile with no emptyImage. A blank ImageSize × ImageSize bitmap keeps
                    // the draw below valid.
                    if (bitmap == null)
                    {
                        bitmap = new Bitmap(Helper.ImageSize, Helper.ImageSize);
                    }
                    // Each result is drawn at the origin of the same bitmap, so a later URL's
                    // image covers an earlier one wherever it is opaque.
                    graphics.DrawImage(bitmap, 0, 0);
                    // The caller's empty image stays the caller's to use and dispose.
                    if (bitmap != null && bitmap != emptyImage)
                    {
                        bitmap.Dispose();
                        bitmap = null;
                    }
                    // The bitmap reads from the response stream, so the response, or the error
                    // answer, is closed only now; an open one holds its connection and stalls later
                    // requests.
                    if (webResponse != null)
                    {
                        webResponse.Close();
                    }
                }
            }
            // Disposes the Graphics left from the last URL. It is null only when no URL was tried.
            if (graphics != null)
            {
                graphics.Dispose();
            }

            // DownloadResult is overwritten for each URL, so with several URLs it reports only the
            // last request.
            return tileImage;
        }
    }
}
