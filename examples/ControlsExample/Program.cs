/*
 * Draws a test bitmap, then builds a form with two tabs that show that one bitmap in a scalable
 * and a preview picture box. A tool strip drives the scalable box and the form: zoom, a progress
 * run, switching tabs and toggling full screen. Application.Run blocks until the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Common;
using Common.Controls;

namespace ControlsExample
{
    /// <summary>
    /// Places the common controls that no program of the project places: a HorizontalTabControl
    /// with a ScallablePictureBox (zoom, drag, progress text) on one tab and a PreviewPictureBox on
    /// the second, and a FullScreenWindow for the form.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // The circle spans x 100..300 and y 50..250, so its centre (200,150) is the centre of
            // the 400x300 image.
            Bitmap image = new Bitmap(400, 300);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.SteelBlue);
                g.FillEllipse(Brushes.Gold, 100, 50, 200, 200);
            }

            Form form = new Form() { Text = "Common controls", ClientSize = new Size(640, 440) };
            HorizontalTabControl tabs = new HorizontalTabControl() { Dock = DockStyle.Fill };
            TabPage picturePage = new TabPage("Picture"), previewPage = new TabPage("Preview");
            tabs.TabPages.Add(picturePage);
            tabs.TabPages.Add(previewPage);

            ScallablePictureBox scalable = new ScallablePictureBox() { Image = image, Size = image.Size, BackColor = Color.Black, SizeMode = PictureBoxSizeMode.Zoom };
            picturePage.Controls.Add(scalable);
            scalable.InitScalablePictureBox(form, picturePage);
            previewPage.Controls.Add(new PreviewPictureBox() { Image = image, Dock = DockStyle.Fill });

            FullScreenWindow fullScreen = new FullScreenWindow(form);
            ToolStrip tools = new ToolStrip();
            // 1.25 × 0.8 = 1, so the two factors are each other's inverse.
            tools.Items.Add("Zoom in", null, (s, e) => scalable.ShowPictureScale(1.25f));
            tools.Items.Add("Zoom out", null, (s, e) => scalable.ShowPictureScale(0.8f));
            tools.Items.Add("Progress", null, (s, e) =>
            {
                // Steps 200 times to match the count given to Init, all on the UI thread inside
                // the handler, then assigns the image again.
                scalable.Init(200, null);
                for (int i = 0; i < 200; i++)
                    scalable.PerformStep();
                scalable.StopAndClose();
                scalable.Image = image;
            });
            // With two pages, 1 - index switches between 0 and 1.
            tools.Items.Add("Other tab", null, (s, e) => tabs.SelectedIndex = 1 - tabs.SelectedIndex);
            tools.Items.Add("Full screen", null, (s, e) =>
            {
                // Failures to enter or leave full screen are shown in a box instead of leaving the
                // handler.
                try
                {
                    if (fullScreen.IsFullScreen)
                        fullScreen.ExitFullScreen();
                    else
                        fullScreen.SetFullScreen(Color.Black);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, form.Text);
                }
            });

            // Docking lays out the last-added control first, so the tool strip, docked Top by
            // default, takes its band and the Fill tabs take the rest.
            form.Controls.Add(tabs);
            form.Controls.Add(tools);
            // Shown is raised when the form is first displayed, after layout has sized the page.
            form.Shown += (s, e) => scalable.CenterPictureBox();
            Application.Run(form);
        }
    }
}
