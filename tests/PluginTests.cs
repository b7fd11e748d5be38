/*
 * Runs the plugin against the stub host and webcam: Open saves the frames as PNG files in a new
 * temporary folder, points WEBCAM_FRAMES at it, registers the plugin and notify dialog, sets the
 * sliders and activates the window. Results come from pictures set on controls and from console
 * lines in output, which each Open replaces.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MediaPortal.Dialogs;
using MediaPortal.GUI.Library;
using WebCam_Monitor;
using Xunit;

public class PluginTests
{
  static StringWriter output;

  // one colour but for a black square of side square in the middle
  static Bitmap Frame(Color colour, int square = 0)
  {
    Bitmap frame = new Bitmap(200, 200);
    using (Graphics graphics = Graphics.FromImage(frame))
    {
      graphics.Clear(colour);
      // With square 64 the black square spans 68 to 131 on both axes, covering the centre pixel
      // that AssertShows reads; square 0 draws nothing.
      graphics.FillRectangle(Brushes.Black, 100 - square / 2, 100 - square / 2, square, square);
    }
    return frame;
  }

  static void AssertShows(Color colour, Image picture)
  {
    Assert.Equal(colour.ToArgb(), ((Bitmap)picture).GetPixel(picture.Width / 2, picture.Height / 2).ToArgb());
  }

  static void WaitFor(Func<bool> done)
  {
    // Polls up to 100 times at 50 ms, about five seconds, pumping messages so BeginInvoke
    // callbacks can run; it returns without failing if done never holds.
    for (int i = 0; i < 100 && !done(); i++)
    {
      Application.DoEvents();
      Thread.Sleep(50);
    }
  }

  // opens the window as the host does on the frames and returns image 6
  static GUIImage Open(int sensitivity, int captureTime, params Bitmap[] frames)
  {
    string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    for (int i = 0; i < frames.Length; i++)
    {
      frames[i].Save(Path.Combine(folder, i + ".png"));
    }
    Environment.SetEnvironmentVariable("WEBCAM_FRAMES", folder);
    GUIGraphicsContext.Skin = AppDomain.CurrentDomain.BaseDirectory;
    WebCamMonitorPlugin plugin = new WebCamMonitorPlugin();
    Assert.True(plugin.Init());
    GUIWindowManager.Add(plugin);
    GUIWindowManager.Add(new GUIDialogNotify());
    ((GUISliderControl)plugin.GetControl(4)).IntValue = captureTime;
    ((GUISliderControl)plugin.GetControl(5)).IntValue = sensitivity;
    Console.SetOut(output = new StringWriter());
    GUIWindowManager.ActivateWindow(plugin.GetID);
    return (GUIImage)plugin.GetControl(6);
  }

  static bool Alerts(int sensitivity, params Bitmap[] frames)
  {
    Open(sensitivity, 0, frames);
    Thread.Sleep(1000);
    return output.ToString().Contains("notify");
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
    Open(1, 0, Frame(Color.Green));
    new WebCamMonitorPlugin().ShowPlugin();
    Form form = Application.OpenForms[0];
    PictureBox picture = (PictureBox)form.Controls[0];
    WaitFor(() => picture.Image != null);
    AssertShows(Color.Green, picture.Image);
    form.Close();
  }

  [Fact]
  public void InitFailsWithoutTheSkinFile()
  {
    GUIGraphicsContext.Skin = Path.GetTempPath();
    Assert.False(new WebCamMonitorPlugin().Init());
  }

  [Fact]
  public void WindowShowsEachFrame()
  {
    GUIImage image = Open(1, 0, Frame(Color.Red), Frame(Color.Blue));
    Thread.Sleep(1000);
    Assert.Equal(new Size(200, 200), image.MemoryImage.Size);
    AssertShows(Color.Blue, image.MemoryImage);
  }

  [Fact]
  public void FrameThatChangesEnoughPixelsForTheSensitivityAlerts()
  {
    // The square changes 64 × 64 = 4096 of 40000 pixels, about 10%; the test expects sensitivity
    // 20 to alert on that and sensitivity 1 not to.
    Assert.True(Alerts(20, Frame(Color.White), Frame(Color.White, 64)));
    Assert.False(Alerts(1, Frame(Color.White), Frame(Color.White, 64)));
  }

  [Theory]
  [InlineData(3)]
  [InlineData(0)]
  public void ButtonOneNotifiesAndButtonTwoOrLeavingStopsTheCapture(int stop)
  {
    // With 900 ms between frames, clicking control 2 and then stopping, by control 3 or by
    // activating home window 0, must leave the red first frame shown 1.5 s later.
    GUIImage image = Open(1, 900, Frame(Color.Red), Frame(Color.Blue));
    WaitFor(() => image.MemoryImage != null);
    GUIWindowManager.Click(2);
    if (stop > 0)
    {
      GUIWindowManager.Click(stop);
    }
    else
    {
      GUIWindowManager.ActivateWindow(stop);
    }
    Thread.Sleep(1500);
    // The notify line must carry a 200x200 image size and a TimeOut of 5, in the format the stub's
    // DoModal prints.
    Assert.Contains("200x200] 5 s", output.ToString());
    AssertShows(Color.Red, image.MemoryImage);
  }
}
