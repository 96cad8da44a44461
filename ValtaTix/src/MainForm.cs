/*
 * A Windows Forms wizard that keeps a user's contact and address data, requests licenses by key
 * from a license server, and writes each granted license as a file into the licensed application's
 * license folder. Six panels share one window and only one is visible at a time; Next and Back
 * move between them through mPanelIndex. At load the form creates the data folder and logger,
 * shows the splash, starts the server wrapper from the host-ID tool, opens the RtDataSql store,
 * and fills the fields from it. A license key goes through GetKeyInfo, SetLicenseRequest,
 * AddLicense and ImportLicense, which finds the target folder with checkLicensePath and writes the
 * file with WriteLicFile. Server status events update the status strip and the message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Text.RegularExpressions;

using Microsoft.Win32;
using LimaForms;

namespace ValtaTix
{
  public class MainForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// Indexed by (int)Panels values, so the array order set in MainForm_Load must match the Panels
    /// enum order.
    /// </summary>
    private LimaForms.Panel[] mPanels;
    private LimaForms.AuthDialog mProxyAuthDialog;
    private About mAbout;
    /// <summary>
    /// Index of the visible panel in mPanels; only the panel-switch code at the end of btnNextClick
    /// and btnBackClick changes it.
    /// </summary>
    private int mPanelIndex;
    private RtDataSql mRtData;
    private LicServer mServer;
    /// <summary>
    /// Folder where WriteLicFile puts license files, set by checkLicensePath; it always ends with a
    /// backslash because the file name is appended directly.
    /// </summary>
    private string mLicenseDir = "";
    private Logger mLogger;
    /// <summary>
    /// Set by KeyBoxKeyformatInvalid and cleared by the next Next press on the license request
    /// panel, which then stays on that panel.
    /// </summary>
    private bool mKeyformatInvalid;
    /// <summary>
    /// Written on the splash thread in StartSplash and polled on the UI thread in ShowSplash;
    /// volatile makes the poll see the new value.
    /// </summary>
    private static volatile SplashForm splash;
    /// <summary>
    /// Display version built by GetAppVersion, shown in the About dialog title.
    /// </summary>
    private string mVersion;
    /// <summary>
    /// Values are positions in mPanels; changing the order here requires changing the array in
    /// MainForm_Load.
    /// </summary>
    private enum Panels { pnLicView = 0, pnTaskCooser = 1, pnContact = 2, pnAddress = 3, pnLicReq = 4, pnHostInfo = 5 }
    private System.ComponentModel.IContainer components;
    private LimaForms.Panel pnLicView;
    private LimaForms.Spacer spacer;
    private System.Windows.Forms.Button btnBack;
    private System.Windows.Forms.Button btnNext;
    private System.Windows.Forms.Button btnQuit;
    private System.Windows.Forms.Label laLicViewTop;
    private LimaForms.Panel pnLicReq;
    private System.Windows.Forms.Label laLicReqTop;
    private System.Windows.Forms.Label laLicReqHelp;
    private LimaForms.Panel pnContact;
    private System.Windows.Forms.Label laContactTop;
    private System.Windows.Forms.TextBox tbContactName1;
    private System.Windows.Forms.Label laContactKd;
    private System.Windows.Forms.ComboBox cbContactAd;
    private System.Windows.Forms.TextBox tbContactKd;
    private System.Windows.Forms.TextBox tbContactMobile;
    private System.Windows.Forms.TextBox tbContactPager;
    private System.Windows.Forms.TextBox tbContactFax;
    private System.Windows.Forms.TextBox tbContactPhone;
    private System.Windows.Forms.TextBox tbContactMail;
    private System.Windows.Forms.TextBox tbContactSName;
    private System.Windows.Forms.TextBox tbContactName2;
    private System.Windows.Forms.Label laContactMobile;
    private System.Windows.Forms.Label laContactPager;
    private System.Windows.Forms.Label laContactFax;
    private System.Windows.Forms.Label laContactPhone;
    private System.Windows.Forms.Label laContactMail;
    private System.Windows.Forms.Label laContactSName;
    private System.Windows.Forms.Label laContactNames;
    private System.Windows.Forms.Label laContactAd;
    private LimaForms.Panel pnAddress;
    private System.Windows.Forms.Label laAddressPostbox;
    private System.Windows.Forms.Label laAddressCity;
    private System.Windows.Forms.Label laAddressStreet;
    private System.Windows.Forms.Label laAddressCompany;
    private System.Windows.Forms.Label laAddressDepartment;
    private System.Windows.Forms.Label laAddressTitle;
    private System.Windows.Forms.Label laAddressTop;
    private System.Windows.Forms.TextBox tbAddressCityPcode;
    private System.Windows.Forms.TextBox tbAddressStreet;
    private System.Windows.Forms.TextBox tbAddressCompany;
    private System.Windows.Forms.TextBox tbAddressDepartment;
    private System.Windows.Forms.TextBox tbAddressTitle;
    private System.Windows.Forms.Label laAddressState;
    private System.Windows.Forms.Label laAddressWeb;
    private System.Windows.Forms.Label laAddressCountry;
    private System.Windows.Forms.TextBox tbAddressWeb;
    private System.Windows.Forms.ComboBox cbAddressCountry;
    private System.Windows.Forms.TextBox tbAddressState;
    private System.Windows.Forms.TextBox tbAddressPbox;
    private System.Windows.Forms.TextBox tbAddressCity;
    private System.Windows.Forms.TextBox tbAddressPboxPcode;
    private LimaForms.Panel pnTaskCooser;
    private System.Windows.Forms.RadioButton rbTaskChooserViewEditContactData;
    private System.Windows.Forms.Label laTaskChooserHelp;
    private System.Windows.Forms.Label laTaskChooserTop;
    private System.Windows.Forms.RadioButton rbTaskChooserAddLicense;
    private System.Windows.Forms.Label laContactStar3;
    private System.Windows.Forms.Label laContactStar2;
    private System.Windows.Forms.Label laContactStar1;
    private System.Windows.Forms.Label laAddressStar1;
    private System.Windows.Forms.RadioButton rbTaskChooserViewLic;
    private System.Windows.Forms.StatusStrip statusStrip;
    private LimaForms.KeyBox kbLicReqBox;
    private System.Windows.Forms.ToolStripStatusLabel laStatusStripText;
    private LimaForms.ProgressBar statusStripBar;
    private System.Windows.Forms.ToolStripStatusLabel laStatusStripState;
    private LimaForms.MessageBox mMBox;
    private System.Windows.Forms.ListView lbLicView;
    private System.Windows.Forms.ColumnHeader Licensekey;
    private System.Windows.Forms.ColumnHeader LicenseState;
    private System.Windows.Forms.ColumnHeader RequestDate;
    private System.ComponentModel.BackgroundWorker brWorker;
    private System.Windows.Forms.Button btnAbout;
    private System.Windows.Forms.RadioButton rbTaskChooserHostInfo;
    private LimaForms.Panel pnHostInfo;
    private System.Windows.Forms.Label laHostInfoTop;
    private System.Windows.Forms.ListView lbHostView;
    private System.Windows.Forms.ColumnHeader colHeadProperty;
    private System.Windows.Forms.ColumnHeader colHeadValue;

    public MainForm()
    {
      InitializeComponent();
    }
 
    /// <summary>
    /// Startup runs in this order: culture first, so resource strings load in the chosen language;
    /// then the data folder, logger, splash, dialogs, panels, server and data store. Any failure
    /// falls through to the error block at the end, which leaves only Quit enabled.
    /// </summary>
    private void MainForm_Load(object sender, EventArgs e)
    {
      mVersion = GetAppVersion();
      SetUICulture();
      mMBox.Visible = false;
      // Centers the message box over the license request panel, e.g. a 400-wide panel at X 10 and
      // a 200-wide box give (400 - 200) / 2 + 10 = 110.
      int X = (pnLicReq.Width - mMBox.Width) / 2 + pnLicReq.Location.X;
      int Y = (pnLicReq.Height - mMBox.Height) / 2 + pnLicReq.Location.Y;
      mMBox.Location = new System.Drawing.Point(X, Y);
      string datadir;
      string eHostIdExe;

      if (GetDataDir(out datadir))
      {
        mLogger = new Logger(datadir);
        // The start date is appended with no separators, with month and day padded to two digits.
        mLogger.Write(Application.ProductName + " version " + Application.ProductVersion + " startet on " + DateTime.Now.Year + DateTime.Now.Month.ToString("d2") + DateTime.Now.Day.ToString("d2"));
        ShowSplash();
        mAbout = new About();
        mProxyAuthDialog = new LimaForms.AuthDialog();
        mProxyAuthDialog.Visible = false;
        mProxyAuthDialog.OnButtonOkClick += new LimaForms.AuthDialog.OkClickEvent(mProxyAuthDialog_OnButtonOkClick);
        // The order must match the Panels enum because every lookup uses (int)Panels values.
        mPanels = new LimaForms.Panel[] { pnLicView, pnTaskCooser, pnContact, pnAddress, pnLicReq, pnHostInfo };
        mPanelIndex = (int)Panels.pnTaskCooser;
        mPanels[mPanelIndex].Visible = true;
        laStatusStripState.TextChanged += new System.EventHandler(this.laStatusStripState_TextChanged);
        // The key column gets half the list width minus 3 and the other two a quarter each, e.g. a
        // width of 400 gives 197, 100 and 100.
        lbLicView.Columns[0].Width = lbLicView.Width / 2 - 3;
        lbLicView.Columns[1].Width = lbLicView.Width / 4;
        lbLicView.Columns[2].Width = lbLicView.Width / 4;
        // Runs after mProxyAuthDialog is created because it also sets that dialog's texts.
        InitializeStrings();

        if (GetEHostIDExe(out eHostIdExe))
        {
          mServer = new LicServer(eHostIdExe);

          mServer.OnStatusChanged += new LicServer.StatusChangedEvent(mServer_OnStatusChanged);
          mRtData = new RtDataSql();
          // Subscribed before InitializeRt, so an error reported during initialization already
          // reaches the message box text that the error block shows.
          mRtData.OnError += new RtDataSql.ErrorMessage(mRtData_OnError);

          if (mRtData.InitializeRt(mServer.mHostID, datadir))
          {
            mRtData.LoadData();
            LoadAddress();
            LoadContact();
            // Hands the loaded store to the server wrapper only after contact and address data are
            // in place.
            mServer.setRtData(ref mRtData);
            InitializeTaskChooser();
            mServer.OnProxyAuthRequest += new CliWsdl.ProxyAuthEvent(mServer_OnProxyAuthRequest);
            // The form is minimized during load and restored to normal in MainForm_Shown once it
            // is first displayed.
            Shown += new System.EventHandler(MainForm_Shown);
            WindowState = FormWindowState.Minimized;
            btnNext.Select();
            // Success path; returning here skips the error block below.
            return;
          }
        }
        else
        {
          mMBox.Text = "Application is not installed correctly";
        }
      }
      // Reached when the data folder, the host-ID tool or the data store fails; shows whatever
      // text mMBox holds at that point.
      System.Windows.Forms.MessageBox.Show("MFDie called: " + mMBox.Text);
      btnAbout.Enabled = false;
      btnBack.Enabled = false;
      btnNext.Enabled = false;
      btnQuit.Enabled = true;
      WindowState = FormWindowState.Normal;
      Activate();
      mMBox.Show();
    }

    private void MainForm_Shown(object sender, EventArgs e)
    {
      WindowState = FormWindowState.Normal;
    }

    /// <summary>
    /// Passes the credentials entered in the proxy dialog to the server wrapper.
    /// </summary>
    private void mProxyAuthDialog_OnButtonOkClick(object pSender, EventArgs pEArgs, string pLogin, string pPasswd)
    {
      mServer.SetProxyAuth(pLogin, pPasswd);
    }

    /// <summary>
    /// Raised by the server when the proxy asks for authentication; the modal dialog blocks until
    /// the user answers, and its OK handler stores the credentials.
    /// </summary>
    private void mServer_OnProxyAuthRequest()
    {
      mProxyAuthDialog.ShowDialog();
      this.Refresh();
    }

    /// <summary>
    /// Builds a fixed subfolder under the common application data folder and creates it if missing.
    /// On any exception it puts the message into mMBox and returns false, which makes MainForm_Load
    /// show the error block.
    /// </summary>
    private bool GetDataDir(out string pDataDir)
    {
      pDataDir = "";

      try
      {
        pDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\PeltaVo\BRAMETRA-LicCLient";

        if (!Directory.Exists(pDataDir))
        {
          Directory.CreateDirectory(pDataDir);
        }
      }
      catch (Exception e)
      {
        mMBox.Text = e.Message;
        return false;
      }
      return true;
    }
    /// <summary>
    /// Thread entry for the splash: Application.Run gives the splash form its own message loop on
    /// the calling thread.
    /// </summary>
    public static void StartSplash()
    {
      splash = new SplashForm(1000);
      Application.Run(splash);
    }

    /// <summary>
    /// The splash lives on another thread, so KillMe is run on that thread through Invoke before
    /// the form is disposed and the field cleared.
    /// </summary>
    private void CloseSplash()
    {
      if (splash == null) return;

      splash.Invoke(new System.EventHandler(splash.KillMe));
      splash.Dispose();
      splash = null;
    }

    /// <summary>
    /// Finds the license folder from a COM registration: the CLSID under a ProgID key, then that
    /// CLSID's LocalServer32 path. Quotes and every "\bin" are removed from the path, and
    /// \etc\licenses\ is appended to its directory, e.g. "C:\App\bin\srv.exe" in quotes becomes
    /// C:\App\etc\licenses\.
    /// </summary>
    private bool getBasketDir(out string pLicenseDir)
    {
      pLicenseDir = "";
      RegistryKey _class = Registry.ClassesRoot;
      RegistryKey clsid = _class.OpenSubKey("OBKServer.Application\\CLSID");
      string key = "";

      try
      {
        // If the key is missing, OpenSubKey returns null and the call throws, so the catch also
        // covers an absent registration.
        key = (string)clsid.GetValue("", "");
      }
      catch
      {
        System.Windows.Forms.MessageBox.Show("Basket not available, please install first");
        return false;
      }
      clsid.Close();
      clsid = _class.OpenSubKey("CLSID\\" + key + "\\LocalServer32");

      try
      {
        key = (string)clsid.GetValue("", "");
      }
      catch
      {
        System.Windows.Forms.MessageBox.Show("Basket not available, please install first");
        return false;
      }
      clsid.Close();
      _class.Close();
      key = Regex.Replace(key, "\"", "");
      key = Regex.Replace(key, @"\\bin", "");
      FileInfo fi = new FileInfo(key);
      // Ends with a backslash because WriteLicFile appends the file name directly.
      pLicenseDir = fi.DirectoryName + @"\etc\licenses\";

      if (!Directory.Exists(pLicenseDir))
      {
        System.Windows.Forms.MessageBox.Show("Basket not available, please install first");
        pLicenseDir = "";
        return false;
      }
      return true;
    }

    /// <summary>
    /// Expects the host-ID tool in a lib subfolder next to the running assembly; only its existence
    /// is checked.
    /// </summary>
    private bool GetEHostIDExe(out string pEHostIDExe)
    {
      string dir = Assembly.GetExecutingAssembly().Location;
      FileInfo fi = new FileInfo(dir);
      dir = fi.DirectoryName;
      pEHostIDExe = dir + @"\lib\ehostid.exe";
      return File.Exists(pEHostIDExe);
    }

    /// <summary>
    /// Loads every visible text from resources, so the UI culture chosen in SetUICulture applies.
    /// The window title gets the current user role appended.
    /// </summary>
    private void InitializeStrings()
    {
      btnBack.Text = Properties.Resources.btnBack;
      btnNext.Text = Properties.Resources.btnNext;
      btnQuit.Text = Properties.Resources.btnQuit;
      btnAbout.Text = Properties.Resources.btnAbout;
      laAddressCity.Text = Properties.Resources.laAddressCity;
      laAddressCompany.Text = Properties.Resources.laAddressCompany;
      laAddressCountry.Text = Properties.Resources.laAddressCountry;
      laAddressDepartment.Text = Properties.Resources.laAddressDepartment;
      laAddressPostbox.Text = Properties.Resources.laAddressPostbox;
      laAddressState.Text = Properties.Resources.laAddressState;
      laAddressStreet.Text = Properties.Resources.laAddressStreet;
      laAddressTitle.Text = Properties.Resources.laAddressTitle;
      laAddressTop.Text = Properties.Resources.laAddressTop;
      laAddressWeb.Text = Properties.Resources.laAddressWeb;
      laContactAd.Text = Properties.Resources.laContactAd;
      laContactFax.Text = Properties.Resources.laContactFax;
      laContactKd.Text = Properties.Resources.laContactKd;
      laContactMail.Text = Properties.Resources.laContactMail;
      laContactMobile.Text = Properties.Resources.laContactMobile;
      laContactNames.Text = Properties.Resources.laContactNames;
      laContactPager.Text = Properties.Resources.laContactPager;
      laContactPhone.Text = Properties.Resources.laContactPhone;
      laContactSName.Text = Properties.Resources.laContactSName;
      laContactTop.Text = Properties.Resources.laContactTop;
      laLicReqHelp.Text = Properties.Resources.laLicReqHelp;
      laLicReqTop.Text = Properties.Resources.laLicReqTop;
      laLicViewTop.Text = Properties.Resources.laLicViewTop;
      laHostInfoTop.Text = Properties.Resources.laHostViewTop;
      laStatusStripText.Text = Properties.Resources.laStatusStripText;
      laStatusStripState.Text = Properties.Resources.laStatusStripState;
      cbContactAd.Items.Add(Properties.Resources.cbSalutation1);
      cbContactAd.Items.Add(Properties.Resources.cbSalutation2);
      cbContactAd.Items.Add(Properties.Resources.cbSalutation3);
      cbContactAd.Items.Add(Properties.Resources.cbSalutation4);
      laTaskChooserTop.Text = Properties.Resources.laTaskChooserTop;
      laTaskChooserHelp.Text = Properties.Resources.laTaskChooserHelp;
      rbTaskChooserAddLicense.Text = Properties.Resources.rbTaskChooserAddLicense;
      rbTaskChooserViewEditContactData.Text = Properties.Resources.rbTaskChooserViewEditContactData;
      rbTaskChooserViewLic.Text = Properties.Resources.rbTaskChooserViewLic;
      rbTaskChooserHostInfo.Text = Properties.Resources.rbTaskChooserHostInfo;

      //PAuthDialog
      mProxyAuthDialog.Text = Properties.Resources.PAuthDialogText;
      mProxyAuthDialog.LabelHelpText = Properties.Resources.PAuthDialogHelp;
      mProxyAuthDialog.LabelLoginText = Properties.Resources.PAuthDialogLogin;
      mProxyAuthDialog.LabelPasswdText = Properties.Resources.PAuthDialogPasswd;
      mProxyAuthDialog.LabelTopText = Properties.Resources.PAuthDialogTop;
      mProxyAuthDialog.ButtonCancelText = Properties.Resources.PAuthDialogBtnCancel;
      mProxyAuthDialog.ButtonOkText = Properties.Resources.PAuthDialogBtnOK;

      // LicenseView ColumnHeader
      lbLicView.Columns[0].Text = Properties.Resources.licViewColumLicKey;
      lbLicView.Columns[1].Text = Properties.Resources.licViewColumLicState;
      lbLicView.Columns[2].Text = Properties.Resources.licViewColumReqestDate;

      this.Text = this.Text + " - ";
      this.Text += OS6Security.GetUserRole();
    }

    /// <summary>
    /// Until first name, last name, mail and company are all filled, the chooser forces the contact
    /// task and disables the license tasks. Host info stays available in both cases.
    /// </summary>
    private void InitializeTaskChooser()
    {
      if ((mRtData.Contact.FirstName == "") || (mRtData.Contact.LastName == "") || (mRtData.Contact.Mail == "") || (mRtData.Address.Company == ""))
      {
        rbTaskChooserViewEditContactData.Checked = true;
        rbTaskChooserViewEditContactData.Enabled = true;
        rbTaskChooserAddLicense.Enabled = false;
        rbTaskChooserViewLic.Enabled = false;
        rbTaskChooserHostInfo.Enabled = true;
      }
      else
      {
        rbTaskChooserAddLicense.Checked = true;
        rbTaskChooserAddLicense.Enabled = true;
        rbTaskChooserViewEditContactData.Enabled = true;
        rbTaskChooserViewLic.Enabled = true;
        rbTaskChooserHostInfo.Enabled = true;
      }
    }

    /// <summary>
    /// Asks the server how to locate the application's install and sets mLicenseDir. The search
    /// type "getBasketDir" uses the COM registration, "registry" treats the value as a key path
    /// under LocalMachine, and any other type returns false.
    /// </summary>
    private bool checkLicensePath(int tApplication)
    {
      string sAppSearchInfoType;
      string sAppSearchInfoValue;
      if (mServer.GetAppSearchInfo(tApplication, out sAppSearchInfoType, out sAppSearchInfoValue))
      {
        switch (sAppSearchInfoType)
        {
          case "getBasketDir":
            if (getBasketDir(out sAppSearchInfoValue))
            {
              mLicenseDir = sAppSearchInfoValue;
              return true;	    
            }
            return false;

          case "registry":
            if (getLocationFromRegistry(sAppSearchInfoValue, out sAppSearchInfoValue))
            {
              // getLocationFromRegistry returns the folder without a trailing separator, so one is
              // added here.
              mLicenseDir = sAppSearchInfoValue + @"\";
              return true;
            }
            return false;

          default:
            return false;
        }
      }
      return false;
    }

    /// <summary>
    /// Reads the "Path" value under the given LocalMachine key and appends \etc\licenses; it
    /// succeeds only if that folder exists. Missing keys make OpenSubKey return null and the access
    /// throw, which the catches absorb.
    /// </summary>
    private bool getLocationFromRegistry(String RegPath, out string InstallDir)
    {
      RegistryKey _class;
      RegistryKey sub;
      String RegPath3264Aware = RegPath;
      InstallDir = "";

      // Check now according to process width
      if (IntPtr.Size == 4)				// 32 Bit
      {
        // Read Path from 32bit Part of registry
        _class = Registry.LocalMachine;
        // A 32-bit process on 64-bit Windows is redirected to the 32-bit registry view, so one
        // lookup covers that case.
        try
        {
          sub = _class.OpenSubKey(RegPath);
          InstallDir = Convert.ToString(sub.GetValue("Path", "")) + @"\etc\licenses";

          if (new DirectoryInfo(InstallDir).Exists)
            return true;
        }
        catch
        {
          // ignore any errors
        }
      }
      else								// 64bit
      {
        // First Check 64BitPart of registry
        _class = Registry.LocalMachine;
        // A 64-bit process reads the native view first and falls back to the 32-bit view below.
        try
        {
          sub = _class.OpenSubKey(RegPath);
          InstallDir = Convert.ToString(sub.GetValue("Path", "")) + @"\etc\licenses";

          if (new DirectoryInfo(InstallDir).Exists)
            return true;
        }
        catch
        {
          // ignore any errors
        }

        //
        // Now Second check 32bit Part
        //
        // Insert Wow6432Node part
        RegPath3264Aware = Regex.Replace(RegPath3264Aware, "SOFTWARE", @"SOFTWARE\Wow6432Node");
        try
        {
          sub = _class.OpenSubKey(RegPath3264Aware);
          InstallDir = Convert.ToString(sub.GetValue("Path", "")) + @"\etc\licenses";

          if (new DirectoryInfo(InstallDir).Exists)
            return true;
        }
        catch
        {
          // ignore any errors
        }
      }
      return false;
    }

    /// <summary>
    /// Copies the contact fields into the store and saves them, with the mail lowercased and the
    /// record tied to this host's ID.
    /// </summary>
    private void AddContact()
    {
      mRtData.Contact.Salutation = cbContactAd.Text;
      mRtData.Contact.Fax = tbContactFax.Text;
      mRtData.Contact.CustomerNo = tbContactKd.Text;
      mRtData.Contact.Mail = tbContactMail.Text.ToLower();
      mRtData.Contact.Mobile = tbContactMobile.Text;
      mRtData.Contact.FirstName = tbContactName1.Text;
      mRtData.Contact.SecondName = tbContactName2.Text;
      mRtData.Contact.Pager = tbContactPager.Text;
      mRtData.Contact.WorkPhone = tbContactPhone.Text;
      mRtData.Contact.LastName = tbContactSName.Text;
      mRtData.Contact.HostId = mServer.mHostID;
      mRtData.Contact.DataValid = true;
      mRtData.SaveContact();
    }

    /// <summary>
    /// Copies the address fields into the store and saves them; JobFunction is taken from the title
    /// box.
    /// </summary>
    private void AddAddress()
    {
        mRtData.Address.City = tbAddressCity.Text;
        mRtData.Address.CityPcode = tbAddressCityPcode.Text;
        mRtData.Address.Company = tbAddressCompany.Text;
        mRtData.Address.Country = cbAddressCountry.Text;
        mRtData.Address.Department = tbAddressDepartment.Text;
        mRtData.Address.PBox = tbAddressPbox.Text;
        mRtData.Address.PBoxPcode = tbAddressPboxPcode.Text;
        mRtData.Address.State = tbAddressState.Text;
        mRtData.Address.Street = tbAddressStreet.Text;
        mRtData.Address.JobFunction = tbAddressTitle.Text;
        mRtData.Address.Web = tbAddressWeb.Text;
        mRtData.Address.DataValid = true;
        mRtData.Address.HostId = mServer.mHostID;
        mRtData.SaveAddress();
    }

    /// <summary>
    /// Creates a Pending, Requested license record that links the current address and contact
    /// records and is stamped with this host and the application number. RequestTimestamp holds
    /// DateTime ticks, which LoadLicense turns back into a date.
    /// </summary>
    private void AddLicense(int application)
    {
      RtDataSql.Lic mLic = new RtDataSql.Lic();
      mLic.id = "0";
      mLic.adress = mRtData.Address.id;
      mLic.contact = mRtData.Contact.id; 
      mLic.License = kbLicReqBox.Text;
      mLic.LicenceState = RtDataSql.ELicenseState.Pending;
      mLic.RequestState = RtDataSql.ERequestState.Requested;
      mLic.RequestTimestamp = DateTime.Now.Ticks;
      mLic.HostId = mServer.mHostID;
      mLic.Application = application;
      mLic.DataValid = true;
      mRtData.SaveLicense(mLic);
    }

    /// <summary>
    /// Fills the contact fields from the store; the TextChanged handlers fire but only check input
    /// while the contact panel is showing.
    /// </summary>
    private void LoadContact()
    {
      cbContactAd.Text = mRtData.Contact.Salutation;
      tbContactFax.Text = mRtData.Contact.Fax;
      tbContactKd.Text = mRtData.Contact.CustomerNo;
      tbContactMail.Text = mRtData.Contact.Mail;
      tbContactMobile.Text = mRtData.Contact.Mobile;
      tbContactName1.Text = mRtData.Contact.FirstName;
      tbContactName2.Text = mRtData.Contact.SecondName;
      tbContactPager.Text = mRtData.Contact.Pager;
      tbContactPhone.Text = mRtData.Contact.WorkPhone;
      tbContactSName.Text = mRtData.Contact.LastName;
    }

    /// <summary>
    /// Fills the address fields from the store; the company box's TextChanged handler only acts
    /// while the address panel is showing.
    /// </summary>
    private void LoadAddress()
    {
      tbAddressCity.Text = mRtData.Address.City;
      tbAddressCityPcode.Text = mRtData.Address.CityPcode;
      tbAddressCompany.Text = mRtData.Address.Company;
      cbAddressCountry.Text = mRtData.Address.Country;
      tbAddressDepartment.Text = mRtData.Address.Department;
      tbAddressPbox.Text = mRtData.Address.PBox;
      tbAddressPboxPcode.Text = mRtData.Address.PBoxPcode;
      tbAddressState.Text = mRtData.Address.State;
      tbAddressStreet.Text = mRtData.Address.Street;
      tbAddressTitle.Text = mRtData.Address.JobFunction;
      tbAddressWeb.Text = mRtData.Address.Web;
    }

    /// <summary>
    /// Rebuilds the list from the store in column order: key, localized state, request date. States
    /// without a text of their own get an empty cell. BeginUpdate and EndUpdate keep the list from
    /// repainting per row.
    /// </summary>
    private void LoadLicense()
    {
      lbLicView.BeginUpdate();
      lbLicView.Items.Clear();
      ListViewItem lvli;
      DateTime dt;

      foreach (RtDataSql.Lic ltmp in mRtData.License)
      {
        lvli = lbLicView.Items.Add(ltmp.License);
        switch (ltmp.LicenceState)
        {
          case RtDataSql.ELicenseState.Pending:
            lvli.SubItems.Add(Properties.Resources.licStatePending);
          break;
          case RtDataSql.ELicenseState.Licensed:
            lvli.SubItems.Add(Properties.Resources.licStateLicensed);
          break;
          case RtDataSql.ELicenseState.Invalid:
            lvli.SubItems.Add(Properties.Resources.licStateInvalid);
          break;
          default:
            lvli.SubItems.Add("");
          break;
        }
        dt = new DateTime(ltmp.RequestTimestamp);
        lvli.SubItems.Add(dt.ToShortDateString());
      }
      lbLicView.EndUpdate();
      lbLicView.FullRowSelect = true;
    }

    /// <summary>
    /// Retries the import of every record still Pending, then redraws the list so any state changes
    /// show up. It runs each time the license view appears.
    /// </summary>
    private void ImportPendingLicenses()
    {
      foreach (RtDataSql.Lic ltmp in mRtData.License)
      {
        if (ltmp.LicenceState == RtDataSql.ELicenseState.Pending)
        {
          ImportLicense(ltmp);
        }
      }
      LoadLicense();
    }

    /// <summary>
    /// Imports only the first Pending record with this key, then stops.
    /// </summary>
    private void ImportLicense(string pLicense)
    {
      foreach (RtDataSql.Lic ltmp in mRtData.License)
      {
        if ((ltmp.License == pLicense) && (ltmp.LicenceState == RtDataSql.ELicenseState.Pending))
        {
          ImportLicense(ltmp);
          break;
        }
      }
    }

    /// <summary>
    /// For a key the server reports as valid and enabled, fetches the license content, finds the
    /// target folder and writes "&lt;search value&gt;.lic" there. If the application is not
    /// installed, it sets a message and returns with the record still Pending, so a later visit to
    /// the license view retries it. Keys that are not enabled and failed server calls leave the
    /// record unchanged.
    /// </summary>
    private void ImportLicense(RtDataSql.Lic pLic)
    {
      string pLicContent, pAppSearchInfoValue;
      bool pKeyValid, pKeyEnabled;
      int pApplication;
      if (mServer.GetKeyInfo(pLic.License, out pKeyValid, out pKeyEnabled, out pAppSearchInfoValue, out pApplication))
      {
        if (pKeyValid & pKeyEnabled)
        {
          if (mServer.GetLicense(pLic.License, out pLicContent))
          {
            // Key valid and enabled, license content not empty
              if (!(checkLicensePath(pApplication)))
              {
                mMBox.Text = Properties.Resources.lsAppNotInstalled;
                return;
              }
              if (!WriteLicFile(pLicContent, pAppSearchInfoValue + ".lic"))
              {
                mRtData.License[mRtData.License.IndexOf(pLic)].LicenceState = RtDataSql.ELicenseState.Fault;
                mLogger.Write(@"writing license file failed", "ImportPendingLicenses");
              }
              mRtData.License[mRtData.License.IndexOf(pLic)].LicenceState = RtDataSql.ELicenseState.Licensed;
              mRtData.SaveLicense(pLic);
          }
          else
          {
            // Key valid and enabled, license content empty
            if (!pKeyValid)
            {
              mRtData.License[mRtData.License.IndexOf(pLic)].LicenceState = RtDataSql.ELicenseState.Invalid;
            }
          }
        }
        else
        {
          // Key not enabled
          // do nothing else
        }
      }
      else
      {
        // GetKeyInfo failed
        // something fatal happened
        // usually: lk invalid, login invalid...
      }
    }

    /// <summary>
    /// Decodes the base64 content and maps each byte to the char with the same code, e.g. bytes 65
    /// and 66 become "AB". The StreamWriter then encodes those chars with its default UTF-8
    /// encoding. Any exception, including malformed base64, is logged and returns false.
    /// </summary>
    private bool WriteLicFile(string tFilecontent, string tFilename)
    {
      try
      {
        System.IO.StreamWriter sw = new StreamWriter(mLicenseDir + tFilename);
       	byte[] bData=System.Convert.FromBase64String(tFilecontent);
       	char[] cData=new char[bData.Length];
       	for (int i=0;i<bData.Length;i++)
       	{
        	try
        	{
	       	cData[i]=System.Convert.ToChar(bData[i]);
	       	}
	       	catch
	       	{}
       	}
    	
        sw.Write(cData);
        sw.Flush();
        sw.Close();
      }
      catch (Exception e)
      {
        mLogger.Write("write license: mess == " + e.Message);
        return false;
      }
      
      mLogger.Write("Wrote Licese to " + mLicenseDir + tFilename, "WriteLicFile");
      return true;
    }

    /// <summary>
    /// Company is the only required address field, so it alone decides whether Next is enabled.
    /// </summary>
    private void CheckAddress()
    {
      if (tbAddressCompany.Text == "")
      {
        btnNext.Enabled = false;
        return;
      }
      btnNext.Enabled = true;
    }

    private void CheckContact()
    {
      bool eMailBool = false;
      
      if ((tbContactName1.Text != "") && (tbContactSName.Text != "") && (tbContactMail.Text != ""))
      {
          eMailBool = Regex.IsMatch(tbContactMail.Text, @"^.*\@.*\..{2,}$");
          if (eMailBool)
          {
              btnNext.Enabled = true;
          }
          else
          {
              btnNext.Enabled = false;
          }
          return;
      }
      btnNext.Enabled = false;
    }

    /// <summary>
    /// Disposing the main form closes it, which ends the application's message loop.
    /// </summary>
    private void btnQuitClick(object sender, EventArgs e)
    {
        this.Dispose();
    }

    /// <summary>
    /// Moves the wizard forward from the current panel and sets the button states for the target
    /// panel. The license request case may stay on its panel and return early; all other cases end
    /// in the shared panel switch.
    /// </summary>
    private void btnNextClick(object sender, EventArgs e)
    {
      int newIndex = 0;

      // reset mMBox before doing anything else
      bool tMMBoxVisible = mMBox.Visible;
      if (mMBox.Visible)
      {
        mMBox.Visible = false;
      } 
      this.Refresh();

      switch (mPanelIndex)
      {
        case (int)Panels.pnHostInfo :
          newIndex = (int)Panels.pnTaskCooser;
          btnBack.Enabled = false;
          btnNext.Enabled = true;
          break;

        case (int)Panels.pnLicView:
          newIndex = (int)Panels.pnTaskCooser;
          btnBack.Enabled = false;
          btnNext.Enabled = true;
          break;

        // Radio buttons in one container are mutually exclusive, so only one of these branches
        // sets newIndex.
        case (int)Panels.pnTaskCooser:
          if (rbTaskChooserViewEditContactData.Checked)
          {
            newIndex = (int)Panels.pnContact;
            btnNext.Enabled = false;
            btnBack.Enabled = true;
            CheckContact();
          }
          if (rbTaskChooserAddLicense.Checked)
          {
            newIndex = (int)Panels.pnLicReq;
            btnNext.Enabled = false;
            btnBack.Enabled = true;
            kbLicReqBox.Clear();
          }
          if (rbTaskChooserViewLic.Checked)
          {
            newIndex = (int)Panels.pnLicView;
            LoadLicense();
            btnBack.Enabled = true;
          }
          if (rbTaskChooserHostInfo.Checked)
          {
            newIndex = (int)Panels.pnHostInfo;
            // Host info is reloaded on each visit; the license list is reloaded here and again
            // after the import that showing pnLicView triggers.
            LoadHostInfo();
            btnBack.Enabled = true;
          }
          break;

        // Next is only enabled here after CheckContact passes, so saving happens only with valid
        // required fields.
        case (int)Panels.pnContact:
          AddContact();
          newIndex = (int)Panels.pnAddress;
          btnBack.Enabled = true;
          CheckAddress();
          break;

        case (int)Panels.pnAddress:
          AddAddress();
          newIndex = (int)Panels.pnTaskCooser;
          btnBack.Enabled = false;
          btnNext.Enabled = true;
          // Re-evaluates the chooser now that contact and address may be complete, which can
          // enable the license tasks.
          InitializeTaskChooser();
          rbTaskChooserAddLicense.Select();
          break;

        case (int)Panels.pnLicReq:
          // Pressing Next after a key format error only clears the flag and disables Next, without
          // contacting the server.
          if (mKeyformatInvalid)
          {
            mKeyformatInvalid = false;
            btnNext.Enabled = false;
            return;
          }
          else if(tMMBoxVisible)
          {
            // The message box was showing from the last attempt, so this press only clears the key
            // box for a new entry.
            newIndex = (int)Panels.pnLicReq;
            btnBack.Enabled = true;
            kbLicReqBox.Clear();
          }
          else
          {
            bool pKeyValid;
            bool pKeyEnabled;
            int pApplication;
            // This overload returns validity, enabled state and the application number but no
            // search value.
            if (mServer.GetKeyInfo(kbLicReqBox.Text, out pKeyValid, out pKeyEnabled, out pApplication))
            {
              if (pKeyValid)
              {
                // license key is valid, proceed
                if (pKeyEnabled)
                {
                  // The key is already enabled on the server, so no new request is sent.
                  mMBox.Text = Properties.Resources.licKeyEnabled;
                }
                else
                {
                  if (!(checkLicensePath(pApplication))) 
                  {
                    mLogger.Write(@"Application " + pApplication + "not installed");
                    mMBox.Text = Properties.Resources.lsAppNotInstalled;
                    return;
                  }
                  // The record is stored only after the server accepts the request, and the import
                  // runs at once so the file may be written in the same step.
                  if (mServer.SetLicenseRequest(kbLicReqBox.Text))
                  {
                    AddLicense(pApplication);
                    ImportLicense(kbLicReqBox.Text);
                    mLogger.Write("License " + kbLicReqBox.Text + "App: " + pApplication, "main");
                    mMBox.Text = Properties.Resources.licInstalled;
                  }
                }
              }
              else
              {
                mMBox.Text = Properties.Resources.licKeyInvalid;
              }
            }
            else
            {
              // exception / fault occured
              return;
            }
            // Stays on the license request panel so the message is shown there; the next press
            // takes the acknowledgement branch.
            return;
          }
          break;
      } 
      // Hides the old panel before showing the new one; showing pnLicView starts the background
      // import through its VisibleChanged handler.
      mPanels[mPanelIndex].Visible = false;
      mPanelIndex = newIndex;
      mPanels[mPanelIndex].Visible = true;
    }

    /// <summary>
    /// Every panel goes back to the task chooser except the address panel, which returns to the
    /// contact panel. Leaving the contact panel this way does not save its fields.
    /// </summary>
    private void btnBackClick(object sender, EventArgs e)
    {
      int newIndex = 0;
      if (mMBox.Visible)
      {
        mMBox.Visible = false;
      }
      this.Refresh();
      switch (mPanelIndex)
      {
        case (int)Panels.pnLicView :
          newIndex = (int)Panels.pnTaskCooser;
          btnBack.Enabled = false;
          btnNext.Enabled = true;
          break;

        case (int)Panels.pnHostInfo :
          newIndex = (int)Panels.pnTaskCooser;
          btnBack.Enabled = false;
          btnNext.Enabled = true;
          break;
        
        case (int)Panels.pnContact :
          newIndex = (int)Panels.pnTaskCooser;
          InitializeTaskChooser();
          btnBack.Enabled = false;
          btnNext.Enabled = true;
          break;
        
        case (int)Panels.pnAddress :
          newIndex = (int)Panels.pnContact;
          btnNext.Enabled = true;
          btnBack.Enabled = true;
          // Next is set enabled first and CheckContact may then disable it if the saved fields no
          // longer pass.
          CheckContact();
          break;
        
        case (int)Panels.pnLicReq :
          newIndex = (int)Panels.pnTaskCooser;
          btnBack.Enabled = false;
          btnNext.Enabled = true;
          break;
      }

      mPanels[mPanelIndex].Visible = false;
      mPanelIndex = newIndex;
      mPanels[mPanelIndex].Visible = true;
    }

    /// <summary>
    /// Wired only to the company box, the one required address field; it checks input only while
    /// the address panel is showing.
    /// </summary>
    private void pnAddressTextChanged(object sender, EventArgs e)
    {
      if (mPanelIndex == (int)Panels.pnAddress) CheckAddress();
    }

    /// <summary>
    /// Wired to first name, last name and mail; it checks input only while the contact panel is
    /// showing.
    /// </summary>
    private void pnContactTextChanged(object sender, EventArgs e)
    {
      if (mPanelIndex == (int)Panels.pnContact) CheckContact();
    }

    /// <summary>
    /// Raised by the key box when a complete key is entered; focus moves to Next so Enter submits
    /// it.
    /// </summary>
    private void KeyBoxFilled()
    {
      btnNext.Enabled = true;
      btnNext.Focus();
    }

    private void KeyBoxUnFilled()
    {
      btnNext.Enabled = false;
    }

    /// <summary>
    /// Logs each server action and shows it in the status strip, then reports faults. pException is
    /// read on every call, so the event must always carry a WebException object; Status Success
    /// means no network error. A fault or network error disables Back, shows a message and stops
    /// the progress bar. The success path returns without touching the bar.
    /// </summary>
    private void mServer_OnStatusChanged(System.Net.WebException pException, LicServer.SrvFault pFault, LicServer.SrvAction pAction)
    {
      switch (pAction)
      {
        case (LicServer.SrvAction.GetKeyInfo) :
          mLogger.Write("GetKeyInfo", "wsdl");
          laStatusStripState.Text = Properties.Resources.lsActionGetKeyInfo;
        break;

        case (LicServer.SrvAction.GetKeyInfoCompleted) :
          mLogger.Write("GetKeyInfoCompleted", "wsdl");
          laStatusStripState.Text = Properties.Resources.lsActionGetKeyInfoCompleted;
        break;

        case (LicServer.SrvAction.GetLicense) :
          mLogger.Write("GetLicense", "wsdl");
          laStatusStripState.Text = Properties.Resources.lsActionGetLicense;
        break;


        case (LicServer.SrvAction.GetLicenseCompleted) :
          mLogger.Write("GetLicenseCompleted", "wsdl");
          laStatusStripState.Text = Properties.Resources.lsActionGetLicenseCompleted;
        break;

        case (LicServer.SrvAction.Login) :
          mLogger.Write("Login", "wsdl");
          laStatusStripState.Text = Properties.Resources.lsActionLogin;
        break;

        case (LicServer.SrvAction.LoginCompleted) :
          mLogger.Write("LoginCompleted", "wsdl");
          laStatusStripState.Text = Properties.Resources.lsActionLoginCompleted;
        break;

        case (LicServer.SrvAction.Logout) :
          mLogger.Write("Logout", "wsdl");
          laStatusStripState.Text = Properties.Resources.lsActionLogout;
        break;

        case (LicServer.SrvAction.LogoutCompleted) :
          mLogger.Write("LogoutCompleted", "wsdl");
          laStatusStripState.Text = Properties.Resources.lsActionLogoutCompleted;
        break;

        case (LicServer.SrvAction.SetLicenseRequest) :
          mLogger.Write("SetLicenseRequest", "wsdl");
          laStatusStripState.Text = Properties.Resources.lsActionSetLicenseRequest;
        break;

        case (LicServer.SrvAction.SetLicenseRequestCompleted) :
          mLogger.Write("SetLicenseRequestCompleted", "wsdl");
          laStatusStripState.Text = Properties.Resources.lsActionSetLicenseRequestCompleted;
        break;
        
        default :
          mLogger.Write("Unknown action", "wsdl");
        break;
      }

      if (pException.Status ==  System.Net.WebExceptionStatus.Success)
      {
        if (pFault == LicServer.SrvFault.NoError)
        {
          return;
        }
        btnBack.Enabled = false;
        switch (pFault)
        {
          case (LicServer.SrvFault.InternalError) :
            mLogger.Write("InternalError", "wsdl");
            mMBox.Text = Properties.Resources.lsFaultInternalError;
          break;

          case (LicServer.SrvFault.LicKeyBusy) :
            mLogger.Write("LicKeyBusy", "wsdl");
            mMBox.Text = Properties.Resources.lsFaultLicKeyBusy;
          break;

          case (LicServer.SrvFault.LicKeyInvalid) :
            mLogger.Write("LicKeyInvalid", "wsdl");
            mMBox.Text = Properties.Resources.lsfaultLicKeyInvalid;
          break;

          case (LicServer.SrvFault.LoginInvalid) :
            mLogger.Write("LoginInvalid", "wsdl");
            mMBox.Text = Properties.Resources.lsFaultLoginInvalid;
          break;

          case (LicServer.SrvFault.NoEnabler) :
            mLogger.Write("NoEnabler", "wsdl");
            mMBox.Text = Properties.Resources.lsFaultNoEnabler;
          break;
          
          case (LicServer.SrvFault.SessionInvalid) :
            mLogger.Write("SessionInvalid", "wsdl");
            mMBox.Text = Properties.Resources.lsFaultSessionInvalid;
          break;
          
          default :
            mLogger.Write("UnknownError", "wsdl");
          break;
        }
        this.Refresh();
      }
      else
      {
        mLogger.Write(pException.Message, "net");
        btnBack.Enabled = false;
        mMBox.Text = pException.Message;
      }
      statusStripBar.Mode = LimaForms.ActionMode.None;
    }
    
    /// <summary>
    /// Logs store errors and shows them with a localized heading; MainForm_Load also uses this text
    /// in its error block.
    /// </summary>
    private void mRtData_OnError(string pMessage)
    {
      mLogger.Write(pMessage, "rtdata");
      mMBox.Text = Properties.Resources.rtDataErrorTop + "\n\nDetails: " + pMessage;
    }

    /// <summary>
    /// Refresh repaints the strip at once, so status text set during a call on the UI thread
    /// becomes visible before the call returns.
    /// </summary>
    private void laStatusStripState_TextChanged(object sender, EventArgs e)
    {
      statusStrip.Refresh();
    }

    /// <summary>
    /// Starts the delayed import each time the license view appears, unless a previous run is still
    /// busy.
    /// </summary>
    private void pnLicView_VisibleChanged(object sender, EventArgs e)
    {
      if (pnLicView.Visible)
      {
        if (!brWorker.IsBusy)
        {
          brWorker.RunWorkerAsync();
        }
      }
    }

    /// <summary>
    /// Raised back on the UI thread after the worker's delay, so the import and list update can
    /// touch controls directly.
    /// </summary>
    private void RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
      ImportPendingLicenses();
    }

    /// <summary>
    /// The worker only waits 200 ms on a pool thread, letting the license panel paint before the
    /// import runs.
    /// </summary>
    private void WorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      System.Threading.Thread.Sleep(200);
    }

    /// <summary>
    /// Enables Next on purpose so the user can dismiss the format message; btnNextClick sees
    /// mKeyformatInvalid and stays on the panel.
    /// </summary>
    private void KeyBoxKeyformatInvalid()
    {
      mKeyformatInvalid = true;
      btnNext.Enabled = true;
      mMBox.Text = Properties.Resources.kbKeyformatInvalid;
    }
    private void btnAbout_Click(object sender, EventArgs e)
    {
      if (mMBox.Visible)
      {
        mMBox.Visible = false;
      }
      this.Refresh();
      mAbout.Text = "BRAMETRA-LicenseClient " + mVersion;
      mAbout.ShowDialog();
    }

    private String GetAppVersion()
    {
      String[] splittedVersion = Application.ProductVersion.Split('.');
      int revision;
      if (splittedVersion.Length < 4)
      {
        return Application.ProductVersion;
      }
      revision = Convert.ToInt32(splittedVersion[3]);
      
      if (revision < 100)
      {
        splittedVersion[3] = "_rc" + Convert.ToString(revision);
      }
      else if (revision > 100)
      {
        revision = revision -100;
        splittedVersion[3] = " Patch " + Convert.ToString(revision);
      }
      else
      {
        splittedVersion[3] = "";
      }
    
      return splittedVersion[0] + "." +
             splittedVersion[1] + "." +
             splittedVersion[2] +
             splittedVersion[3];
    }

    /// <summary>
    /// Reads a numeric culture ID from the install key, with 1033 when the value is missing. If the
    /// key is absent or the number is not a valid culture, an exception is thrown and the current
    /// UI culture is kept.
    /// </summary>
    private void SetUICulture()
    {
      try
      { 
        RegistryKey Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PeltaVo\Install\BRAMETRA-LicenseClient");
        string tmp = (string) Key.GetValue("Language", "1033");
        System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Convert.ToInt32(tmp));		  
      }
      catch
      { 
        // ignore any exceptions here
      }		
    }
    
    /// <summary>
    /// Starts the splash on its own thread and blocks the UI thread until the splash exists and has
    /// been up for at least 1000 ms, polling every 250 ms. The splash thread is then aborted.
    /// </summary>
    private void ShowSplash()
    {
      System.Threading.Thread SplashThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartSplash));
      SplashThread.Start();

      // Give splash screen some time to load
      System.Threading.Thread.Sleep(500);

      while (splash == null || splash.GetUpMilliseconds() < 1000) System.Threading.Thread.Sleep(250);

      SplashThread.Abort();      
    }

    /// <summary>
    /// Shows two rows, host name and host ID, both taken from the server wrapper.
    /// </summary>
    private void LoadHostInfo()
    {
      lbHostView.BeginUpdate();
      lbHostView.Items.Clear();
      lbHostView.Items.Add(Properties.Resources.HostName).SubItems.Add(mServer.mHostName);
      lbHostView.Items.Add(Properties.Resources.HostID).SubItems.Add(mServer.mHostID);
      lbHostView.EndUpdate();
      lbHostView.FullRowSelect = true;
    }
    
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds all controls, applies their localized resources and wires every event handler used
    /// above, including the TextChanged, key box, worker and panel visibility handlers.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.btnBack = new System.Windows.Forms.Button();
      this.btnNext = new System.Windows.Forms.Button();
      this.btnQuit = new System.Windows.Forms.Button();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.laStatusStripText = new System.Windows.Forms.ToolStripStatusLabel();
      this.laStatusStripState = new System.Windows.Forms.ToolStripStatusLabel();
      this.brWorker = new System.ComponentModel.BackgroundWorker();
      this.btnAbout = new System.Windows.Forms.Button();
      this.pnLicReq = new LimaForms.Panel();
      this.kbLicReqBox = new LimaForms.KeyBox();
      this.laLicReqHelp = new System.Windows.Forms.Label();
      this.laLicReqTop = new System.Windows.Forms.Label();
      this.pnHostInfo = new LimaForms.Panel();
      this.lbHostView = new LimaForms.ListView();
      this.colHeadProperty = new System.Windows.Forms.ColumnHeader();
      this.colHeadValue = new System.Windows.Forms.ColumnHeader();
      this.laHostInfoTop = new System.Windows.Forms.Label();
      this.pnTaskCooser = new LimaForms.Panel();
      this.rbTaskChooserHostInfo = new System.Windows.Forms.RadioButton();
      this.rbTaskChooserViewLic = new System.Windows.Forms.RadioButton();
      this.rbTaskChooserAddLicense = new System.Windows.Forms.RadioButton();
      this.rbTaskChooserViewEditContactData = new System.Windows.Forms.RadioButton();
      this.laTaskChooserHelp = new System.Windows.Forms.Label();
      this.laTaskChooserTop = new System.Windows.Forms.Label();
      this.pnAddress = new LimaForms.Panel();
      this.laAddressStar1 = new System.Windows.Forms.Label();
      this.laAddressWeb = new System.Windows.Forms.Label();
      this.laAddressCountry = new System.Windows.Forms.Label();
      this.tbAddressWeb = new System.Windows.Forms.TextBox();
      this.cbAddressCountry = new System.Windows.Forms.ComboBox();
      this.tbAddressState = new System.Windows.Forms.TextBox();
      this.tbAddressPbox = new System.Windows.Forms.TextBox();
      this.tbAddressCity = new System.Windows.Forms.TextBox();
      this.tbAddressPboxPcode = new System.Windows.Forms.TextBox();
      this.tbAddressCityPcode = new System.Windows.Forms.TextBox();
      this.tbAddressStreet = new System.Windows.Forms.TextBox();
      this.tbAddressCompany = new System.Windows.Forms.TextBox();
      this.tbAddressDepartment = new System.Windows.Forms.TextBox();
      this.tbAddressTitle = new System.Windows.Forms.TextBox();
      this.laAddressState = new System.Windows.Forms.Label();
      this.laAddressPostbox = new System.Windows.Forms.Label();
      this.laAddressCity = new System.Windows.Forms.Label();
      this.laAddressStreet = new System.Windows.Forms.Label();
      this.laAddressCompany = new System.Windows.Forms.Label();
      this.laAddressDepartment = new System.Windows.Forms.Label();
      this.laAddressTitle = new System.Windows.Forms.Label();
      this.laAddressTop = new System.Windows.Forms.Label();
      this.pnLicView = new LimaForms.Panel();
      this.lbLicView = new LimaForms.ListView();
      this.Licensekey = new System.Windows.Forms.ColumnHeader();
      this.LicenseState = new System.Windows.Forms.ColumnHeader();
      this.RequestDate = new System.Windows.Forms.ColumnHeader();
      this.laLicViewTop = new System.Windows.Forms.Label();
      this.mMBox = new LimaForms.MessageBox();
      this.statusStripBar = new LimaForms.ProgressBar();
      this.pnContact = new LimaForms.Panel();
      this.laContactStar3 = new System.Windows.Forms.Label();
      this.laContactStar2 = new System.Windows.Forms.Label();
      this.laContactStar1 = new System.Windows.Forms.Label();
      this.laContactMobile = new System.Windows.Forms.Label();
      this.laContactPager = new System.Windows.Forms.Label();
      this.laContactFax = new System.Windows.Forms.Label();
      this.laContactPhone = new System.Windows.Forms.Label();
      this.laContactMail = new System.Windows.Forms.Label();
      this.laContactSName = new System.Windows.Forms.Label();
      this.laContactNames = new System.Windows.Forms.Label();
      this.laContactAd = new System.Windows.Forms.Label();
      this.laContactTop = new System.Windows.Forms.Label();
      this.cbContactAd = new System.Windows.Forms.ComboBox();
      this.tbContactMobile = new System.Windows.Forms.TextBox();
      this.tbContactPager = new System.Windows.Forms.TextBox();
      this.tbContactFax = new System.Windows.Forms.TextBox();
      this.tbContactPhone = new System.Windows.Forms.TextBox();
      this.tbContactMail = new System.Windows.Forms.TextBox();
      this.tbContactSName = new System.Windows.Forms.TextBox();
      this.tbContactName2 = new System.Windows.Forms.TextBox();
      this.tbContactName1 = new System.Windows.Forms.TextBox();
      this.laContactKd = new System.Windows.Forms.Label();
      this.tbContactKd = new System.Windows.Forms.TextBox();
      this.spacer = new LimaForms.Spacer();
      this.statusStrip.SuspendLayout();
      this.pnLicReq.SuspendLayout();
      this.pnHostInfo.SuspendLayout();
      this.pnTaskCooser.SuspendLayout();
      this.pnAddress.SuspendLayout();
      this.pnLicView.SuspendLayout();
      this.pnContact.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnBack
      // 
      resources.ApplyResources(this.btnBack, "btnBack");
      this.btnBack.Name = "btnBack";
      this.btnBack.UseVisualStyleBackColor = true;
      this.btnBack.Click += new System.EventHandler(this.btnBackClick);
      // 
      // btnNext
      // 
      resources.ApplyResources(this.btnNext, "btnNext");
      this.btnNext.Name = "btnNext";
      this.btnNext.UseVisualStyleBackColor = true;
      this.btnNext.Click += new System.EventHandler(this.btnNextClick);
      // 
      // btnQuit
      // 
      resources.ApplyResources(this.btnQuit, "btnQuit");
      this.btnQuit.Name = "btnQuit";
      this.btnQuit.UseVisualStyleBackColor = true;
      this.btnQuit.Click += new System.EventHandler(this.btnQuitClick);
      // 
      // statusStrip
      // 
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.laStatusStripText,
            this.laStatusStripState});
      resources.ApplyResources(this.statusStrip, "statusStrip");
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.SizingGrip = false;
      // 
      // laStatusStripText
      // 
      this.laStatusStripText.Name = "laStatusStripText";
      resources.ApplyResources(this.laStatusStripText, "laStatusStripText");
      // 
      // laStatusStripState
      // 
      this.laStatusStripState.Name = "laStatusStripState";
      resources.ApplyResources(this.laStatusStripState, "laStatusStripState");
      // 
      // brWorker
      // 
      this.brWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.WorkerDoWork);
      this.brWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
      // 
      // btnAbout
      // 
      resources.ApplyResources(this.btnAbout, "btnAbout");
      this.btnAbout.Name = "btnAbout";
      this.btnAbout.UseVisualStyleBackColor = true;
      this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
      // 
      // pnLicReq
      // 
      this.pnLicReq.Controls.Add(this.kbLicReqBox);
      this.pnLicReq.Controls.Add(this.laLicReqHelp);
      this.pnLicReq.Controls.Add(this.laLicReqTop);
      resources.ApplyResources(this.pnLicReq, "pnLicReq");
      this.pnLicReq.Name = "pnLicReq";
      // 
      // kbLicReqBox
      // 
      resources.ApplyResources(this.kbLicReqBox, "kbLicReqBox");
      this.kbLicReqBox.Name = "kbLicReqBox";
      this.kbLicReqBox.KeyBoxFilled += new LimaForms.KeyBox.KeyBoxEventHandler(this.KeyBoxFilled);
      this.kbLicReqBox.KeyBoxUnFilled += new LimaForms.KeyBox.KeyBoxEventHandler(this.KeyBoxUnFilled);
      this.kbLicReqBox.KeyformatInvalid += new LimaForms.KeyBox.KeyBoxEventHandler(this.KeyBoxKeyformatInvalid);
      // 
      // laLicReqHelp
      // 
      resources.ApplyResources(this.laLicReqHelp, "laLicReqHelp");
      this.laLicReqHelp.Name = "laLicReqHelp";
      // 
      // laLicReqTop
      // 
      resources.ApplyResources(this.laLicReqTop, "laLicReqTop");
      this.laLicReqTop.Name = "laLicReqTop";
      // 
      // pnHostInfo
      // 
      this.pnHostInfo.Controls.Add(this.lbHostView);
      this.pnHostInfo.Controls.Add(this.laHostInfoTop);
      resources.ApplyResources(this.pnHostInfo, "pnHostInfo");
      this.pnHostInfo.Name = "pnHostInfo";
      // 
      // lbHostView
      // 
      this.lbHostView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHeadProperty,
            this.colHeadValue});
      this.lbHostView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      resources.ApplyResources(this.lbHostView, "lbHostView");
      this.lbHostView.Name = "lbHostView";
      this.lbHostView.UseCompatibleStateImageBehavior = false;
      this.lbHostView.View = System.Windows.Forms.View.Details;
      // 
      // colHeadProperty
      // 
      resources.ApplyResources(this.colHeadProperty, "colHeadProperty");
      // 
      // colHeadValue
      // 
      resources.ApplyResources(this.colHeadValue, "colHeadValue");
      // 
      // laHostInfoTop
      // 
      resources.ApplyResources(this.laHostInfoTop, "laHostInfoTop");
      this.laHostInfoTop.Name = "laHostInfoTop";
      // 
      // pnTaskCooser
      // 
      this.pnTaskCooser.Controls.Add(this.rbTaskChooserHostInfo);
      this.pnTaskCooser.Controls.Add(this.rbTaskChooserViewLic);
      this.pnTaskCooser.Controls.Add(this.rbTaskChooserAddLicense);
      this.pnTaskCooser.Controls.Add(this.rbTaskChooserViewEditContactData);
      this.pnTaskCooser.Controls.Add(this.laTaskChooserHelp);
      this.pnTaskCooser.Controls.Add(this.laTaskChooserTop);
      resources.ApplyResources(this.pnTaskCooser, "pnTaskCooser");
      this.pnTaskCooser.Name = "pnTaskCooser";
      // 
      // rbTaskChooserHostInfo
      // 
      resources.ApplyResources(this.rbTaskChooserHostInfo, "rbTaskChooserHostInfo");
      this.rbTaskChooserHostInfo.Name = "rbTaskChooserHostInfo";
      this.rbTaskChooserHostInfo.TabStop = true;
      this.rbTaskChooserHostInfo.UseVisualStyleBackColor = true;
      // 
      // rbTaskChooserViewLic
      // 
      resources.ApplyResources(this.rbTaskChooserViewLic, "rbTaskChooserViewLic");
      this.rbTaskChooserViewLic.Name = "rbTaskChooserViewLic";
      this.rbTaskChooserViewLic.TabStop = true;
      this.rbTaskChooserViewLic.UseVisualStyleBackColor = true;
      // 
      // rbTaskChooserAddLicense
      // 
      resources.ApplyResources(this.rbTaskChooserAddLicense, "rbTaskChooserAddLicense");
      this.rbTaskChooserAddLicense.Name = "rbTaskChooserAddLicense";
      this.rbTaskChooserAddLicense.TabStop = true;
      this.rbTaskChooserAddLicense.UseVisualStyleBackColor = true;
      // 
      // rbTaskChooserViewEditContactData
      // 
      resources.ApplyResources(this.rbTaskChooserViewEditContactData, "rbTaskChooserViewEditContactData");
      this.rbTaskChooserViewEditContactData.Name = "rbTaskChooserViewEditContactData";
      this.rbTaskChooserViewEditContactData.TabStop = true;
      this.rbTaskChooserViewEditContactData.UseVisualStyleBackColor = true;
      // 
      // laTaskChooserHelp
      // 
      resources.ApplyResources(this.laTaskChooserHelp, "laTaskChooserHelp");
      this.laTaskChooserHelp.Name = "laTaskChooserHelp";
      // 
      // laTaskChooserTop
      // 
      resources.ApplyResources(this.laTaskChooserTop, "laTaskChooserTop");
      this.laTaskChooserTop.Name = "laTaskChooserTop";
      // 
      // pnAddress
      // 
      this.pnAddress.Controls.Add(this.laAddressStar1);
      this.pnAddress.Controls.Add(this.laAddressWeb);
      this.pnAddress.Controls.Add(this.laAddressCountry);
      this.pnAddress.Controls.Add(this.tbAddressWeb);
      this.pnAddress.Controls.Add(this.cbAddressCountry);
      this.pnAddress.Controls.Add(this.tbAddressState);
      this.pnAddress.Controls.Add(this.tbAddressPbox);
      this.pnAddress.Controls.Add(this.tbAddressCity);
      this.pnAddress.Controls.Add(this.tbAddressPboxPcode);
      this.pnAddress.Controls.Add(this.tbAddressCityPcode);
      this.pnAddress.Controls.Add(this.tbAddressStreet);
      this.pnAddress.Controls.Add(this.tbAddressCompany);
      this.pnAddress.Controls.Add(this.tbAddressDepartment);
      this.pnAddress.Controls.Add(this.tbAddressTitle);
      this.pnAddress.Controls.Add(this.laAddressState);
      this.pnAddress.Controls.Add(this.laAddressPostbox);
      this.pnAddress.Controls.Add(this.laAddressCity);
      this.pnAddress.Controls.Add(this.laAddressStreet);
      this.pnAddress.Controls.Add(this.laAddressCompany);
      this.pnAddress.Controls.Add(this.laAddressDepartment);
      this.pnAddress.Controls.Add(this.laAddressTitle);
      this.pnAddress.Controls.Add(this.laAddressTop);
      resources.ApplyResources(this.pnAddress, "pnAddress");
      this.pnAddress.Name = "pnAddress";
      // 
      // laAddressStar1
      // 
      resources.ApplyResources(this.laAddressStar1, "laAddressStar1");
      this.laAddressStar1.ForeColor = System.Drawing.Color.Red;
      this.laAddressStar1.Name = "laAddressStar1";
      // 
      // laAddressWeb
      // 
      resources.ApplyResources(this.laAddressWeb, "laAddressWeb");
      this.laAddressWeb.Name = "laAddressWeb";
      // 
      // laAddressCountry
      // 
      resources.ApplyResources(this.laAddressCountry, "laAddressCountry");
      this.laAddressCountry.Name = "laAddressCountry";
      // 
      // tbAddressWeb
      // 
      resources.ApplyResources(this.tbAddressWeb, "tbAddressWeb");
      this.tbAddressWeb.Name = "tbAddressWeb";
      // 
      // cbAddressCountry
      // 
      this.cbAddressCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
      this.cbAddressCountry.FormattingEnabled = true;
      resources.ApplyResources(this.cbAddressCountry, "cbAddressCountry");
      this.cbAddressCountry.Name = "cbAddressCountry";
      // 
      // tbAddressState
      // 
      resources.ApplyResources(this.tbAddressState, "tbAddressState");
      this.tbAddressState.Name = "tbAddressState";
      // 
      // tbAddressPbox
      // 
      resources.ApplyResources(this.tbAddressPbox, "tbAddressPbox");
      this.tbAddressPbox.Name = "tbAddressPbox";
      // 
      // tbAddressCity
      // 
      resources.ApplyResources(this.tbAddressCity, "tbAddressCity");
      this.tbAddressCity.Name = "tbAddressCity";
      // 
      // tbAddressPboxPcode
      // 
      resources.ApplyResources(this.tbAddressPboxPcode, "tbAddressPboxPcode");
      this.tbAddressPboxPcode.Name = "tbAddressPboxPcode";
      // 
      // tbAddressCityPcode
      // 
      resources.ApplyResources(this.tbAddressCityPcode, "tbAddressCityPcode");
      this.tbAddressCityPcode.Name = "tbAddressCityPcode";
      // 
      // tbAddressStreet
      // 
      resources.ApplyResources(this.tbAddressStreet, "tbAddressStreet");
      this.tbAddressStreet.Name = "tbAddressStreet";
      // 
      // tbAddressCompany
      // 
      resources.ApplyResources(this.tbAddressCompany, "tbAddressCompany");
      this.tbAddressCompany.Name = "tbAddressCompany";
      this.tbAddressCompany.TextChanged += new System.EventHandler(this.pnAddressTextChanged);
      // 
      // tbAddressDepartment
      // 
      resources.ApplyResources(this.tbAddressDepartment, "tbAddressDepartment");
      this.tbAddressDepartment.Name = "tbAddressDepartment";
      // 
      // tbAddressTitle
      // 
      resources.ApplyResources(this.tbAddressTitle, "tbAddressTitle");
      this.tbAddressTitle.Name = "tbAddressTitle";
      // 
      // laAddressState
      // 
      resources.ApplyResources(this.laAddressState, "laAddressState");
      this.laAddressState.Name = "laAddressState";
      // 
      // laAddressPostbox
      // 
      resources.ApplyResources(this.laAddressPostbox, "laAddressPostbox");
      this.laAddressPostbox.Name = "laAddressPostbox";
      // 
      // laAddressCity
      // 
      resources.ApplyResources(this.laAddressCity, "laAddressCity");
      this.laAddressCity.Name = "laAddressCity";
      // 
      // laAddressStreet
      // 
      resources.ApplyResources(this.laAddressStreet, "laAddressStreet");
      this.laAddressStreet.Name = "laAddressStreet";
      // 
      // laAddressCompany
      // 
      resources.ApplyResources(this.laAddressCompany, "laAddressCompany");
      this.laAddressCompany.Name = "laAddressCompany";
      // 
      // laAddressDepartment
      // 
      resources.ApplyResources(this.laAddressDepartment, "laAddressDepartment");
      this.laAddressDepartment.Name = "laAddressDepartment";
      // 
      // laAddressTitle
      // 
      resources.ApplyResources(this.laAddressTitle, "laAddressTitle");
      this.laAddressTitle.Name = "laAddressTitle";
      // 
      // laAddressTop
      // 
      resources.ApplyResources(this.laAddressTop, "laAddressTop");
      this.laAddressTop.Name = "laAddressTop";
      // 
      // pnLicView
      // 
      this.pnLicView.Controls.Add(this.lbLicView);
      this.pnLicView.Controls.Add(this.laLicViewTop);
      resources.ApplyResources(this.pnLicView, "pnLicView");
      this.pnLicView.Name = "pnLicView";
      this.pnLicView.VisibleChanged += new System.EventHandler(this.pnLicView_VisibleChanged);
      // 
      // lbLicView
      // 
      this.lbLicView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Licensekey,
            this.LicenseState,
            this.RequestDate});
      this.lbLicView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      resources.ApplyResources(this.lbLicView, "lbLicView");
      this.lbLicView.Name = "lbLicView";
      this.lbLicView.UseCompatibleStateImageBehavior = false;
      this.lbLicView.View = System.Windows.Forms.View.Details;
      // 
      // Licensekey
      // 
      resources.ApplyResources(this.Licensekey, "Licensekey");
      // 
      // LicenseState
      // 
      resources.ApplyResources(this.LicenseState, "LicenseState");
      // 
      // laLicViewTop
      // 
      resources.ApplyResources(this.laLicViewTop, "laLicViewTop");
      this.laLicViewTop.Name = "laLicViewTop";
      // 
      // mMBox
      // 
      resources.ApplyResources(this.mMBox, "mMBox");
      this.mMBox.Name = "mMBox";
      // 
      // statusStripBar
      // 
      this.statusStripBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.statusStripBar.Interval = 350;
      resources.ApplyResources(this.statusStripBar, "statusStripBar");
      this.statusStripBar.Mode = LimaForms.ActionMode.None;
      this.statusStripBar.Name = "statusStripBar";
      // 
      // pnContact
      // 
      this.pnContact.Controls.Add(this.laContactStar3);
      this.pnContact.Controls.Add(this.laContactStar2);
      this.pnContact.Controls.Add(this.laContactStar1);
      this.pnContact.Controls.Add(this.laContactMobile);
      this.pnContact.Controls.Add(this.laContactPager);
      this.pnContact.Controls.Add(this.laContactFax);
      this.pnContact.Controls.Add(this.laContactPhone);
      this.pnContact.Controls.Add(this.laContactMail);
      this.pnContact.Controls.Add(this.laContactSName);
      this.pnContact.Controls.Add(this.laContactNames);
      this.pnContact.Controls.Add(this.laContactAd);
      this.pnContact.Controls.Add(this.laContactTop);
      this.pnContact.Controls.Add(this.cbContactAd);
      this.pnContact.Controls.Add(this.tbContactMobile);
      this.pnContact.Controls.Add(this.tbContactPager);
      this.pnContact.Controls.Add(this.tbContactFax);
      this.pnContact.Controls.Add(this.tbContactPhone);
      this.pnContact.Controls.Add(this.tbContactMail);
      this.pnContact.Controls.Add(this.tbContactSName);
      this.pnContact.Controls.Add(this.tbContactName2);
      this.pnContact.Controls.Add(this.tbContactName1);
      this.pnContact.Controls.Add(this.laContactKd);
      this.pnContact.Controls.Add(this.tbContactKd);
      resources.ApplyResources(this.pnContact, "pnContact");
      this.pnContact.Name = "pnContact";
      // 
      // laContactStar3
      // 
      resources.ApplyResources(this.laContactStar3, "laContactStar3");
      this.laContactStar3.ForeColor = System.Drawing.Color.Red;
      this.laContactStar3.Name = "laContactStar3";
      // 
      // laContactStar2
      // 
      resources.ApplyResources(this.laContactStar2, "laContactStar2");
      this.laContactStar2.ForeColor = System.Drawing.Color.Red;
      this.laContactStar2.Name = "laContactStar2";
      // 
      // laContactStar1
      // 
      resources.ApplyResources(this.laContactStar1, "laContactStar1");
      this.laContactStar1.ForeColor = System.Drawing.Color.Red;
      this.laContactStar1.Name = "laContactStar1";
      // 
      // laContactMobile
      // 
      resources.ApplyResources(this.laContactMobile, "laContactMobile");
      this.laContactMobile.Name = "laContactMobile";
      // 
      // laContactPager
      // 
      resources.ApplyResources(this.laContactPager, "laContactPager");
      this.laContactPager.Name = "laContactPager";
      // 
      // laContactFax
      // 
      resources.ApplyResources(this.laContactFax, "laContactFax");
      this.laContactFax.Name = "laContactFax";
      // 
      // laContactPhone
      // 
      resources.ApplyResources(this.laContactPhone, "laContactPhone");
      this.laContactPhone.Name = "laContactPhone";
      // 
      // laContactMail
      // 
      resources.ApplyResources(this.laContactMail, "laContactMail");
      this.laContactMail.Name = "laContactMail";
      // 
      // laContactSName
      // 
      resources.ApplyResources(this.laContactSName, "laContactSName");
      this.laContactSName.Name = "laContactSName";
      // 
      // laContactNames
      // 
      resources.ApplyResources(this.laContactNames, "laContactNames");
      this.laContactNames.Name = "laContactNames";
      // 
      // laContactAd
      // 
      resources.ApplyResources(this.laContactAd, "laContactAd");
      this.laContactAd.Name = "laContactAd";
      // 
      // laContactTop
      // 
      resources.ApplyResources(this.laContactTop, "laContactTop");
      this.laContactTop.Name = "laContactTop";
      // 
      // cbContactAd
      // 
      this.cbContactAd.FormattingEnabled = true;
      resources.ApplyResources(this.cbContactAd, "cbContactAd");
      this.cbContactAd.Name = "cbContactAd";
      // 
      // tbContactMobile
      // 
      resources.ApplyResources(this.tbContactMobile, "tbContactMobile");
      this.tbContactMobile.Name = "tbContactMobile";
      // 
      // tbContactPager
      // 
      resources.ApplyResources(this.tbContactPager, "tbContactPager");
      this.tbContactPager.Name = "tbContactPager";
      // 
      // tbContactFax
      // 
      resources.ApplyResources(this.tbContactFax, "tbContactFax");
      this.tbContactFax.Name = "tbContactFax";
      // 
      // tbContactPhone
      // 
      resources.ApplyResources(this.tbContactPhone, "tbContactPhone");
      this.tbContactPhone.Name = "tbContactPhone";
      // 
      // tbContactMail
      // 
      resources.ApplyResources(this.tbContactMail, "tbContactMail");
      this.tbContactMail.Name = "tbContactMail";
      this.tbContactMail.TextChanged += new System.EventHandler(this.pnContactTextChanged);
      // 
      // tbContactSName
      // 
      resources.ApplyResources(this.tbContactSName, "tbContactSName");
      this.tbContactSName.Name = "tbContactSName";
      this.tbContactSName.TextChanged += new System.EventHandler(this.pnContactTextChanged);
      // 
      // tbContactName2
      // 
      resources.ApplyResources(this.tbContactName2, "tbContactName2");
      this.tbContactName2.Name = "tbContactName2";
      // 
      // tbContactName1
      // 
      resources.ApplyResources(this.tbContactName1, "tbContactName1");
      this.tbContactName1.Name = "tbContactName1";
      this.tbContactName1.TextChanged += new System.EventHandler(this.pnContactTextChanged);
      // 
      // laContactKd
      // 
      resources.ApplyResources(this.laContactKd, "laContactKd");
      this.laContactKd.Name = "laContactKd";
      // 
      // tbContactKd
      // 
      resources.ApplyResources(this.tbContactKd, "tbContactKd");
      this.tbContactKd.Name = "tbContactKd";
      // 
      // spacer
      // 
      resources.ApplyResources(this.spacer, "spacer");
      this.spacer.Name = "spacer";
      this.spacer.SpacerType = LimaForms.Spacer.SType.Horizontal;
      // 
      // MainForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.pnLicReq);
      this.Controls.Add(this.pnHostInfo);
      this.Controls.Add(this.pnTaskCooser);
      this.Controls.Add(this.pnAddress);
      this.Controls.Add(this.btnAbout);
      this.Controls.Add(this.pnLicView);
      this.Controls.Add(this.mMBox);
      this.Controls.Add(this.statusStrip);
      this.Controls.Add(this.statusStripBar);
      this.Controls.Add(this.pnContact);
      this.Controls.Add(this.btnQuit);
      this.Controls.Add(this.btnNext);
      this.Controls.Add(this.btnBack);
      this.Controls.Add(this.spacer);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "MainForm";
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.pnLicReq.ResumeLayout(false);
      this.pnLicReq.PerformLayout();
      this.pnHostInfo.ResumeLayout(false);
      this.pnHostInfo.PerformLayout();
      this.pnTaskCooser.ResumeLayout(false);
      this.pnTaskCooser.PerformLayout();
      this.pnAddress.ResumeLayout(false);
      this.pnAddress.PerformLayout();
      this.pnLicView.ResumeLayout(false);
      this.pnLicView.PerformLayout();
      this.pnContact.ResumeLayout(false);
      this.pnContact.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
