/*
 * Builds the download URL for a tile from its quadtree key, which the base class computes. Road,
 * satellite and hybrid tiles each get one URL, differing in host letter, path prefix and
 * extension; any other map type gets an empty collection. The key's first digit picks the host
 * number, and its length, which equals the zoom level, is the query value.
 */
using System.Collections.ObjectModel;

namespace TaldaZo.MapDownloader.EngineEdition
{
    class VirtualEarthHandler : MapHandlerBase
    {

        public VirtualEarthHandler()
        {
            this.Name = "V";
        }

        protected override Collection<string> GetDownloadUrlsCore(Tile tile)
        {
            Collection<string> urls = new Collection<string>();
            string key = "";
            if (tile.MapType == MapType.Road)
            {
                key = GetSatelliteKey(tile.TileNumberX, tile.TileNumberY, tile.ZoomLevel);
                // For tile (3, 5) at zoom 3 the key is "213", so the host digit is 2, the path is
                // r213.png and g is 3.
                urls.Add(string.Format("http://r{0}.ortho.tiles.virtualearth.net/tiles/r{1}{2}?g={3}",key[0].ToString(), key, ".png" ,key.Length.ToString()));
            }
            else if (tile.MapType == MapType.Satellite)
            {
                key = GetSatelliteKey(tile.TileNumberX, tile.TileNumberY, tile.ZoomLevel);

                urls.Add(string.Format("http://h{0}.ortho.tiles.virtualearth.net/tiles/a{1}{2}?g={3}", key[0].ToString(), key, ".jpg", key.Length.ToString()));
            }
            else if (tile.MapType == MapType.Hybrid)
            {
                key = GetSatelliteKey(tile.TileNumberX, tile.TileNumberY, tile.ZoomLevel);

                urls.Add(string.Format("http://h{0}.ortho.tiles.virtualearth.net/tiles/h{1}{2}?g={3}", key[0].ToString(), key, ".jpg", key.Length.ToString()));
            }
            return urls;
        }
    }
}
