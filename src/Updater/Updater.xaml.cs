using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace Reg_Tuner.Updater
{
    /// <summary>
    /// Downloads the new Reg-Tuner.exe and installs it through a batch file that replaces the
    /// running program and starts it again with "afterupdate", which App then reports and tidies.
    /// </summary>
    public partial class Updater : UserControl
    {
        main main = Application.Current.MainWindow as main;
        WebClient client;

        public Updater()
        {
            InitializeComponent();
        }

        public void setlocalvaluesbymain()
        {
            lblCurrentVersion.Content = "Current Version : " + main.softwareversion.Content;
        }

        /// <summary>
        /// "alert" offers the update on the panel, "openupdate" shows the panel and downloads at
        /// once, "hiddenupdate" downloads and installs without showing it.
        /// </summary>
        public void startupdateprocess(string mode)
        {
            if (mode != "hiddenupdate")
                main.showupdate();
            if (mode == "alert")
            {
                txtStatus.Text = "A new version of Reg-Tuner is available.";
                btnUpdate.IsEnabled = true;
            }
            else
                download();
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            download();
        }

        private void download()
        {
            btnUpdate.IsEnabled = false;
            txtStatus.Text = "Downloading the update...";
            client = new WebClient();
            client.DownloadProgressChanged += (s, e) => pbDownload.Value = e.ProgressPercentage;
            client.DownloadFileCompleted += Client_DownloadFileCompleted;
            client.DownloadFileAsync(new Uri(Properties.Settings.Default.ServerAddress + "redirectPage.php?action=Headerdownload&software=Reg-Tuner"), main.uniquemainedrive + "Reg-Tuner.exe");
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                    throw e.Error;
                string folder = main.uniquemainedrive + @"UpdaterU\";
                Directory.CreateDirectory(folder);
                Process current = Process.GetCurrentProcess();
                string exe = current.MainModule.FileName;
                // Waits until this process has ended, so that its exe can be overwritten.
                File.WriteAllText(folder + "update.bat",
                    "@echo off\r\n" +
                    ":wait\r\n" +
                    "tasklist /FI \"PID eq " + current.Id + "\" | find \"" + current.Id + "\" >nul\r\n" +
                    "if not errorlevel 1 (timeout /t 1 /nobreak >nul & goto wait)\r\n" +
                    "copy /Y \"" + main.uniquemainedrive + "Reg-Tuner.exe\" \"" + exe + "\"\r\n" +
                    "start \"\" \"" + exe + "\" afterupdate\r\n");
                Process.Start(new ProcessStartInfo(folder + "update.bat") { CreateNoWindow = true, UseShellExecute = false });
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                txtStatus.Text = "The update failed: " + ex.Message;
                btnUpdate.IsEnabled = true;
                main.createLog(ex.Message);
            }
        }
    }
}
