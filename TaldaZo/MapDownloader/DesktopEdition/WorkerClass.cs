/*
 * Downloads map tiles to disk on a cancellable BackgroundWorker, retrying each tile until a result
 * other than TimeOut, Locked or None comes back or cancellation is requested. DownloadTile drives
 * the retry loop and reports through the two events, while DownloadOneTile makes one attempt and
 * reuses any file already on disk.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using TaldaZo.MapDownloader.EngineEdition;

namespace TaldaZo.MapDownloader.DesktopEdition
{
    /// <summary>
    /// 这是一个多线程下载的类，只要把需要下载的瓦片信息下给它就可以了
    /// </summary>
    public class WorkerClass : BackgroundWorker
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public WorkerClass()
        {
            this.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Raised after each attempt whose result is neither TimeOut nor Locked.
        /// </summary>
        public event EventHandler<EventArgs> FinishDownloadOneTile;
        /// <summary>
        /// Raised on every TimeOut or Locked result, just before the next retry.
        /// </summary>
        public event EventHandler<EventArgs> IPAddressLocked;
        protected virtual void OnIPAddressLocked(EventArgs e)
        {
            EventHandler<EventArgs> handler = this.IPAddressLocked;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnFinishDownloadOneTile(EventArgs e)
        {
            EventHandler<EventArgs> handler = this.FinishDownloadOneTile;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// 不断的下载一个瓦片，如果网络问题或者IP地址被封则一直尝试
        /// </summary>
        /// <param name="tile">地图瓦片</param>
        /// <param name="downloadPath">下载路径</param>
        public void DownloadTile(Tile tile, string downloadPath)
        {
            // Starts at None so the loop runs at least once; it retries on TimeOut, Locked or None
            // and stops on any other result, or when CancellationPending is set, which raises no
            // event.
            DownloadResult result = DownloadResult.None;
            while (result == DownloadResult.TimeOut
               || result == DownloadResult.Locked
               || result == DownloadResult.None)
            {
                if (this.CancellationPending)
                {
                    break;
                }
                result = DownloadOneTile(tile, downloadPath);
                if (result == DownloadResult.TimeOut
                   || result == DownloadResult.Locked)
                {
                    OnIPAddressLocked(new EventArgs());
                    continue;
                }
                else
                {
                    OnFinishDownloadOneTile(new EventArgs());
                }
            }
        }

        private DownloadResult DownloadOneTile(Tile tile, string downloadPath)
        {
            DownloadResult result = DownloadResult.None;
            string pathFilename = tile.GetPathFilename(downloadPath);
            // Creates the tile's folder first so the save below has a target; CreateDirectory does
            // nothing if the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(pathFilename));
            // An existing file counts as a success without contacting the server, so a rerun skips
            // tiles already downloaded.
            if (File.Exists(pathFilename))
            {
                result = DownloadResult.Successed;
            }
            else
            {
                TileImage tileImage = null;
                // There is no catch here: an exception from GetImage or Save reaches
                // DownloadTile's caller, while the finally still disposes the bitmap.
                try
                {
                    tileImage = tile.GetImage();
                    if (tileImage.DownloadResult == DownloadResult.Successed)
                    {
                        tileImage.Bitmap.Save(pathFilename, tile.GetImageForamt());
                    }
                    result = tileImage.DownloadResult;
                }
                finally
                {
                    if (tileImage != null && tileImage.Bitmap != null)
                    {
                        tileImage.Bitmap.Dispose();
                        tileImage.Bitmap = null;
                    }
                }
            }
            return result;
        }
    }
}
