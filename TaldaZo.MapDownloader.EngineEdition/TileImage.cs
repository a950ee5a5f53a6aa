using System.Drawing;

namespace TaldaZo.MapDownloader.EngineEdition
{
    /// <summary>
    /// 下载到的瓦片图片
    /// </summary>
    public class TileImage
    {
        /// <summary>
        /// Starts as DownloadResult.None so a tile that was never fetched is distinguishable from
        /// one whose download finished.
        /// </summary>
        private DownloadResult downloadResult;
        private Bitmap bitmap = null;
        /// <summary>
        /// 构造
        /// </summary>
        public TileImage()
        {
            this.downloadResult = DownloadResult.None;
            // A blank 256x256 bitmap exists from construction, so Bitmap is never null until a
            // caller assigns null.
            this.bitmap = new Bitmap(Helper.ImageSize, Helper.ImageSize);
        }
        /// <summary>
        /// 获取下载到的瓦片图片
        /// </summary>
        public Bitmap Bitmap
        {
            get
            {
                return bitmap;
            }
            set
            {
                // The bitmap replaced is this tile image's own, so it is released here.
                if (this.bitmap != null && this.bitmap != value)
                {
                    this.bitmap.Dispose();
                }
                this.bitmap = value;
            }
        }
        /// <summary>
        /// 获取或设置下载结果
        /// </summary>
        public DownloadResult DownloadResult
        {
            get
            {
                return this.downloadResult;
            }
            set
            {
                this.downloadResult = value;
            }
        }
    }
}
