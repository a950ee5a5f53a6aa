namespace TaldaZo.MapDownloader.DesktopEdition
{
    partial class MainForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.labelMinX = new System.Windows.Forms.Label();
            this.textBoxMinX = new System.Windows.Forms.TextBox();
            this.labelMaxX = new System.Windows.Forms.Label();
            this.textBoxMaxX = new System.Windows.Forms.TextBox();
            this.labelMinY = new System.Windows.Forms.Label();
            this.textBoxMinY = new System.Windows.Forms.TextBox();
            this.labelMaxY = new System.Windows.Forms.Label();
            this.textBoxMaxY = new System.Windows.Forms.TextBox();
            this.labelMapType = new System.Windows.Forms.Label();
            this.comboBoxMapType = new System.Windows.Forms.ComboBox();
            this.labelZoomLevel = new System.Windows.Forms.Label();
            this.comboBoxZoomLevel = new System.Windows.Forms.ComboBox();
            this.labelDownloadFolder = new System.Windows.Forms.Label();
            this.textBoxDownloadFolder = new System.Windows.Forms.TextBox();
            this.buttonDownload = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelOutputFolder = new System.Windows.Forms.Label();
            this.textBoxOutputFolder = new System.Windows.Forms.TextBox();
            this.labelImageSize = new System.Windows.Forms.Label();
            this.textBoxImageSize = new System.Windows.Forms.TextBox();
            this.labelImageQuality = new System.Windows.Forms.Label();
            this.textBoxImageQuality = new System.Windows.Forms.TextBox();
            this.buttonMerge = new System.Windows.Forms.Button();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.textBoxSerialNumber = new System.Windows.Forms.TextBox();
            this.buttonRegister = new System.Windows.Forms.Button();
            this.workerClass = new TaldaZo.MapDownloader.DesktopEdition.WorkerClass();
            this.mergeWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // labelMinX
            // 
            this.labelMinX.AutoSize = true;
            this.labelMinX.Location = new System.Drawing.Point(12, 15);
            this.labelMinX.Name = "labelMinX";
            this.labelMinX.TabIndex = 0;
            this.labelMinX.Text = "Min longitude:";
            // 
            // textBoxMinX
            // 
            this.textBoxMinX.Location = new System.Drawing.Point(110, 12);
            this.textBoxMinX.Name = "textBoxMinX";
            this.textBoxMinX.Size = new System.Drawing.Size(100, 20);
            this.textBoxMinX.TabIndex = 1;
            // 
            // labelMaxX
            // 
            this.labelMaxX.AutoSize = true;
            this.labelMaxX.Location = new System.Drawing.Point(220, 15);
            this.labelMaxX.Name = "labelMaxX";
            this.labelMaxX.TabIndex = 2;
            this.labelMaxX.Text = "Max longitude:";
            // 
            // textBoxMaxX
            // 
            this.textBoxMaxX.Location = new System.Drawing.Point(318, 12);
            this.textBoxMaxX.Name = "textBoxMaxX";
            this.textBoxMaxX.Size = new System.Drawing.Size(100, 20);
            this.textBoxMaxX.TabIndex = 3;
            // 
            // labelMinY
            // 
            this.labelMinY.AutoSize = true;
            this.labelMinY.Location = new System.Drawing.Point(12, 41);
            this.labelMinY.Name = "labelMinY";
            this.labelMinY.TabIndex = 4;
            this.labelMinY.Text = "Min latitude:";
            // 
            // textBoxMinY
            // 
            this.textBoxMinY.Location = new System.Drawing.Point(110, 38);
            this.textBoxMinY.Name = "textBoxMinY";
            this.textBoxMinY.Size = new System.Drawing.Size(100, 20);
            this.textBoxMinY.TabIndex = 5;
            // 
            // labelMaxY
            // 
            this.labelMaxY.AutoSize = true;
            this.labelMaxY.Location = new System.Drawing.Point(220, 41);
            this.labelMaxY.Name = "labelMaxY";
            this.labelMaxY.TabIndex = 6;
            this.labelMaxY.Text = "Max latitude:";
            // 
            // textBoxMaxY
            // 
            this.textBoxMaxY.Location = new System.Drawing.Point(318, 38);
            this.textBoxMaxY.Name = "textBoxMaxY";
            this.textBoxMaxY.Size = new System.Drawing.Size(100, 20);
            this.textBoxMaxY.TabIndex = 7;
            // 
            // labelMapType
            // 
            this.labelMapType.AutoSize = true;
            this.labelMapType.Location = new System.Drawing.Point(12, 67);
            this.labelMapType.Name = "labelMapType";
            this.labelMapType.TabIndex = 8;
            this.labelMapType.Text = "Map type:";
            // 
            // comboBoxMapType
            // 
            this.comboBoxMapType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMapType.FormattingEnabled = true;
            this.comboBoxMapType.Location = new System.Drawing.Point(110, 64);
            this.comboBoxMapType.Name = "comboBoxMapType";
            this.comboBoxMapType.Size = new System.Drawing.Size(100, 21);
            this.comboBoxMapType.TabIndex = 9;
            // 
            // labelZoomLevel
            // 
            this.labelZoomLevel.AutoSize = true;
            this.labelZoomLevel.Location = new System.Drawing.Point(220, 67);
            this.labelZoomLevel.Name = "labelZoomLevel";
            this.labelZoomLevel.TabIndex = 10;
            this.labelZoomLevel.Text = "Zoom level:";
            // 
            // comboBoxZoomLevel
            // 
            this.comboBoxZoomLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxZoomLevel.FormattingEnabled = true;
            this.comboBoxZoomLevel.Location = new System.Drawing.Point(318, 64);
            this.comboBoxZoomLevel.Name = "comboBoxZoomLevel";
            this.comboBoxZoomLevel.Size = new System.Drawing.Size(100, 21);
            this.comboBoxZoomLevel.TabIndex = 11;
            // 
            // labelDownloadFolder
            // 
            this.labelDownloadFolder.AutoSize = true;
            this.labelDownloadFolder.Location = new System.Drawing.Point(12, 93);
            this.labelDownloadFolder.Name = "labelDownloadFolder";
            this.labelDownloadFolder.TabIndex = 12;
            this.labelDownloadFolder.Text = "Download folder:";
            // 
            // textBoxDownloadFolder
            // 
            this.textBoxDownloadFolder.Location = new System.Drawing.Point(110, 90);
            this.textBoxDownloadFolder.Name = "textBoxDownloadFolder";
            this.textBoxDownloadFolder.Size = new System.Drawing.Size(308, 20);
            this.textBoxDownloadFolder.TabIndex = 13;
            // 
            // buttonDownload
            // 
            this.buttonDownload.Location = new System.Drawing.Point(110, 116);
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.Size = new System.Drawing.Size(75, 23);
            this.buttonDownload.TabIndex = 14;
            this.buttonDownload.Text = "Download";
            this.buttonDownload.UseVisualStyleBackColor = true;
            this.buttonDownload.Click += new System.EventHandler(this.buttonDownload_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(191, 116);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // progressBar
            // 
            this.progressBar.Step = 1;
            this.progressBar.Location = new System.Drawing.Point(12, 145);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(406, 20);
            this.progressBar.TabIndex = 16;
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(12, 171);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(406, 13);
            this.labelStatus.TabIndex = 17;
            this.labelStatus.Text = "";
            // 
            // labelOutputFolder
            // 
            this.labelOutputFolder.AutoSize = true;
            this.labelOutputFolder.Location = new System.Drawing.Point(12, 197);
            this.labelOutputFolder.Name = "labelOutputFolder";
            this.labelOutputFolder.TabIndex = 18;
            this.labelOutputFolder.Text = "Output folder:";
            // 
            // textBoxOutputFolder
            // 
            this.textBoxOutputFolder.Location = new System.Drawing.Point(110, 194);
            this.textBoxOutputFolder.Name = "textBoxOutputFolder";
            this.textBoxOutputFolder.Size = new System.Drawing.Size(308, 20);
            this.textBoxOutputFolder.TabIndex = 19;
            // 
            // labelImageSize
            // 
            this.labelImageSize.AutoSize = true;
            this.labelImageSize.Location = new System.Drawing.Point(12, 223);
            this.labelImageSize.Name = "labelImageSize";
            this.labelImageSize.TabIndex = 20;
            this.labelImageSize.Text = "Image size:";
            // 
            // textBoxImageSize
            // 
            this.textBoxImageSize.Location = new System.Drawing.Point(110, 220);
            this.textBoxImageSize.Name = "textBoxImageSize";
            this.textBoxImageSize.Size = new System.Drawing.Size(100, 20);
            this.textBoxImageSize.TabIndex = 21;
            this.textBoxImageSize.Text = "1024";
            // 
            // labelImageQuality
            // 
            this.labelImageQuality.AutoSize = true;
            this.labelImageQuality.Location = new System.Drawing.Point(220, 223);
            this.labelImageQuality.Name = "labelImageQuality";
            this.labelImageQuality.TabIndex = 22;
            this.labelImageQuality.Text = "Image quality:";
            // 
            // textBoxImageQuality
            // 
            this.textBoxImageQuality.Location = new System.Drawing.Point(318, 220);
            this.textBoxImageQuality.Name = "textBoxImageQuality";
            this.textBoxImageQuality.Size = new System.Drawing.Size(100, 20);
            this.textBoxImageQuality.TabIndex = 23;
            this.textBoxImageQuality.Text = "75";
            // 
            // buttonMerge
            // 
            this.buttonMerge.Location = new System.Drawing.Point(110, 246);
            this.buttonMerge.Name = "buttonMerge";
            this.buttonMerge.Size = new System.Drawing.Size(75, 23);
            this.buttonMerge.TabIndex = 24;
            this.buttonMerge.Text = "Merge";
            this.buttonMerge.UseVisualStyleBackColor = true;
            this.buttonMerge.Click += new System.EventHandler(this.buttonMerge_Click);
            // 
            // labelSerialNumber
            // 
            this.labelSerialNumber.AutoSize = true;
            this.labelSerialNumber.Location = new System.Drawing.Point(12, 283);
            this.labelSerialNumber.Name = "labelSerialNumber";
            this.labelSerialNumber.TabIndex = 25;
            this.labelSerialNumber.Text = "Serial number:";
            // 
            // textBoxSerialNumber
            // 
            this.textBoxSerialNumber.Location = new System.Drawing.Point(110, 280);
            this.textBoxSerialNumber.Name = "textBoxSerialNumber";
            this.textBoxSerialNumber.Size = new System.Drawing.Size(227, 20);
            this.textBoxSerialNumber.TabIndex = 26;
            // 
            // buttonRegister
            // 
            this.buttonRegister.Location = new System.Drawing.Point(343, 278);
            this.buttonRegister.Name = "buttonRegister";
            this.buttonRegister.Size = new System.Drawing.Size(75, 23);
            this.buttonRegister.TabIndex = 27;
            this.buttonRegister.Text = "Register";
            this.buttonRegister.UseVisualStyleBackColor = true;
            this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
            // 
            // workerClass
            // 
            this.workerClass.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerClass_DoWork);
            this.workerClass.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerClass_RunWorkerCompleted);
            this.workerClass.FinishDownloadOneTile += new System.EventHandler<System.EventArgs>(this.workerClass_FinishDownloadOneTile);
            this.workerClass.IPAddressLocked += new System.EventHandler<System.EventArgs>(this.workerClass_IPAddressLocked);
            // 
            // mergeWorker
            // 
            this.mergeWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.mergeWorker_DoWork);
            this.mergeWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.mergeWorker_RunWorkerCompleted);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 313);
            this.Controls.Add(this.labelMinX);
            this.Controls.Add(this.textBoxMinX);
            this.Controls.Add(this.labelMaxX);
            this.Controls.Add(this.textBoxMaxX);
            this.Controls.Add(this.labelMinY);
            this.Controls.Add(this.textBoxMinY);
            this.Controls.Add(this.labelMaxY);
            this.Controls.Add(this.textBoxMaxY);
            this.Controls.Add(this.labelMapType);
            this.Controls.Add(this.comboBoxMapType);
            this.Controls.Add(this.labelZoomLevel);
            this.Controls.Add(this.comboBoxZoomLevel);
            this.Controls.Add(this.labelDownloadFolder);
            this.Controls.Add(this.textBoxDownloadFolder);
            this.Controls.Add(this.buttonDownload);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelOutputFolder);
            this.Controls.Add(this.textBoxOutputFolder);
            this.Controls.Add(this.labelImageSize);
            this.Controls.Add(this.textBoxImageSize);
            this.Controls.Add(this.labelImageQuality);
            this.Controls.Add(this.textBoxImageQuality);
            this.Controls.Add(this.buttonMerge);
            this.Controls.Add(this.labelSerialNumber);
            this.Controls.Add(this.textBoxSerialNumber);
            this.Controls.Add(this.buttonRegister);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "TaldaZo Map Downloader";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelMinX;
        private System.Windows.Forms.TextBox textBoxMinX;
        private System.Windows.Forms.Label labelMaxX;
        private System.Windows.Forms.TextBox textBoxMaxX;
        private System.Windows.Forms.Label labelMinY;
        private System.Windows.Forms.TextBox textBoxMinY;
        private System.Windows.Forms.Label labelMaxY;
        private System.Windows.Forms.TextBox textBoxMaxY;
        private System.Windows.Forms.Label labelMapType;
        private System.Windows.Forms.ComboBox comboBoxMapType;
        private System.Windows.Forms.Label labelZoomLevel;
        private System.Windows.Forms.ComboBox comboBoxZoomLevel;
        private System.Windows.Forms.Label labelDownloadFolder;
        private System.Windows.Forms.TextBox textBoxDownloadFolder;
        private System.Windows.Forms.Button buttonDownload;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label labelOutputFolder;
        private System.Windows.Forms.TextBox textBoxOutputFolder;
        private System.Windows.Forms.Label labelImageSize;
        private System.Windows.Forms.TextBox textBoxImageSize;
        private System.Windows.Forms.Label labelImageQuality;
        private System.Windows.Forms.TextBox textBoxImageQuality;
        private System.Windows.Forms.Button buttonMerge;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.TextBox textBoxSerialNumber;
        private System.Windows.Forms.Button buttonRegister;
        private TaldaZo.MapDownloader.DesktopEdition.WorkerClass workerClass;
        private System.ComponentModel.BackgroundWorker mergeWorker;
    }
}
