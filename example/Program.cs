// plays MediaPortal's part: the setup dialog, or the window driven from standard input

using System;
using System.Windows.Forms;
using MediaPortal.Dialogs;
using MediaPortal.GUI.Library;
using WebCam_Monitor;

class Program
{
  static void Main(string[] args)
  {
    WebCamMonitorPlugin plugin = new WebCamMonitorPlugin();
    string text, image, focus, picture;
    // GetHome fills the home button's text and three image names; only the text is printed below.
    plugin.GetHome(out text, out image, out focus, out picture);
    Console.WriteLine(plugin.PluginName() + " by " + plugin.Author() + ": " + plugin.Description() + "; home button " + text + " opens window " + plugin.GetWindowId());
    // With the argument setup, only the setup dialog runs and the window loop below is skipped.
    if (args.Length > 0 && args[0] == "setup")
    {
      plugin.ShowPlugin();
      Application.Run(Application.OpenForms[0]);
      return;
    }
    GUIGraphicsContext.Skin = AppDomain.CurrentDomain.BaseDirectory;
    bool loaded = plugin.Init();
    Console.WriteLine("skin loaded: " + loaded);
    if (!loaded)
    {
      return;
    }
    GUIWindowManager.Add(plugin);
    GUIWindowManager.Add(new GUIDialogNotify());
    // Each input line is a command: open, optionally followed by a window id, activates that
    // window (the plugin's if none is given); two numbers set that slider's value, as 5 20; one
    // number clicks that control in the active window.
    for (string line; (line = Console.ReadLine()) != null; )
    {
      string[] words = line.Split(' ');
      if (words[0] == "open")
      {
        GUIWindowManager.ActivateWindow(words.Length > 1 ? int.Parse(words[1]) : plugin.GetID);
      }
      else if (words.Length > 1)
      {
        ((GUISliderControl)plugin.GetControl(int.Parse(words[0]))).IntValue = int.Parse(words[1]);
      }
      else
      {
        GUIWindowManager.Click(int.Parse(words[0]));
      }
    }
  }
}
