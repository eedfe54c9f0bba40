/*
 * Runs the header of the task pane, whose menu opens configuration windows and an About box. Below
 * the menu it shows a rotating line of messages that fades in and out. Load creates the font and
 * brush, fills in the menu icons, starts the background worker and queues a thread-pool version
 * check that may add a notice to the shared message queue. The worker takes messages from that
 * queue one at a time and rewrites the shared message and messageBrush fields. Through
 * ReportProgress it asks the control to repaint, and OnPaint draws whatever those fields hold at
 * that moment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Privifen.Sports.About;
using EVRANO.Properties;
using System.Net;
using System.IO;
using System.Xml;
using System.Threading;
using System.Diagnostics;

namespace EVRANO
{
    // Summary:
    //     TaskPane header control.
    public partial class TaskPaneHeader : UserControl
    {
        /// <summary>
        /// The worker's tick counter. It goes up by 1 for each 10-second idle pause and by 2 for
        /// each message shown, and the greeting pair is queued again whenever it is a multiple of
        /// 180.
        /// </summary>
        private int count = 0;
        private object sync = new object();
        /// <summary>
        /// The text OnPaint draws. The worker sets it on the first fade-in step and clears it on
        /// the last fade-out step, so an empty string means nothing is shown.
        /// </summary>
        private string message = string.Empty;
        private Font messageFont;
        /// <summary>
        /// Replaced by the worker on every fade step, and read by OnPaint for the text colour.
        /// </summary>
        private Brush messageBrush;

        public TaskPaneHeader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The steps run in order inside one try block, so an exception stops all later steps. For
        /// example, a failure in the icon resources leaves the docking menu uninitialised and the
        /// version check never queued.
        /// </summary>
        private void TaskPaneHeader_Load(object sender, EventArgs e)
        {
            try
            {
                messageFont = new Font("BankGothic Md BT", 8.5f);
                if (messageFont == null)
                    messageFont = new Font("Times New Roman", 8.5f);
                messageBrush = new LinearGradientBrush(
                        ClientRectangle,
                        Color.White,
                        Color.White,
                        LinearGradientMode.Horizontal);

                // Starts the message loop in backgroundWorker_DoWork. This must come after
                // messageFont and messageBrush exist, because the first repaint reads them.
                backgroundWorker.RunWorkerAsync();
                toolStripMenuItemItf.Image = Resources.Itf.ToBitmap();
                toolStripMenuItemPort.Image = Resources.Port.ToBitmap();
                toolStripMenuItemPackage.Image = Resources.Package.ToBitmap();
                toolStripMenuItemCmd.Image = Resources.Cmd.ToBitmap();

                this.dockingWindowListMenuItem.Initialise(Globals.TaskPane);

                // The network check runs on a pool thread, so a slow or failing download does not
                // hold up the UI thread.
                ThreadPool.QueueUserWorkItem(new WaitCallback(CheckNewVersion));
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TaskPaneHeader/TaskPaneHeader_Load: " + ex.Message);
            }
        }

        /// <summary>
        /// Any failure is only traced and no notice is queued. This covers an unreachable server,
        /// bad XML, a missing attribute or a version string that Version cannot parse.
        /// </summary>
        private void CheckNewVersion(object state)
        {
            try
            {
                string remoteUri = "http://updates.example/downloads/Sports_Products/EVRANO/version.xml";
                using (WebClient client = new WebClient())
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(remoteUri);
                    request.Credentials = CredentialCache.DefaultCredentials;
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    Stream responseStream = client.OpenRead(remoteUri);
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, the XML parser does not fetch external DTDs or entities
                    // named in the downloaded document.
                    doc.XmlResolver = null;
                    doc.Load(responseStream);
                    // Reads the version attribute of the EVRANO root element. If it is missing, node
                    // is null and the exception is traced.
                    XmlNode node = doc.SelectSingleNode("EVRANO/@version");
                    // Versions are compared part by part as numbers. The notice is queued only
                    // when the remote version is the later one.
                    if (new Version(node.Value).CompareTo(new Version(Resources.ApplicationVersion)) > 0)
                        Globals.MessageDispatcher.DispatchMessage2MessagerCenter(HorizontalAlignment.Center, "A newer version EVRANO now available at updates.example/downloads/Sports_Products/EVRANO/");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TaskPaneHeader/CheckNewVersion: " + ex.Message);
            }
        }

        private void TaskPaneHeader_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each click creates and shows a new modeless window, so repeated clicks open several
        /// copies.
        /// </summary>
        private void toolStripMenuItemPort_Click(object sender, EventArgs e)
        {
            try
            {
                Port port = new Port();
                port.Show();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TaskPaneHeader/toolStripMenuItemPort_Click: " + ex.Message);
            }
        }

        private void toolStripMenuItemItf_Click(object sender, EventArgs e)
        {
            try
            {
                Itf itf = new Itf();
                itf.Show();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TaskPaneHeader/toolStripMenuItemItf_Click: " + ex.Message);
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike the other menu actions, the About box is shown modally. The text file it
                // is given is looked up in the same folder as the workbook.
                formAbout about = new formAbout();
                about.Title = Resources.ApplicationName;
                about.Version = Resources.ApplicationVersion;
                about.FilePath = Globals.ThisWorkbook.Path + "\\IxvaVan.rtf";
                about.ShowDialog();

            }
            catch (Exception ex)
            {
                Trace.WriteLine("TaskPaneHeader/aboutToolStripMenuItem_Click: " + ex.Message);
            }
        }

        private void toolStripMenuItemPackage_Click(object sender, EventArgs e)
        {
            try
            {
                RtdPackage package = new RtdPackage();
                package.Show();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TaskPaneHeader/toolStripMenuItemPackage_Click: " + ex.Message);
            }
        }

        private void toolStripMenuItemCmd_Click(object sender, EventArgs e)
        {
            try
            {
                KeyConfig cmd = new KeyConfig();
                cmd.Show();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TaskPaneHeader/toolStripMenuItemPackage_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// The loop runs until cancellation is requested. It also ends if any step throws, because
        /// the exception is caught outside the do-while loop and traced once, after which the
        /// header shows no more messages.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker worker = (BackgroundWorker)sender;
                do
                {
                    // On the first pass count is 0, so the greeting and usage hint are queued at
                    // once. Each time they are shown, count rises by 4, and the idle pause adds 1
                    // more.
                    if (count % 180 == 0)
                    {
                        Globals.MessageDispatcher.DispatchMessage2MessagerCenter(HorizontalAlignment.Center, "Thanks for Using Privifen EVRANO Software!");
                        Globals.MessageDispatcher.DispatchMessage2MessagerCenter(HorizontalAlignment.Center, "EVRANO works with a Data Range on a worksheet. A Data Range consists of a title part (the highlighted area) and a data part (underneath the title part).");
                    }

                    while (Globals.Messages2MessagerCenter.Count > 0)
                    {
                        object[] objItem = (object[])Globals.Messages2MessagerCenter.Dequeue();
                        // Only items with exactly two elements are shown, and the text is taken
                        // from index 1. Other items are dropped without a trace.
                        if (objItem != null && objItem.Length == 2)
                        {
                            // The fade-in is 20 steps of 250 ms, about 5 seconds. Each step
                            // darkens the colour, so r goes from 140 to 20, g from 155 to 35 and b
                            // from 195 to 155. The fade-out adds the same amounts back, ending at
                            // the starting colour.
                            int r = 140, g = 155, b = 195;
                            for (int i = 0; i < 20; i++)
                            {
                                if (i == 0)
                                    message = (string)objItem[1];

                                r -= 6;
                                g -= 6;
                                b -= 2;
                                Color newcolor = Color.FromArgb(r, g, b);
                                messageBrush = new LinearGradientBrush(
                                    new Rectangle(0, 0, 100, 100),
                                    newcolor,
                                    newcolor,
                                    LinearGradientMode.Horizontal);
                                // ReportProgress raises ProgressChanged, which repaints the
                                // control with the brush just built. The 250 ms sleep sets the
                                // pace of the fade.
                                worker.ReportProgress(i);
                                System.Threading.Thread.Sleep(250);
                            }
                            // The message stays fully shown for 10 seconds before the fade-out
                            // begins.
                            System.Threading.Thread.Sleep(10000);
                            count++;
                            for (int i = 19; i >= 0; i--)
                            {
                                if (i == 0)
                                    message = string.Empty;

                                r += 6;
                                g += 6;
                                b += 2;
                                Color newcolor = Color.FromArgb(r, g, b);
                                messageBrush = new LinearGradientBrush(
                                    new Rectangle(0, 0, 100, 100),
                                    newcolor,
                                    newcolor,
                                    LinearGradientMode.Horizontal);
                                worker.ReportProgress(i);
                                System.Threading.Thread.Sleep(250);
                            }
                            count++;
                        }
                    }
                    // Cancellation is checked only after the queue has drained. A pending cancel
                    // may therefore wait for every queued message, each taking about 20 seconds,
                    // plus the next 10-second pause.
                    if (worker.CancellationPending)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(10000);
                    count++;

                } while (true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TaskPaneHeader/backgroundWorker_DoWork: " + ex.Message);
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Refresh repaints at once, which causes OnPaint to draw the current message and
                // brush.
                this.Refresh();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TaskPaneHeader/backgroundWorker_ProgressChanged: " + ex.Message);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            try
            {
                // The text box starts 10 pixels in and 25 pixels down, below the logo. Its size
                // comes from the clip rectangle, so a 350×92 clip gives a 330×67 area. Smaller
                // clips skip drawing.
                if (e.ClipRectangle.Width > 20 && e.ClipRectangle.Height > 25)
                    e.Graphics.DrawString(
                        message, messageFont, messageBrush,
                        new RectangleF(10, 25, e.ClipRectangle.Width - 20, e.ClipRectangle.Height - 25));
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TaskPaneHeader/OnPaint: " + ex.Message);
            }
        }
    }
}
