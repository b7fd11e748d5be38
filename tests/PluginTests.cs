using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using WebCam_Monitor;
using Xunit;

public class PluginTests
{
  // a whole-colour picture
  static Bitmap Frame(Color colour)
  {
    Bitmap frame = new Bitmap(200, 200);
    using (Graphics graphics = Graphics.FromImage(frame))
    {
      graphics.Clear(colour);
    }
    return frame;
  }

  // writes the frames into a new folder that WEBCAM_FRAMES names
  static void Frames(params Bitmap[] frames)
  {
    string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    Directory.CreateDirectory(folder);
    for (int i = 0; i < frames.Length; i++)
    {
      frames[i].Save(Path.Combine(folder, i + ".png"));
    }
    Environment.SetEnvironmentVariable("WEBCAM_FRAMES", folder);
  }

  [Fact]
  public void HomeButtonOpensThePluginWindow()
  {
    WebCamMonitorPlugin plugin = new WebCamMonitorPlugin();
    string text, image, focus, picture;
    Assert.True(plugin.GetHome(out text, out image, out focus, out picture));
    Assert.Equal(plugin.PluginName(), text);
    Assert.Equal(plugin.GetID, plugin.GetWindowId());
  }

  [Fact]
  public void SetupDialogShowsTheWebcam()
  {
    Frames(Frame(Color.Green));
    new WebCamMonitorPlugin().ShowPlugin();
    Form form = Application.OpenForms[0];
    PictureBox picture = (PictureBox)form.Controls[0];
    for (int i = 0; i < 100 && picture.Image == null; i++)
    {
      Application.DoEvents();
      Thread.Sleep(50);
    }
    Bitmap shown = (Bitmap)picture.Image;
    form.Close();
    Assert.Equal(Color.Green.ToArgb(), shown.GetPixel(shown.Width / 2, shown.Height / 2).ToArgb());
  }
}
