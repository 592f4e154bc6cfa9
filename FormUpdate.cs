/*
 * Downloads an installer from the address in setup_file into the temp folder without blocking the
 * form, shows its progress, then starts the installer and closes with DialogResult.OK. The caller
 * sets setup_file and ver before showing the form, and ver is written under the current user's
 * registry key when the form closes with the checkbox ticked. Cancel, Esc and closing the window
 * all cancel a running download, and a cancelled completion does nothing, so the form simply
 * closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Net;
using Microsoft.Win32;

namespace bus_ticket
{
    public partial class FormUpdate : Form
    {   // Клас, описващ Windows формата за обновяване на софтуера за фискално устройство
        public string setup_file;
        public string temp_file;
        public string ver;
        /// <summary>
        /// Created only when a download starts; null means there is nothing to cancel.
        /// </summary>
        WebClient wc;

        public FormUpdate()
        {
            InitializeComponent();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (wc != null){
                wc.CancelAsync();
            }
            this.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            bgDownload();
        }

        private void bgDownload()
        {   // започваме изтегляне в неблокиращ режим
            try
            {
                // GetTempPath ends with a directory separator, so plain concatenation with
                // Program.tmp_setup gives a full file path, and that same path is started once the
                // download finishes.
                temp_file = String.Format(@"{0}{1}", Path.GetTempPath(), Program.tmp_setup);
                // Disabled so a second click cannot start a parallel download; each failure path
                // turns it back on.
                buttonOK.Enabled = false;
                wc = new WebClient();
                wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wc_DownloadProgressChanged);
                wc.DownloadFileCompleted += new AsyncCompletedEventHandler(wc_DownloadFileCompleted);
                wc.DownloadFileAsync(new Uri(setup_file), temp_file);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "Грешка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                buttonOK.Enabled = true;
            }
        }

        private void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled == false)
            {
                try
                {
                    if (e.Error != null)
                    {
                        // Folds the download error and its inner exception into one message, so
                        // the catch below reports it like any other failure.
                        throw new Exception(
                            String.Format("{0}{1}", e.Error.Message,
                            ((e.Error.InnerException != null) ? "\r\n\r\n" + e.Error.InnerException.Message : "")));
                    }
                    // стартираме свалените файлове
                    ProcessStartInfo p = new ProcessStartInfo();
                    p.FileName = temp_file;
                    if (Program.file_current.Length > 0)
                    {
                        // The current file is passed quoted, with spaces turned into %20, before
                        // the language switch: C:\My Routes\a.txt gives "C:\My%20Routes\a.txt"
                        // /LANG=bg.
                        p.Arguments = String.Format("\"{0}\" ", Program.file_current.Replace(" ", "%20"));
                    }

                    p.Arguments += "/LANG=bg";
                    Process.Start(p);
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Грешка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    buttonOK.Enabled = true;
                    buttonOK.Focus();
                }
            }
        }

        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (e.TotalBytesToReceive > 0)
            {   // без дължина от сървъра не знаем общия размер
                // Maximum is set before Value on every event, so Value never exceeds it once the
                // total size is known.
                progressBar1.Maximum = (int)e.TotalBytesToReceive;
                progressBar1.Value = (int)e.BytesReceived;
            }
            Application.DoEvents();
        }

        private void FormUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {   // запис в регистрите на съобщението с номер на последната версия за скриване
            if (wc != null)
            {   // затварянето прекратява започнато изтегляне
                wc.CancelAsync();
            }
            if (checkBoxDisableMessage.Checked == true)
            {
                Program.WriteRegistry(Registry.CurrentUser,
                    Program.reg_base,
                    Program.reg_skip_update,
                    ver,
                    RegistryValueKind.String);
            }
        }
    }
}
