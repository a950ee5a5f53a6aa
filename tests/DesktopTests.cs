/*
 * Checks the download, merge and registration paths against a local HTTP server started for each
 * test. One UI test drives MainForm by control name and pumps messages until the status line
 * reports the end. The others call MapEngine, WorkerClass, CombinTool and Registration directly.
 * DownloadArea fetches the zoom-3 tiles of the shared area synchronously, and Merge feeds that
 * folder to CombinTool with a chosen quality and image size. NewWorker wires the finished and
 * locked counters to a worker's events; xUnit makes a new DesktopTests for each test, so the
 * counters start at zero each time.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using TaldaZo.MapDownloader.DesktopEdition;
using TaldaZo.MapDownloader.EngineEdition;
using Xunit;

namespace TaldaZo.Tests
{
    public class DesktopTests
    {
        /// <summary>
        /// Tiles 4 to 6 across and 2 to 5 down at zoom 3, of which 5, 3 and 5, 4 lie wholly inside.
        /// </summary>
        private static readonly RectangleD area = new RectangleD(44.9, 134.9, -41, 41);

        private int finished;
        private int locked;

        /// <summary>
        /// Looks controls up by their designer Name through all child levels; an unknown name makes
        /// [0] throw.
        /// </summary>
        private static void SetText(Form form, string name, string text)
        {
            form.Controls.Find(name, true)[0].Text = text;
        }

        [Fact]
        public void MainWindowDownloadsTheAreaFromTheStandIn()
        {
            string downloadFolder = Http.NewFolder();
            // Installing a WindowsFormsSynchronizationContext makes events posted through the
            // current context, such as a background worker's completion, come back to this test
            // thread; the previous context is restored in finally.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                using (HttpListener standIn = Http.StartStandIn())
                using (MainForm form = new MainForm())
                {
                    // Shown so the form has a window handle, which Invoke in the tile handlers
                    // needs.
                    form.Show();
                    SetText(form, "textBoxMinX", "44.9");
                    SetText(form, "textBoxMaxX", "134.9");
                    SetText(form, "textBoxMinY", "-41");
                    SetText(form, "textBoxMaxY", "41");
                    ((ComboBox)form.Controls.Find("comboBoxZoomLevel", true)[0]).SelectedItem = ZoomLevel.ZoomLevel03;
                    SetText(form, "textBoxDownloadFolder", downloadFolder);
                    ((Button)form.Controls.Find("buttonDownload", true)[0]).PerformClick();
                    Control status = form.Controls.Find("labelStatus", true)[0];
                    DateTime end = DateTime.Now.AddSeconds(60);
                    // DoEvents lets this thread process the Invoke calls and the posted
                    // completion; without it the worker's Invoke would wait on a thread that never
                    // handles messages. The loop also ends after 60 seconds, and the assertion
                    // then reports the status text.
                    while (status.Text != "Download done." && DateTime.Now < end)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }

                    Assert.Equal("Download done.", status.Text);
                    // Columns 4 to 6 and rows 2 to 5 give 3 × 4 = 12 tiles, so both the bar and
                    // the file count reach 12.
                    Assert.Equal(12, ((ProgressBar)form.Controls.Find("progressBar", true)[0]).Value);
                    // Files are counted in subfolders too.
                    Assert.Equal(12, Directory.GetFiles(downloadFolder, "VM-*.png", SearchOption.AllDirectories).Length);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private static string DownloadArea()
        {
            string downloadFolder = Http.NewFolder();
            using (HttpListener standIn = Http.StartStandIn())
            {
                WorkerClass workerClass = new WorkerClass();
                // The same 12 tiles, downloaded one after another on this thread with no event
                // handlers; the server is stopped before the folder is returned.
                foreach (Tile tile in new MapEngine(MapType.Road).GetTilesByZoomLevel(area, ZoomLevel.ZoomLevel03))
                {
                    workerClass.DownloadTile(tile, downloadFolder);
                }
            }
            return downloadFolder;
        }

        private static string Merge(string downloadFolder, int imageQuality)
        {
            // Default image size of 512 pixels, that is 2 by 2 tiles of 256 pixels in each image.
            return Merge(downloadFolder, imageQuality, 512);
        }

        private static string Merge(string downloadFolder, int imageQuality, int imageSize)
        {
            CombinTool combinTool = new CombinTool();
            combinTool.InputFolder = downloadFolder;
            // A new output folder for each call, ending in a separator as MainForm builds it, so
            // two merges of the same download do not overwrite each other.
            combinTool.OutPutFolder = Http.NewFolder() + Path.DirectorySeparatorChar;
            combinTool.MapType = MapType.Road;
            combinTool.ZoomLevel = ZoomLevel.ZoomLevel03;
            combinTool.MergeArea = area;
            combinTool.CombineImageSize = imageSize;
            combinTool.ImageQuality = imageQuality;
            // Called synchronously here, without mergeWorker.
            combinTool.BeginMerge();
            return combinTool.OutPutFolder;
        }

        [Fact]
        public void DownloadedTilesMergeIntoImagesWorldFilesAndAPreview()
        {
            string outputFolder = Merge(DownloadArea(), 75);

            // Tiles 4 to 6 across and 2 to 5 down need two by two images of two by two tiles.
            foreach (string name in new string[] { "0-0", "1-0", "0-1", "1-1" })
            {
                Assert.True(File.Exists(Path.Combine(outputFolder, name + ".jpg")), name);
                Assert.True(File.Exists(Path.Combine(outputFolder, name + ".jgw")), name);
            }
            string[] worldFile = File.ReadAllLines(Path.Combine(outputFolder, "0-0.jgw"));
            Tile firstTile = new Tile(4, 2, ZoomLevel.ZoomLevel03);
            // World file lines are pixel size X, two rotation terms, pixel size Y, then X and Y of
            // the top-left pixel. Y size is negative because rows run downward, and the corner
            // must match tile 4, 2's west and north edges to 6 decimals.
            Assert.True(double.Parse(worldFile[3]) < 0);
            Assert.Equal(firstTile.GetMinCoordinateX(), double.Parse(worldFile[4]), 6);
            Assert.Equal(firstTile.GetMaxCoordinateY(), double.Parse(worldFile[5]), 6);
            using (Bitmap preview = new Bitmap(Path.Combine(outputFolder, "Preview.jpg")))
            {
                Assert.Equal(new Size(100, 100), preview.Size);
                // Inside tile 5, 3, the stand-in's light road tile.
                Assert.True(preview.GetPixel(37, 35).R > 200);
            }
        }

        [Fact]
        public void AnUnreadableFirstTileOfAnImageIsLoggedAndTheMergeGoesOn()
        {
            string downloadFolder = DownloadArea();
            // With one tile an image, tile 5, 3 is the first and only tile of image 1-1.
            File.WriteAllText(new Tile(5, 3, ZoomLevel.ZoomLevel03, MapType.Road).GetPathFilename(downloadFolder), "not an image");

            // 256-pixel images hold one tile each, so the 3 by 4 tiles give images 0-0 to 2-3.
            string outputFolder = Merge(downloadFolder, 75, 256);

            // 1-1 is still written and the last image, 2-3, exists, which shows the merge went
            // past the bad tile; log.txt must name the bad file.
            Assert.True(File.Exists(Path.Combine(outputFolder, "1-1.jpg")));
            Assert.True(File.Exists(Path.Combine(outputFolder, "2-3.jpg")));
            Assert.Contains("VM-5-3-3.png", File.ReadAllText(Path.Combine(outputFolder, "log.txt")));
        }

        [Fact]
        public void ALowerImageQualityWritesSmallerImages()
        {
            string downloadFolder = DownloadArea();

            // Two merges into separate folders from one download, where only the quality differs:
            // 10 against 95.
            long low = new FileInfo(Path.Combine(Merge(downloadFolder, 10), "0-0.jpg")).Length;
            long high = new FileInfo(Path.Combine(Merge(downloadFolder, 95), "0-0.jpg")).Length;

            Assert.True(low < high, low + " < " + high);
        }

        [Fact]
        public void RegisterIsRefusedByTheStandInAndNeedsTheInternet()
        {
            using (HttpListener standIn = Http.StartStandIn())
            {
                // With the local server answering, the serial is refused as invalid.
                Assert.Equal(RegisterResult.SerialNumberInvalid, Registration.Register("1234-VEE-5678"));
            }
            // After the proxy moves to the port from Http.FreePort, where this test starts no
            // listener, Register must report NeedInternet instead.
            Http.UseProxy(Http.FreePort());
            Assert.Equal(RegisterResult.NeedInternet, Registration.Register("1234-VEE-5678"));
        }

        /// <summary>
        /// Each worker's events increment this instance's counters.
        /// </summary>
        private WorkerClass NewWorker()
        {
            WorkerClass workerClass = new WorkerClass();
            workerClass.FinishDownloadOneTile += new EventHandler<EventArgs>(this.workerClass_FinishDownloadOneTile);
            workerClass.IPAddressLocked += new EventHandler<EventArgs>(this.workerClass_IPAddressLocked);
            return workerClass;
        }

        private void workerClass_FinishDownloadOneTile(object sender, EventArgs e)
        {
            this.finished++;
        }

        private void workerClass_IPAddressLocked(object sender, EventArgs e)
        {
            this.locked++;
        }

        [Fact]
        public void WorkerEndsOnAnEmptyTile()
        {
            string downloadFolder = Http.NewFolder();
            // Given a server built from 404 and text/html, the worker must count the tile as
            // finished once, raise no IPAddressLocked and write no file.
            using (ScriptedServer server = new ScriptedServer(404, "text/html"))
            {
                this.NewWorker().DownloadTile(new Tile(1, 1, ZoomLevel.ZoomLevel02), downloadFolder);
            }

            Assert.Equal(1, this.finished);
            Assert.Equal(0, this.locked);
            Assert.Empty(Directory.GetFiles(downloadFolder, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void WorkerTriesAgainAfterALock()
        {
            string downloadFolder = Http.NewFolder();
            Tile tile = new Tile(1, 1, ZoomLevel.ZoomLevel02);
            // Given a 200 text/plain answer and a 200 image/png answer, the worker must report one
            // lock, then finish once and save the tile at its GetPathFilename path.
            using (ScriptedServer server = new ScriptedServer(200, "text/plain", 200, "image/png"))
            {
                this.NewWorker().DownloadTile(tile, downloadFolder);
            }

            Assert.Equal(1, this.locked);
            Assert.Equal(1, this.finished);
            Assert.True(File.Exists(tile.GetPathFilename(downloadFolder)));
        }
    }
}
