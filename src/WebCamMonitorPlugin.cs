#region Usings

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using MediaPortal;
using MediaPortal.GUI.Library;
using MediaPortal.Dialogs;
using Webcam_Test;
using WebCam_Capture;

#endregion

namespace WebCam_Monitor
{
  public class WebCamMonitorPlugin : GUIWindow, ISetupForm
  {

    /// <summary>
    /// Skin control IDs 2 to 6 must match the control ids in webcamMonitor.xml, or these fields
    /// stay null.
    /// </summary>
    [SkinControlAttribute(2)] 
    protected GUIButtonControl buttonOne = null;

    
    [SkinControlAttribute(3)] 
    protected GUIButtonControl buttonTwo = null;

    [SkinControlAttribute(4)]
    protected GUISliderControl numCaptureTime = null;

    [SkinControlAttribute(5)]
    protected GUISliderControl sensControl = null;

    [SkinControlAttribute(6)]
    protected GUIImage image = null;

    private WebCam_Capture.WebCamCapture WebCamCapture = new WebCam_Capture.WebCamCapture();

    public WebCamMonitorPlugin()
    {
      WebCamCapture.ImageCaptured += WebCamCapture_ImageCaptured;
    }

    #region ISetupForm Members

    // Returns the name of the plugin which is shown in the plugin menu
    public string PluginName()
    {
      return "WebCam Monitor";
    }

    // Returns the description of the plugin is shown in the plugin menu
    public string Description()
    {
      return "WebCam Monitor";
    }

    // Returns the author of the plugin which is shown in the plugin menu
    public string Author()
    {
      return "Jan Example";
    }

    public void ShowPlugin()
    {
      //show the setup dialog
      Form1 form = new Form1();
      form.Show();
    }
    // Indicates whether plugin can be enabled/disabled
    public bool CanEnable()
    {
      return true;
    }


    // get ID of windowplugin belonging to this setup
    public int GetWindowId()
    {     
      return GetID;
    }

    // Indicates if plugin is enabled by default;
    public bool DefaultEnabled()
    {
      return false;
    }

    // indicates if a plugin has its own setup screen
    public bool HasSetup()
    {
      return true;
    }

    /// <summary>
    /// If the plugin should have its own button on the main menu of MediaPortal then it
    /// should return true to this method, otherwise if it should not be on home
    /// it should return false
    /// </summary>
    /// <param name="strButtonText">text the button should have</param>
    /// <param name="strButtonImage">image for the button, or empty for default</param>
    /// <param name="strButtonImageFocus">image for the button, or empty for default</param>
    /// <param name="strPictureImage">subpicture for the button or empty for none</param>
    /// <returns>true : plugin needs its own button on home
    ///          false : plugin does not need its own button on home</returns>
    public bool GetHome(out string strButtonText, out string strButtonImage, out string strButtonImageFocus, out string strPictureImage)
    {
      // menu button shows the plugin name
      strButtonText = PluginName();
      // use default button graphics
      strButtonImage = String.Empty;
      strButtonImageFocus = String.Empty;
      strPictureImage = String.Empty;
      // show the plugin on the home screen
      return true;
    }


    #endregion

    public override int GetID
    {
      get
      {
        return 8080;
      }
      // Assignments are ignored, so the window ID always stays 8080.
      set
      {
      }
    }

    public override bool Init()
    {
      // Init reports whether the skin file under the current skin folder loaded.
      return Load(GUIGraphicsContext.Skin + @"\webcamMonitor.xml");
    }

    protected override void OnPageLoad()
    {
      // set capture image size
      WebCamCapture.CaptureHeight = 200;
      WebCamCapture.CaptureWidth = 200;

      // set time in between images
      WebCamCapture.TimeToCapture_milliseconds = numCaptureTime.IntValue;

      //start capture
      WebCamCapture.Start(0);

      // set timer default
      numCaptureTime.SetRange(1, 32000);
      
      // set sensitivity
      sensControl.SetRange(1, 20);


      base.OnPageLoad();
    }

    private void WebCamCapture_ImageCaptured(object source, WebcamEventArgs e)
    {
      //Display image in picturebox
      if (image.MemoryImage == null)
      {
        image.MemoryImage = e.WebCamImage;
      }
      else
      {
        // check difference
        if (ImageCompareArray(e.WebCamImage, image.MemoryImage))
        {
          image.MemoryImage = e.WebCamImage;
        }
        else
        {

          // image change to much
          image.MemoryImage = e.WebCamImage;
          OnButtonOne();
        }
        
      }
    }
    protected override void OnClicked(int controlId, GUIControl control, MediaPortal.GUI.Library.Action.ActionType actionType)
    {
      //if user clicked on button
      if (control == buttonOne)
      {
        OnButtonOne();
      }

      if (control == buttonTwo)
      {
        OnButtonTwo();
      }

      base.OnClicked(controlId, control, actionType);
    }

    protected override void OnPageDestroy(int newWindowId)
    {
      WebCamCapture.Stop();
      base.OnPageDestroy(newWindowId);
    }

    // stop capture
    private void OnButtonTwo()
    {
      WebCamCapture.Stop();
    }


    private void OnButtonOne()
    {
      // set dialog text
      GUIDialogNotify dlgNotify = (GUIDialogNotify)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_NOTIFY);
      dlgNotify.SetHeading("Button has been pressed");
      dlgNotify.SetText("You pressed button 1");      
      dlgNotify.SetImage(image.MaskFileName);

      // set picture dimensions
      dlgNotify.SetImageDimensions(WebCamCapture.Size, true, true);
      dlgNotify.TimeOut = 5;
      dlgNotify.DoModal(GUIWindowManager.ActiveWindow);
    }

    //compare two pictures and return if given treshold is met
    private bool ImageCompareArray(Image firstImage, Image secondImage)
    {
      Color pixelOne;
      Color pixelTwo;
      // GetPixel walks the first image's size, so the second image must be at least as large, or
      // GetPixel throws ArgumentOutOfRangeException.
      var newImage = new Bitmap(firstImage);
      var compareImage = new Bitmap(secondImage);
 
      int same = 0;
      int unequal = 0;

      // weight of a differing pixel
      int deviation = sensControl.IntValue;



      for (var x = 0; x < newImage.Width; x++)
      {

        for (var y = 0; y < newImage.Height; y++)
        {
          // get pixel from image one
          pixelOne = newImage.GetPixel(x, y);
          pixelTwo = compareImage.GetPixel(x, y);
          
          // compare pixel
            if (pixelOne != pixelTwo)
            {
              unequal++;
            }
            else
            {
              same++;
            }

        }
       }
      newImage.Dispose();
      compareImage.Dispose();

         // too much change once the weighted differing pixels outnumber the matching ones
         unequal = unequal * deviation;
        if (unequal > same)
        {
          return false;
        }
        else
        {
          return true;
        }
        
    }
  }
}
