/*
 * Outcomes of one tile download, as Tile.GetImage sets them.
 */
namespace TaldaZo.MapDownloader.EngineEdition
{
    public enum DownloadResult
    {
        None,
        Successed,
        EmptyData,
        Locked,
        TimeOut,
    }
}
