// stand-in for the MediaPortal host: no drawing, the image and the notify dialog print a line

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace MediaPortal.GUI.Library
{
  /// <summary>
  /// Declares no members in this stub, whereas MediaPortal's ISetupForm requires PluginName,
  /// Description, Author, GetWindowId, GetHome, ShowPlugin and others, so nothing here checks that
  /// a plugin implements them.
  /// </summary>
  public interface ISetupForm
  {
  }

  public class SkinControlAttribute : Attribute
  {
    public int ID;

    public SkinControlAttribute(int id)
    {
      ID = id;
    }
  }

  public class Action
  {
    public enum ActionType { ACTION_MOUSE_CLICK }
  }

  public static class GUIGraphicsContext
  {
    // skin folder, set by the host
    public static string Skin;
  }

  public class GUIControl
  {
    public int GetID;
  }

  public class GUIButtonControl : GUIControl
  {
  }

  public class GUISliderControl : GUIControl
  {
    public int IntValue;

    public void SetRange(int start, int end)
    {
      IntValue = Math.Max(start, Math.Min(end, IntValue));
    }
  }

  public class GUIImage : GUIControl
  {
    private Image memoryImage;
    public string MaskFileName = String.Empty;

    public Image MemoryImage
    {
      get { return memoryImage; }
      set
      {
        memoryImage = value;
        Console.WriteLine("image " + GetID + ": " + value.Width + "x" + value.Height);
      }
    }
  }

  public class GUIWindow
  {
    public enum Window { WINDOW_DIALOG_NOTIFY = 2012 }

    private Dictionary<int, GUIControl> controls = new Dictionary<int, GUIControl>();

    public virtual int GetID { get; set; }

    public virtual bool Init()
    {
      return true;
    }

    // makes the skin's controls and sets the fields marked with their ids
    public bool Load(string skinFile)
    {
      skinFile = skinFile.Replace('\\', Path.DirectorySeparatorChar);
      if (!File.Exists(skinFile))
      {
        return false;
      }
      foreach (XElement element in XDocument.Load(skinFile).Descendants("control"))
      {
        string type = (string)element.Element("type");
        GUIControl control = type == "button" ? new GUIButtonControl() : type == "slider" ? new GUISliderControl() : (GUIControl)new GUIImage();
        control.GetID = (int)element.Element("id");
        controls[control.GetID] = control;
      }
      foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
      {
        SkinControlAttribute skinControl = field.GetCustomAttribute<SkinControlAttribute>();
        if (skinControl != null)
        {
          field.SetValue(this, GetControl(skinControl.ID));
        }
      }
      return true;
    }

    public GUIControl GetControl(int id)
    {
      return controls.ContainsKey(id) ? controls[id] : null;
    }

    protected internal virtual void OnPageLoad()
    {
    }

    protected internal virtual void OnPageDestroy(int newWindowId)
    {
    }

    protected internal virtual void OnClicked(int controlId, GUIControl control, Action.ActionType actionType)
    {
    }
  }

  public static class GUIWindowManager
  {
    // window 0 is home
    private static Dictionary<int, GUIWindow> windows = new Dictionary<int, GUIWindow> { { 0, new GUIWindow() } };

    public static int ActiveWindow;

    public static void Add(GUIWindow window)
    {
      windows[window.GetID] = window;
    }

    public static GUIWindow GetWindow(int id)
    {
      return windows[id];
    }

    public static void ActivateWindow(int id)
    {
      windows[ActiveWindow].OnPageDestroy(id);
      ActiveWindow = id;
      windows[id].OnPageLoad();
    }

    public static void Click(int controlId)
    {
      GUIWindow window = windows[ActiveWindow];
      window.OnClicked(controlId, window.GetControl(controlId), Action.ActionType.ACTION_MOUSE_CLICK);
    }
  }
}

namespace MediaPortal.Dialogs
{
  using MediaPortal.GUI.Library;

  public class GUIDialogNotify : GUIWindow
  {
    private string heading, text, image;
    private Size size;
    public int TimeOut;

    public GUIDialogNotify()
    {
      GetID = (int)Window.WINDOW_DIALOG_NOTIFY;
    }

    public void SetHeading(string strLine)
    {
      heading = strLine;
    }

    public void SetText(string strLine)
    {
      text = strLine;
    }

    public void SetImage(string filename)
    {
      image = filename;
    }

    public void SetImageDimensions(Size dimensions, bool keepAspectRatio, bool centered)
    {
      size = dimensions;
    }

    /// <summary>
    /// Returns at once, whereas MediaPortal's DoModal returns only after the dialog has closed.
    /// </summary>
    public void DoModal(int parentWindowId)
    {
      Console.WriteLine("notify over " + parentWindowId + ": " + heading + ": " + text + " [" + image + " " + size.Width + "x" + size.Height + "] " + TimeOut + " s");
    }
  }
}
