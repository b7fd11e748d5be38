/*
 * Shows the live webcam picture in a window-filling PictureBox: capture starts when the form loads
 * and stops when it closes, and each captured image is handed to the UI thread through
 * BeginInvoke.
 */
using System;
using System.Windows.Forms;
using WebCam_Capture;

namespace Webcam_Test
{
  // setup dialog: shows what the webcam sees
  public class Form1 : Form
  {
    private PictureBox picture = new PictureBox { Dock = DockStyle.Fill };
    private WebCamCapture WebCamCapture = new WebCamCapture();

    public Form1()
    {
      Text = "WebCam Monitor";
      Controls.Add(picture);
      WebCamCapture.CaptureWidth = picture.Width;
      WebCamCapture.CaptureHeight = picture.Height;
      WebCamCapture.ImageCaptured += (source, e) => picture.BeginInvoke((Action)(() => picture.Image = e.WebCamImage));
      Load += (sender, e) => WebCamCapture.Start(0);
      FormClosed += (sender, e) => WebCamCapture.Stop();
    }
  }
}
