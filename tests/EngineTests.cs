/*
 * Exercises the tile engine from coordinates to files: tile numbering and quadkeys, file paths,
 * rectangle containment, tile lists over a rectangle, world-file text, parameter range checks, and
 * how GetImage reports a server's answer. The network tests first point the process-wide proxy at
 * a local listener through Http, so no request leaves the machine. The event test shares state
 * with its two handlers through instance fields, which xUnit builds fresh for each test.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Net;
using TaldaZo.MapDownloader.EngineEdition;
using Xunit;

namespace TaldaZo.Tests
{
    public class EngineTests
    {
        /// <summary>
        /// Set before the handlers are attached, so the handlers can compare the sender and the
        /// event's tile by reference.
        /// </summary>
        private MapEngine mapEngine;
        private Tile firstTile;
        /// <summary>
        /// Raised by the handlers; one GetImage call must leave each counter at exactly one.
        /// </summary>
        private int downloading;
        private int downloaded;

        [Fact]
        public void MapEngineRelaysTheTileEventsOfADownload()
        {
            // Starts the stub tile server on a free port and sets the proxy to it; disposing the
            // listener at the end of the block stops it.
            using (HttpListener standIn = Http.StartStandIn())
            {
                this.mapEngine = new MapEngine(MapType.Satellite);
                // The first tile of the rectangle at zoom 5 is the one whose download is watched.
                this.firstTile = this.mapEngine.GetTilesByZoomLevel(new RectangleD(100, 101, 10, 11), ZoomLevel.ZoomLevel05)[0];
                this.mapEngine.TileDownloading += new EventHandler<TileDownloadingEventArgs>(this.mapEngine_TileDownloading);
                this.mapEngine.TileDownloaded += new EventHandler<TileDownloadedEventArgs>(this.mapEngine_TileDownloaded);

                // The tile is downloaded on its own, yet the handlers expect the engine to raise
                // both events with itself as sender and this same tile object.
                TileImage tileImage = this.firstTile.GetImage();

                Assert.Equal(DownloadResult.Successed, tileImage.DownloadResult);
                Assert.Equal(1, this.downloading);
                Assert.Equal(1, this.downloaded);
            }
        }

        private void mapEngine_TileDownloading(object sender, TileDownloadingEventArgs e)
        {
            Assert.Same(this.mapEngine, sender);
            Assert.Same(this.firstTile, e.Tile);
            this.downloading++;
        }

        private void mapEngine_TileDownloaded(object sender, TileDownloadedEventArgs e)
        {
            Assert.Same(this.mapEngine, sender);
            Assert.Same(this.firstTile, e.Tile);
            this.downloaded++;
        }

        [Theory]
        [InlineData(200, "text/plain", DownloadResult.Locked)]
        [InlineData(403, "text/html", DownloadResult.Locked)]
        [InlineData(404, "text/html", DownloadResult.EmptyData)]
        public void GetImageTellsTheServersAnswer(int statusCode, string contentType, DownloadResult expected)
        {
            // One status and type pair is given, so the scripted server sends that same answer to
            // every request.
            using (ScriptedServer server = new ScriptedServer(statusCode, contentType))
            using (Bitmap emptyImage = new Bitmap(256, 256))
            {
                // With the 200 text/plain answer, the download counts as Locked and not as a
                // success, even though the status is OK.
                Assert.Equal(expected, new Tile(1, 1, ZoomLevel.ZoomLevel02).GetImage(emptyImage).DownloadResult);
                // The caller's empty image is still its own to use.
                Assert.Equal(256, emptyImage.Width);
            }
        }

        [Fact]
        public void CheckParameterIsInRangeRefusesAValueOutside()
        {
            // A value equal to the upper bound of 0 to 4 passes, so both bounds are inclusive.
            Helper.CheckParameterIsInRange(4, "value", 0, 4);
            Assert.Throws<ArgumentOutOfRangeException>(delegate { Helper.CheckParameterIsInRange(5, "value", 0, 4); });
            Assert.Throws<ArgumentOutOfRangeException>(delegate { Helper.CheckParameterIsInRange(-1, "value", 0, 4); });
        }

        [Fact]
        public void GetImageTimesOutWhenNothingListens()
        {
            // The port's listener was stopped again inside FreePort, and the test expects a
            // request through this proxy to end as TimeOut.
            Http.UseProxy(Http.FreePort());
            Assert.Equal(DownloadResult.TimeOut, new Tile(1, 1, ZoomLevel.ZoomLevel02).GetImage().DownloadResult);
        }

        [Fact]
        public void TileNumbersAndQuadkeysFollowTheMercatorGrid()
        {
            // Zoom 1 has two columns, and longitude 0 falls at (0 + 180) / 360 × 2 = 1, the start
            // of the eastern column.
            Assert.Equal(1, Helper.GetTileNumberX(0, ZoomLevel.ZoomLevel01));
            // 190 degrees east is 170 degrees west.
            Assert.Equal(0, Helper.GetTileNumberX(190, ZoomLevel.ZoomLevel01));
            Assert.Equal(0, Helper.GetTileNumberY(80, ZoomLevel.ZoomLevel01));
            Assert.Equal(1, Helper.GetTileNumberY(-80, ZoomLevel.ZoomLevel01));
            // The double overload takes degrees: (100 + 180) / 360 × 8 = 6.2 gives column 6.
            Tile tile = new Tile(100.0, 10.0, ZoomLevel.ZoomLevel03);
            Assert.Equal(6, tile.TileNumberX);
            Assert.Equal(3, tile.TileNumberY);
            // Quadkey digits take one bit of x plus twice the bit of y per level: for x 3 (binary
            // 11) and y 1 (binary 01) this gives 1 then 1 + 2 = 3, so "13".
            Assert.Equal("13", new VirtualEarthHandler().GetSatelliteKey(3, 1, ZoomLevel.ZoomLevel02));
        }

        [Fact]
        public void GetPathFilenameNestsTheQuadkeyInFolders()
        {
            string separator = Path.DirectorySeparatorChar.ToString();
            // The subfolder "1" matches the start of the quadkey "13" for the same tile, and the
            // name holds x, y and zoom.
            string expected = "dl" + separator + "1" + separator + "VM-3-1-2.png";
            Assert.Equal(expected, new Tile(3, 1, ZoomLevel.ZoomLevel02, MapType.Road).GetPathFilename("dl"));
            // A folder given with a trailing separator yields the same path, with no doubled
            // separator.
            Assert.Equal(expected, new Tile(3, 1, ZoomLevel.ZoomLevel02, MapType.Road).GetPathFilename("dl" + separator));
            Assert.EndsWith("VS-3-1-2.jpg", new Tile(3, 1, ZoomLevel.ZoomLevel02, MapType.Satellite).GetPathFilename("dl"));
            Assert.EndsWith("VH-3-1-2.png", new Tile(3, 1, ZoomLevel.ZoomLevel02, MapType.Hybrid).GetPathFilename("dl"));
        }

        [Fact]
        public void RectangleContainsOnlyWholeTilesInDegreesEast()
        {
            // Tile 5, 3 at zoom 3 spans 45 to 90 degrees east and 0 to 41 degrees north.
            Tile tile = new Tile(5, 3, ZoomLevel.ZoomLevel03);
            // The rectangle runs from 44 to 91 degrees east and from 1 degree south to 42 north,
            // so the whole tile fits.
            Assert.True(new RectangleD(44, 91, -1, 42).Contains(tile));
            // A west edge of 46 cuts off one degree of the tile, and a partly covered tile does
            // not count.
            Assert.False(new RectangleD(46, 91, -1, 42).Contains(tile));
            // Tile 1, 3 spans 135 to 90 degrees west, that is 225 to 270 degrees east.
            Assert.True(new RectangleD(224, 271, -1, 42).Contains(new Tile(1, 3, ZoomLevel.ZoomLevel03)));
            // A point on the edge counts as inside.
            Assert.True(new RectangleD(0, 10, 0, 10).Contains(new PointD(10, 0)));
            Assert.False(new RectangleD(0, 10, 0, 10).Contains(new PointD(10.1, 0)));
        }

        [Fact]
        public void GetTilesByZoomLevelWalksReversedBounds()
        {
            // East and west are given in reverse, as are north and south; longitudes 44.9 to 134.9
            // give columns 4 to 6 and latitudes 41 to −41 give rows 2 to 5, so 3 × 4 = 12 tiles.
            Collection<Tile> tiles = new MapEngine().GetTilesByZoomLevel(new RectangleD(134.9, 44.9, 41, -41), ZoomLevel.ZoomLevel03);

            Assert.Equal(12, tiles.Count);
            // The list starts at column 6, row 5, which holds the first longitude (134.9) and the
            // southern latitude (−41).
            Assert.Equal(6, tiles[0].TileNumberX);
            Assert.Equal(5, tiles[0].TileNumberY);
            Assert.Equal(4, tiles[11].TileNumberX);
            Assert.Equal(2, tiles[11].TileNumberY);
        }

        [Fact]
        public void WorldFileHasANegativeYPixelSizeFromTheTopLeftCorner()
        {
            // The rectangle runs from 10 to 20 degrees east and from 30 to 40 degrees north, in an
            // image 100 pixels wide and 200 high.
            string[] lines = MapEngine.GetWorldFileText(new RectangleD(10, 20, 30, 40), 100, 200).Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

            // Pixel width is (20 − 10) / 100 = 0.1, pixel height is −(40 − 30) / 200 = −0.05, the
            // rotation terms are zero and the origin is the top-left corner at 10, 40; the empty
            // last entry is there because the text ends with a newline.
            Assert.Equal(new string[] { "0.1", "0.000", "0.000", "-0.05", "10", "40", "" }, lines);
        }
    }
}
