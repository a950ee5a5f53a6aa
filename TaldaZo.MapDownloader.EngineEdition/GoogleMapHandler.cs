/*
 * Builds Google tile download URLs for a tile: one URL for road or satellite, and two for hybrid.
 * Built-in URL templates are used unless the app settings GoogleMapUrlTemplate or
 * GoogleSatelliteUrlTemplate replace them. Each URL is filled with a random server digit, the tile
 * column and row, the zoom number and a random prefix of "Galileo".
 */
using System;
using System.Configuration;
using System.Collections.ObjectModel;

namespace TaldaZo.MapDownloader.EngineEdition
{
    internal class GoogleMapHandler : MapHandlerBase
    {
        public GoogleMapHandler()
        {
            this.Name = "G";
        }

        protected override Collection<string> GetDownloadUrlsCore(Tile tile)
        {
            Collection<string> downloadUrls = new Collection<string>();

            Random rd = new Random();
            // Server digit 0 to 3 for the {0} slot, shared by every URL of this tile.
            string s = rd.Next(0, 4).ToString();

            string templateMapUrl = @"http://mt{0}.google.com/vt/v=w2.104&hl=en&x={1}&y={2}&z={3}&s={4}";
            // A replacement template may use the placeholders {0} to {4}: server digit, column,
            // row, zoom number and the Galileo prefix.
            if (ConfigurationManager.AppSettings["GoogleMapUrlTemplate"] != null)
            {
                templateMapUrl = ConfigurationManager.AppSettings["GoogleMapUrlTemplate"];
            }

            string templateSatelliteUrl = @"http://khm{0}.google.com/kh/v=57&x={1}&y={2}&z={3}&s={4}";
            if (ConfigurationManager.AppSettings["GoogleSatelliteUrlTemplate"] != null)
            {
                templateSatelliteUrl = ConfigurationManager.AppSettings["GoogleSatelliteUrlTemplate"];
            }

            switch (tile.MapType)
            {
                case MapType.Road:
                    downloadUrls.Add(String.Format(templateMapUrl, s, tile.TileNumberX, tile.TileNumberY, (int)tile.ZoomLevel, GetGalileo()));
                    break;
                case MapType.Satellite:
                    downloadUrls.Add(String.Format(templateSatelliteUrl, s, tile.TileNumberX, tile.TileNumberY, (int)tile.ZoomLevel, GetGalileo()));
                    break;
                case MapType.Hybrid:
                    // The satellite URL comes first and the road URL second, so Tile.GetImage,
                    // which draws each result at the same origin in order, lays the road layer
                    // over the satellite image.
                    downloadUrls.Add(String.Format(templateSatelliteUrl, s, tile.TileNumberX, tile.TileNumberY, (int)tile.ZoomLevel, GetGalileo()));
                    downloadUrls.Add(String.Format(templateMapUrl, s, tile.TileNumberX, tile.TileNumberY, (int)tile.ZoomLevel, GetGalileo()));
                    break;
            }

            return downloadUrls;
        }

        private string GetGalileo()
        {
            string g = "Galileo";
            Random rd = new Random();
            // Next(7) returns 0 to 6, so the result runs from an empty string to the first six
            // letters.
            int x = rd.Next(7);

            return g.Substring(0, x);
        }

        public int GetSatelliteZoomLevel(ZoomLevel zoomLevel)
        {
            // ZoomLevel05 gives 12, and ZoomLevel17 gives 0.
            return 17 - (int)zoomLevel;
        }
    }
}
