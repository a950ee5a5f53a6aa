/*
 * Either launches the uninstaller or starts the main window. When any command-line argument has
 * the form /u=value, with /u matched case-insensitively, it starts msiexec from the system folder
 * with /x and that value. Quotes are stripped from the value and added back around it; the program
 * then exits. Otherwise it runs MainForm. Any exception, including the one raised by an argument
 * that is just /u with no value, is shown in a message box.
 */
using System;
using System.Windows.Forms;

namespace TaldaZo.MapDownloader.DesktopEdition
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                string[] commandString = Environment.GetCommandLineArgs();
                foreach (string cs in commandString)
                {
                    string[] nameAndValue = cs.Split(new char[1] { '=' });
                    if (nameAndValue[0].ToLower() == "/u")
                    {
                        string uninstallParameter = nameAndValue[1];
                        string systemFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                        System.Diagnostics.Process uninstallProcess = new System.Diagnostics.Process();
                        //we will no wait for this process to finish.
                        //if we wait, then this program can't deleted because it is running in useing
                        uninstallProcess.StartInfo.FileName = systemFolderPath + "\\msiexec.exe";
                        uninstallProcess.StartInfo.Arguments = " /x \"" + uninstallParameter.Replace("\"", string.Empty) + "\"";
                        uninstallProcess.Start();
                        return;
                    }
                }
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
