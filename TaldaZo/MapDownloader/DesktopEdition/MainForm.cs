/*
 * Lets the user download a longitude/latitude box of map tiles and then merge them, all from one
 * fixed-size window. A Download click checks the box and the folder, asks MapEngine for the tiles
 * at the chosen zoom and stores them in fields. It then starts workerClass, whose DoWork fetches
 * the tiles one by one away from the UI thread, and the per-tile and retry events are marshalled
 * back with Invoke to move the progress bar and the status line. A Merge click builds a new
 * CombinTool from the same inputs and runs its BeginMerge inside mergeWorker. Cancel reaches both
 * jobs, and Register updates the shared isRegistered flag.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using TaldaZo.MapDownloader.EngineEdition;

namespace TaldaZo.MapDownloader.DesktopEdition
{
    /// <summary>
    /// 主窗口：下载一个区域的瓦片，合并成大图，注册产品
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// 本机是否已注册；未注册时合并的图片带水印
        /// </summary>
        internal static bool isRegistered;

        /// <summary>
        /// Tiles and folder for the running download. buttonDownload_Click sets them just before
        /// workerClass starts, and workerClass_DoWork reads them on the worker thread, so they must
        /// not change while a download runs; the disabled Download button keeps them from changing.
        /// </summary>
        private Collection<Tile> tiles;
        private string downloadFolder;
        /// <summary>
        /// The merge in progress, or the last one, kept so that Cancel can raise its Cancel flag;
        /// null until the first Merge click.
        /// </summary>
        private CombinTool combinTool;
        /// <summary>
        /// Count shown in the merge status line; reset for each merge and only changed on the UI
        /// thread inside ShowTileMerged.
        /// </summary>
        private int mergedTileCount;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // Read once for each window; a later successful Register sets the flag directly
            // instead of reading it again.
            isRegistered = Registration.IsRegistered();
            // Fills the drop-down lists in the order Enum.GetValues returns, which is sorted by
            // underlying value.
            foreach (MapType mapType in Enum.GetValues(typeof(MapType)))
            {
                this.comboBoxMapType.Items.Add(mapType);
            }
            foreach (ZoomLevel zoomLevel in Enum.GetValues(typeof(ZoomLevel)))
            {
                this.comboBoxZoomLevel.Items.Add(zoomLevel);
            }
            // Selecting index 0 matters: both lists are DropDownList, so SelectedItem holds a
            // MapType or a ZoomLevel for the casts in the click handlers.
            this.comboBoxMapType.SelectedIndex = 0;
            this.comboBoxZoomLevel.SelectedIndex = 0;
        }

        private void ShowMessage(string text)
        {
            MessageBox.Show(text, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 读取区域；有空的或不是数字的字段时提示并返回 null
        /// </summary>
        private RectangleD GetArea()
        {
            double minX;
            double maxX;
            double minY;
            double maxY;
            // The && stops at the first field that does not parse, so one message covers all four;
            // parsing follows the current culture, so whether "44,9" or "44.9" is accepted depends
            // on the machine.
            if (double.TryParse(this.textBoxMinX.Text, out minX) && double.TryParse(this.textBoxMaxX.Text, out maxX)
                && double.TryParse(this.textBoxMinY.Text, out minY) && double.TryParse(this.textBoxMaxY.Text, out maxY))
            {
                // Arguments go as min X, max X, min Y, max Y, which is the bounds of each axis in
                // turn and not a corner and a size.
                return new RectangleD(minX, maxX, minY, maxY);
            }
            this.ShowMessage("Please enter the area's longitudes and latitudes as numbers.");
            return null;
        }

        /// <summary>
        /// 文件夹为空时提示并返回 false
        /// </summary>
        private bool CheckFolder(TextBox textBox)
        {
            // Text made only of whitespace counts as empty.
            if (textBox.Text.Trim().Length == 0)
            {
                this.ShowMessage("Please enter a folder.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Error wins over Cancelled, so a failed job reads "Download failed: " plus the message;
        /// otherwise the text is, for example, "Download done.", the exact text the UI test waits
        /// for.
        /// </summary>
        private void ShowEnd(string job, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                this.labelStatus.Text = job + " failed: " + e.Error.Message;
            }
            else
            {
                this.labelStatus.Text = job + (e.Cancelled ? " cancelled." : " done.");
            }
        }

        private void buttonDownload_Click(object sender, EventArgs e)
        {
            RectangleD area = this.GetArea();
            if (area == null || !this.CheckFolder(this.textBoxDownloadFolder))
            {
                return;
            }
            // The map type picked at this moment decides which tiles are listed; a new MapEngine
            // is built for each click.
            MapEngine mapEngine = new MapEngine((MapType)this.comboBoxMapType.SelectedItem);
            this.tiles = mapEngine.GetTilesByZoomLevel(area, (ZoomLevel)this.comboBoxZoomLevel.SelectedItem);
            this.downloadFolder = this.textBoxDownloadFolder.Text.Trim();
            // With Step = 1 from the designer, each finished tile moves the bar by one: for 12
            // tiles, Maximum is 12 and the bar is full when all are done.
            this.progressBar.Maximum = this.tiles.Count;
            this.progressBar.Value = 0;
            this.labelStatus.Text = string.Format("Downloading {0} tiles...", this.tiles.Count);
            // Stays disabled until workerClass_RunWorkerCompleted, so a second click cannot swap
            // tiles and downloadFolder under the running loop.
            this.buttonDownload.Enabled = false;
            this.workerClass.RunWorkerAsync();
        }

        private void workerClass_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (Tile tile in this.tiles)
            {
                // Cancellation is checked here, before each tile.
                if (this.workerClass.CancellationPending)
                {
                    break;
                }
                this.workerClass.DownloadTile(tile, this.downloadFolder);
            }
            // Set after the loop, so a cancel that comes while the last tile is being fetched
            // still ends as "Download cancelled.".
            e.Cancel = this.workerClass.CancellationPending;
        }

        private void workerClass_FinishDownloadOneTile(object sender, EventArgs e)
        {
            // Invoke runs ShowTileDownloaded on the form's thread and waits for it, since
            // DownloadTile runs on the worker thread inside workerClass_DoWork.
            this.Invoke(new MethodInvoker(this.ShowTileDownloaded));
        }

        private void ShowTileDownloaded()
        {
            this.progressBar.PerformStep();
            // Value after the step is the count so far, for example "Downloaded 5 of 12 tiles.".
            this.labelStatus.Text = string.Format("Downloaded {0} of {1} tiles.", this.progressBar.Value, this.progressBar.Maximum);
        }

        private void workerClass_IPAddressLocked(object sender, EventArgs e)
        {
            // Marshalled like the tile event; this only reports the retry and leaves the progress
            // bar alone.
            this.Invoke(new MethodInvoker(this.ShowIPAddressLocked));
        }

        private void ShowIPAddressLocked()
        {
            this.labelStatus.Text = "The server refused the tile or did not answer; trying again...";
        }

        private void workerClass_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Re-enabled whether the download finished, was cancelled or failed.
            this.buttonDownload.Enabled = true;
            this.ShowEnd("Download", e);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // One button serves both jobs. It asks workerClass to stop and, once a merge has been
            // started, raises the CombinTool's Cancel flag, which mergeWorker_DoWork reads back
            // after BeginMerge returns.
            this.workerClass.CancelAsync();
            if (this.combinTool != null)
            {
                this.combinTool.Cancel = true;
            }
        }

        private void buttonMerge_Click(object sender, EventArgs e)
        {
            RectangleD area = this.GetArea();
            // A merge needs the same area and download folder as the download, plus an output
            // folder.
            if (area == null || !this.CheckFolder(this.textBoxDownloadFolder) || !this.CheckFolder(this.textBoxOutputFolder))
            {
                return;
            }
            int imageSize;
            int imageQuality;
            if (!int.TryParse(this.textBoxImageSize.Text, out imageSize) || !int.TryParse(this.textBoxImageQuality.Text, out imageQuality))
            {
                this.ShowMessage("Please enter the image size and quality as numbers.");
                return;
            }
            // A new CombinTool for each merge, so the MergedOneTile handler is attached once to
            // each tool and an earlier Cancel flag does not carry over.
            this.combinTool = new CombinTool();
            this.combinTool.InputFolder = this.textBoxDownloadFolder.Text.Trim();
            // Ends the output folder with exactly one separator: "C:\out\\" and "C:\out" both
            // become "C:\out\".
            this.combinTool.OutPutFolder = this.textBoxOutputFolder.Text.Trim().TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Map type and zoom are taken from the lists as they are now, so they must match what
            // was downloaded into the input folder.
            this.combinTool.MapType = (MapType)this.comboBoxMapType.SelectedItem;
            this.combinTool.ZoomLevel = (ZoomLevel)this.comboBoxZoomLevel.SelectedItem;
            this.combinTool.MergeArea = area;
            this.combinTool.CombineImageSize = imageSize;
            this.combinTool.ImageQuality = imageQuality;
            this.combinTool.MergedOneTile += new EventHandler<EventArgs>(this.combinTool_MergedOneTile);
            this.mergedTileCount = 0;
            this.labelStatus.Text = "Merging...";
            this.buttonMerge.Enabled = false;
            this.mergeWorker.RunWorkerAsync();
        }

        private void mergeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // BeginMerge runs to its end on mergeWorker's thread; an exception thrown inside it
            // reaches mergeWorker_RunWorkerCompleted as e.Error and shows as "Merge failed: " plus
            // the message.
            this.combinTool.BeginMerge();
            // Cancelled is taken from the tool's flag, which buttonCancel_Click sets.
            e.Cancel = this.combinTool.Cancel;
        }

        private void combinTool_MergedOneTile(object sender, EventArgs e)
        {
            this.Invoke(new MethodInvoker(this.ShowTileMerged));
        }

        private void ShowTileMerged()
        {
            // Counted here, on the UI thread, rather than in the handler that BeginMerge's thread
            // calls.
            this.mergedTileCount++;
            this.labelStatus.Text = string.Format("Merged {0} tiles.", this.mergedTileCount);
        }

        private void mergeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.buttonMerge.Enabled = true;
            this.ShowEnd("Merge", e);
        }

        private void buttonRegister_Click(object sender, EventArgs e)
        {
            string serialNumber = this.textBoxSerialNumber.Text.Trim();
            if (serialNumber.Length == 0)
            {
                this.ShowMessage("Please enter the serial number.");
                return;
            }
            // A result that matches none of these cases shows no message.
            switch (Registration.Register(serialNumber))
            {
                case RegisterResult.RegisterSuccessed:
                    // Sets the shared flag at once, so code that reads isRegistered later in this
                    // session sees it without a new Registration.IsRegistered call.
                    isRegistered = true;
                    this.ShowMessage("Thank you for registering.");
                    break;
                case RegisterResult.NeedInternet:
                    this.ShowMessage("The registration server could not be reached. Please check the Internet connection.");
                    break;
                case RegisterResult.SerialNumberInvalid:
                    this.ShowMessage("The serial number is invalid.");
                    break;
                case RegisterResult.NeedAdministration:
                    this.ShowMessage("Please run the program as an administrator to register.");
                    break;
            }
        }
    }
}
