/*
 * Stitches downloaded 256-pixel map tiles into larger square images, each with a matching world
 * file, and builds a small preview mosaic of the whole result. BeginMerge turns MergeArea into a
 * tile range and works out how many combined images cover it. It then saves a blank preview and,
 * for each image cell, calls CombinOneImage, GenerateWorldFile and DrawImageToPreview in that
 * order, because the preview step reads the image file just written. The Cancel flag is polled
 * between cells and between tiles, and MergedOneTile is raised per tile placed so a caller can
 * track progress.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;
using TaldaZo.MapDownloader.EngineEdition;

namespace TaldaZo.MapDownloader.DesktopEdition
{
    public class CombinTool
    {
        /// <summary>
        /// Polled by BeginMerge before each cell and by CombinOneImage before each tile; when it is
        /// set, CombinOneImage returns without saving its partly filled image.
        /// </summary>
        public bool Cancel { get; set; }
        public string InputFolder { get; set; }
        public MapType MapType { get; set; }
        public ZoomLevel ZoomLevel { get; set; }
        public string OutPutFolder { get; set; }
        /// <summary>
        /// Exactly 75 saves with the format from GetImageFormat; any other value forces the JPEG
        /// encoder with this value as its quality parameter.
        /// </summary>
        public int ImageQuality { get; set; }
        /// <summary>
        /// Side length in pixels of each combined square image; it also fixes how many tiles go
        /// across and down each one, rounded up to whole tiles.
        /// </summary>
        public int CombineImageSize { get; set; }
        /// <summary>
        /// Bounds in map coordinates of the area to merge; tiles outside it are painted as solid
        /// fill instead of being loaded.
        /// </summary>
        public RectangleD MergeArea { get; set; }

        /// <summary>
        /// Raised once per tile after its bitmap is chosen, whether loaded from disk or filled; not
        /// raised for a tile whose loading threw.
        /// </summary>
        public event EventHandler<EventArgs> MergedOneTile;
        /// <summary>
        /// Side length in pixels of each cell in the preview mosaic, one cell per combined image.
        /// </summary>
        private int imageSizeInPreview = 50;

        public CombinTool()
        {
            MergeArea = new RectangleD();
        }

        /// <summary>
        /// Copies the delegate to a local first so a handler unsubscribing on another thread
        /// between the null check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnMergedOneTile(EventArgs e)
        {
            EventHandler<EventArgs> handler = MergedOneTile;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Runs the whole merge on the calling thread; it shows a message and returns before
        /// merging anything if the preview bitmap cannot be created or saved, and returns mid-way
        /// when Cancel is seen.
        /// </summary>
        public void BeginMerge()
        {
            if (!Directory.Exists(OutPutFolder))
            {
                Directory.CreateDirectory(OutPutFolder);
            }

            // The top-left corner of the area (min X, max Y) gives the left column and top row;
            // the bottom-right corner (max X, min Y) gives the right column and bottom row.
            Tile minTile = new Tile(MergeArea.MinX, MergeArea.MaxY, ZoomLevel);
            Tile maxTile = new Tile(MergeArea.MaxX, MergeArea.MinY, ZoomLevel);

            //左
            int leftTileX = minTile.TileNumberX;
            //上
            int upTileY = minTile.TileNumberY;
            //右
            int rightTileX = maxTile.TileNumberX;
            //下
            int downTileY = maxTile.TileNumberY;
            // Worked example: CombineImageSize 1024 gives 4 tiles per side; a range 10 tiles wide
            // needs ceil(10 * 256 / 1024) = ceil(2.5) = 3 images across, the last one reaching
            // past the range, where tiles outside MergeArea are filled instead of loaded.
            int tilesCountInImage = (int)Math.Ceiling(CombineImageSize / 256.0);
            int imageCountX = (int)Math.Ceiling(((rightTileX - leftTileX + 1) * 256.0) / CombineImageSize);
            int imageCountY = (int)Math.Ceiling(((downTileY - upTileY + 1) * 256.0) / CombineImageSize);
            Bitmap previewImage=null;
            try
            {
                //must add 50 pixel not 256 to make the image smaller, otherwise the image is too big to supported by system
                previewImage = new Bitmap(imageCountX * imageSizeInPreview, imageCountY * imageSizeInPreview);// if the image is large than 10240 * 10240, error
                // The blank preview must exist on disk before the loop, because DrawImageToPreview
                // reopens and rewrites this file for every cell.
                previewImage.Save(Path.Combine(OutPutFolder, @"Preview.jpg"), GetImageFormat());
            }
            catch
            {
                MessageBox.Show("Preview image size is out of range, please make it smaller.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            finally
            {
                if (previewImage != null)
                {
                    previewImage.Dispose();
                }
            }
            // Cells go row by row; each cell's first tile is offset from the top-left tile by
            // whole multiples of tilesCountInImage, so cell (2, 1) with 4 tiles per side starts 8
            // tiles right and 4 tiles down.
            for (int y = 0; y < imageCountY; y++)
            {
                for (int x = 0; x < imageCountX; x++)
                {
                    if (Cancel)
                    {
                        return;
                    }
                    int startX = leftTileX + tilesCountInImage * x;
                    int startY = upTileY + tilesCountInImage * y;
                    // The name carries the cell position as "x-y", which DrawImageToPreview parses
                    // back to place the thumbnail; changing this format breaks the preview.
                    string imageFileName = Path.Combine(Path.GetDirectoryName(OutPutFolder), string.Format("{0}-{1}.jpg", x, y));
                    CombinOneImage(startX,startY,tilesCountInImage,imageFileName);
                    // The world file shares the image's base name with a .jgw extension, the usual
                    // pairing for a JPEG world file.
                    string worldFileName = Path.ChangeExtension(imageFileName, ".jgw");
                    GenerateWorldFile(startX, startY, tilesCountInImage, worldFileName);
                    DrawImageToPreview(Path.Combine(OutPutFolder, @"Preview.jpg"), imageFileName);
                }
            }          
        }

        /// <summary>
        /// The rectangle runs from the left edge of the block's first tile to the right edge of its
        /// last, and from the bottom of the last tile row to the top of the first, spread over
        /// tilesCountInImage * 256 pixels each way (1024 for 4 tiles); MapEngine builds the text.
        /// </summary>
        private void GenerateWorldFile(int currentX, int currentY, int tilesCountInImage, string worldFileName)
        {
            int pixelCount = tilesCountInImage * 256;
            Tile minTile = new Tile(currentX, currentY, ZoomLevel);
            Tile maxTile = new Tile(currentX + tilesCountInImage - 1, currentY + tilesCountInImage - 1, ZoomLevel);
            RectangleD rect=new RectangleD(minTile.GetMinCoordinateX(), maxTile.GetMaxCoordinateX(), maxTile.GetMinCoordinateY(), minTile.GetMaxCoordinateY());
            string worldFileText = MapEngine.GetWorldFileText(rect,pixelCount,pixelCount);
            StreamWriter worldFileWriter = null;
            try
            {
                worldFileWriter = new StreamWriter(worldFileName);
                worldFileWriter.WriteLine(worldFileText);
            }
            finally
            {
                if (worldFileWriter != null)
                {
                    worldFileWriter.Close();
                }
            }
        }

        /// <summary>
        /// Draws a tilesCountInImage-square block of tiles starting at (startX, startY) onto a
        /// CombineImageSize canvas and saves it; on cancellation it disposes the canvas and returns
        /// without writing any file.
        /// </summary>
        private void CombinOneImage(int startX, int startY, int tilesCountInImage, string pathFilename)
        {
            Bitmap image = new Bitmap(CombineImageSize, CombineImageSize);            
            Graphics imageGraphic = Graphics.FromImage(image);
            // Remembers the last tile path so a tile that fails to load can be replaced by an
            // earlier tile's image rather than leaving a gap.
            string previousFileName = string.Empty; 

            for (int y = 0; y < tilesCountInImage; y++)
                for (int x = 0; x < tilesCountInImage; x++)
                {
                    if (Cancel)
                    {
                        imageGraphic.Dispose();
                        image.Dispose();
                        return;
                    }
                    int currentX = startX + x;
                    int currentY = startY + y;
                    Tile tile = new Tile(currentX, currentY, ZoomLevel, MapType);
                    // Tiles are looked up in InputFolder through the same GetPathFilename layout
                    // that the downloader uses when saving them.
                    string fileName = tile.GetPathFilename(InputFolder);
                    Bitmap tileImage = null;
                    // Each tile fills a 256-pixel slot, so tile (x, y) of the block lands at pixel
                    // (256x, 256y) on the canvas.
                    PointF destPoint = new PointF(x * 256, y * 256);
                    try
                    {
                        // A tile is loaded only when its file exists and it lies inside MergeArea;
                        // anything else becomes a solid-colour 256-pixel square, so cells reaching
                        // past the area are padded uniformly.
                        if (File.Exists(fileName) && MergeArea.Contains(tile))
                        {
                            tileImage = new Bitmap(fileName);
                            // When MainForm.isRegistered is false, two lines of semi-transparent
                            // white text (alpha 113) are drawn onto the tile before it is placed.
                            if (!MainForm.isRegistered)
                            {
                                Graphics g = Graphics.FromImage(tileImage);
                                Font font = new Font("Verdana", 24);
                                Brush brush = new SolidBrush(Color.FromArgb(113, 255, 255, 255));
                                g.DrawString("  TaldaZo ", font, brush, 10, 10);
                                g.DrawString("Trail Edition", font, brush, 10, 150);
                                g.Dispose();
                            }
                        }
                        else
                        {
                            tileImage = new Bitmap(256, 256);
                            Graphics graph = Graphics.FromImage(tileImage);
                            graph.Clear(Color.FromArgb(255, 77, 98, 155));
                            graph.Dispose();
                        }
                        // Recorded whether the tile was loaded or filled, so the catch fallback
                        // reuses whichever path came last if that file exists.
                        previousFileName = fileName;
                        OnMergedOneTile(new EventArgs());
                    }
                    catch
                    {
                        // Failures are appended to log.txt, and the slot is then filled rather
                        // than left empty.
                        Log(fileName);
                        // Before any tile has been read there is no previous file, so a blank tile is drawn.
                        tileImage = File.Exists(previousFileName) ? new Bitmap(previousFileName) : new Bitmap(256, 256);
                    }
                    finally
                    {
                        // Runs whether or not loading failed, so every slot is drawn; the tile
                        // bitmap is disposed right after to release its file and memory.
                        imageGraphic.DrawImage(tileImage, destPoint);
                        if (tileImage != null)
                        {
                            tileImage.Dispose();
                        }
                    }
                }
            // Only the value 75 takes the plain Save path with GetImageFormat; any other quality
            // always goes through the JPEG encoder, whatever MapType is.
            if (ImageQuality == 75) //defualt case
            {
                image.Save(pathFilename, GetImageFormat());
            }
            else
            {
                ImageCodecInfo codecInfo = null;
                // Finds the JPEG codec by MIME type, because setting a quality needs an explicit
                // encoder plus encoder parameters.
                foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
                {
                    if (ici.MimeType == "image/jpeg")
                    {
                        codecInfo = ici;
                        break;
                    }
                }
                EncoderParameters eps = new EncoderParameters();
                eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, ImageQuality);
                image.Save(pathFilename, codecInfo, eps);
                eps.Dispose();
            }


            if (imageGraphic != null)
            {
                imageGraphic.Dispose();
            }
            if (image != null)
            {
                image.Dispose();
            }
            // Forces a full collection after each combined image so memory from the large canvases
            // is reclaimed before the next cell.
            GC.Collect();
        }

        /// <summary>
        /// Shrinks one combined image into its 50-pixel cell of the preview, taking the cell
        /// position from the "x-y" file name; any failure is swallowed, leaving the preview as it
        /// was.
        /// </summary>
        private void DrawImageToPreview(string previewImagePath,string currentImagePath)
        {
            Graphics gra = null;
            Bitmap Preview= null ;
            Bitmap currentImage=null;
            try
            {
                Preview = new Bitmap(previewImagePath);
                gra = Graphics.FromImage(Preview);
                currentImage = new Bitmap(currentImagePath);
                // For "2-1.jpg" the name splits on '-' into x = 2 and y = 1, so the thumbnail goes
                // into the 50-pixel square at (100, 50).
                int x = Convert.ToInt32(Path.GetFileNameWithoutExtension(currentImagePath).Split(new char[1] { '-' })[0]);
                int y = Convert.ToInt32(Path.GetFileNameWithoutExtension(currentImagePath).Split(new char[1] { '-' })[1]);
                //must small than 256
                Rectangle rec = new Rectangle(x*imageSizeInPreview, y*imageSizeInPreview, imageSizeInPreview, imageSizeInPreview);
                gra.DrawImage(currentImage,rec);
                // Saved to a temporary name because a Bitmap opened from a file keeps that file
                // locked and cannot be saved over it; the finally block swaps the files once every
                // handle is disposed.
                Preview.Save(previewImagePath + "tmp", GetImageFormat());
            }
            catch { }
            finally
            {
                if (Preview != null)
                {
                    Preview.Dispose();
                    Preview = null;
                }
                if (currentImage != null)
                {
                    currentImage.Dispose();
                    currentImage = null;
                }
                if (gra != null)
                {
                    gra.Dispose();
                    gra = null;
                }
                // The swap happens only if the temporary file was written, so a failed draw leaves
                // the existing preview in place.
                if (File.Exists(previewImagePath + "tmp"))
                {
                    File.Delete(previewImagePath);
                    File.Move(previewImagePath + "tmp", previewImagePath);
                }
            }
        }

        /// <summary>
        /// Assembles the same tile block as CombinOneImage but from OutPutFolder, without
        /// cancellation, fill or events: a missing tile leaves its slot transparent, and the caller
        /// owns and must dispose the returned bitmap.
        /// </summary>
        private Bitmap GetOneImage(int startX, int startY, int tilesCountInImage)
        {
            Bitmap image = new Bitmap(CombineImageSize, CombineImageSize);
            Graphics imageGraphic = Graphics.FromImage(image);
            string previousFileName = string.Empty;

            for (int y = 0; y < tilesCountInImage; y++)
                for (int x = 0; x < tilesCountInImage; x++)
                {
                    int currentX = startX + x;
                    int currentY = startY + y;
                    Tile tile = new Tile(currentX, currentY, ZoomLevel, MapType);
                    string fileName = tile.GetPathFilename(OutPutFolder);
                    if (File.Exists(fileName))
                    {
                        Bitmap tileImage = null;
                        PointF destPoint = new PointF(x * 256, y * 256);
                        try
                        {
                            tileImage = new Bitmap(fileName);
                            previousFileName = fileName;
                        }
                        catch
                        {
                            Log(fileName);
                            tileImage = File.Exists(previousFileName) ? new Bitmap(previousFileName) : new Bitmap(256, 256);
                        }
                        finally
                        {
                          
                            imageGraphic.DrawImage(tileImage, destPoint);
                            if (tileImage != null)
                            {
                                tileImage.Dispose();
                            }
                        }
                    }
                }
            if (imageGraphic != null)
            {
                imageGraphic.Dispose();
            }
            return image;
        }

        /// <summary>
        /// Satellite and Hybrid map to PNG and Road to JPEG; any other MapType value returns null.
        /// </summary>
        private ImageFormat GetImageFormat()
        {
            ImageFormat imageFormat = null;
            switch (MapType)
            {
                case MapType.Satellite:
                    imageFormat = ImageFormat.Png;
                    break;
                case MapType.Road:
                    imageFormat = ImageFormat.Jpeg;
                    break;
                case MapType.Hybrid:
                    imageFormat = ImageFormat.Png;
                    break;
            }
            return imageFormat;
        }

        /// <summary>
        /// Opens log.txt in OutPutFolder in append mode for each entry, so the log keeps growing
        /// across merges.
        /// </summary>
        private void Log(string value)
        {
            StreamWriter writer = new StreamWriter(Path.Combine(OutPutFolder, "log.txt"), true);
            writer.WriteLine(string.Format("Error: open file : {0}", value));
            writer.Close();
        }
    }
}
