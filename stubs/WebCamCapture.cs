// stand-in for the webcam: it plays the pictures of the folder WEBCAM_FRAMES names, once

using System;
using System.Drawing;
using System.IO;
using System.Threading;

namespace WebCam_Capture
{
  public class WebcamEventArgs : EventArgs
  {
    public Image WebCamImage;
  }

  public class WebCamCapture
  {
    // each Start or Stop ends the delivery before it
    private int run;
    public int CaptureWidth, CaptureHeight, TimeToCapture_milliseconds;

    public event EventHandler<WebcamEventArgs> ImageCaptured;

    public Size Size => new Size(CaptureWidth, CaptureHeight);

    public void Start(ulong frameNumber)
    {
      Stop();
      int me = run;
      string[] files = Directory.GetFiles(Environment.GetEnvironmentVariable("WEBCAM_FRAMES"));
      Array.Sort(files);
      new Thread(() =>
      {
        for (ulong frame = frameNumber; frame < (ulong)files.Length; frame++)
        {
          Bitmap picture;
          using (Image file = Image.FromFile(files[frame]))
          {
            picture = new Bitmap(file, CaptureWidth, CaptureHeight);
          }
          lock (this)
          {
            if (me != run)
            {
              return;
            }
            ImageCaptured?.Invoke(this, new WebcamEventArgs { WebCamImage = picture });
          }
          Thread.Sleep(TimeToCapture_milliseconds);
        }
      }) { IsBackground = true }.Start();
    }

    public void Stop()
    {
      lock (this)
      {
        run++;
      }
    }
  }
}
