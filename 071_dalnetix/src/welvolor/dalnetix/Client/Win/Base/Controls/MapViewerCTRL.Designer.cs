using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using global::dalnetix.Client.Win.App.Objects;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading.Tasks;
using System.Windows.Forms;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Services;
using AppBaseUserControl = TelsaVio.Client.Win.Base.Services.AppBaseUserControl;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;

#nullable disable
namespace welvolor.dalnetix.Client.Win.Base.Controls
{
  public class MapViewerCTRL : AppBaseUserControl
  {
    private List<MapViewerCTRL.ActivityMapData> _points;
    private string _homeAddress;
    private Uri _mapUri;
    private string _mapPage = "map.html";
    private Uri _blankUri = new Uri("about:blank");
    private bool _addedToHost;
    private bool _initialized;
    private ulong _latestNavigationId;
    private IContainer components = (IContainer) null;
    private UltraToolbarsManager tbmMain;
    private Panel AppBaseUserControl_Fill_Panel;
    private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Left;
    private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Bottom;
    private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Top;
    private WebView2 webBrowser;

    public MapViewerCTRL()
    {
      this.InitializeComponent();
      this.InitializeComponents();
    }

    private void InitializeComponents()
    {
      if (this.IsDesignMode)
        return;
      WinFormStyleHelper.Instance.LoadResources((Control) this);
      UltraToolbar toolbar = this.tbmMain.Toolbars["tbData"];
      ButtonTool menuTool1 = this.addMenuItem(this.tbmMain, (object) toolbar, "tbData_Popup", "Popup");
      ToolPropsBase sharedProps1 = ((ToolBase) menuTool1).SharedProps;
      ToolDisplayStyle toolDisplayStyle1 = ToolDisplayStyle.TextOnlyAlways;
      sharedProps1.DisplayStyle = toolDisplayStyle1;
      ButtonTool menuTool2 = this.addMenuItem(this.tbmMain, (object) toolbar, "tbData_RoutePlan", "Route plan");
      ToolPropsBase sharedProps2 = ((ToolBase) menuTool2).SharedProps;
      ToolDisplayStyle toolDisplayStyle2 = ToolDisplayStyle.TextOnlyAlways;
      sharedProps2.DisplayStyle = toolDisplayStyle2;
      ButtonTool menuTool3 = this.addMenuItem(this.tbmMain, (object) toolbar, "tbData_Activities", "Activities");
      ToolPropsBase sharedProps3 = ((ToolBase) menuTool3).SharedProps;
      ToolDisplayStyle toolDisplayStyle3 = ToolDisplayStyle.TextOnlyAlways;
      sharedProps3.DisplayStyle = toolDisplayStyle3;
      this._homeAddress = this.GetHomeAddress();
      string str = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "htmlContent", "map.html");
      this._mapUri = new Uri(str);
    }

    private async Task InitializeWebBrowser()
    {
      WebView2Initializer.Instance.WebView2InitializationProgressChanged += new EventHandler<WebView2Initializer.WebView2InitializationProgressChangedEventArgs>(this.InstanceOnWebView2InitializationProgressChanged);
      await WebView2Initializer.Instance.EnsureAsync(webBrowser, AppSession.Instance.DataOwnerUser.Values.Id, AppSession.Instance.DataOwnerUser.Values.UserName);
      if (!this._initialized)
        this.InitializeInternal();
      WebView2Initializer.Instance.WebView2InitializationProgressChanged -= new EventHandler<WebView2Initializer.WebView2InitializationProgressChangedEventArgs>(this.InstanceOnWebView2InitializationProgressChanged);
    }

    private void InstanceOnWebView2InitializationProgressChanged(
      object sender,
      WebView2Initializer.WebView2InitializationProgressChangedEventArgs e)
    {
      WebView2InitializationNotification.Notify(e);
    }

    public void InitializeInternal()
    {
      this.webBrowser.NavigationCompleted += new EventHandler<CoreWebView2NavigationCompletedEventArgs>(this.WebBrowser_NavigationCompleted);
      this._initialized = true;
    }

    private void WebBrowser_NavigationCompleted(
      object sender,
      CoreWebView2NavigationCompletedEventArgs e)
    {
      Console.WriteLine("WebBrowser_NavigationCompleted");
      if (sender is WebView2 && ((WebView2) sender).Source == this._mapUri && !this._addedToHost)
      {
        this.webBrowser.CoreWebView2.AddHostObjectToScript("MapVieweCTRL", (object) new MapViewerCTRL.MapJavascriptHandler(this));
        this._addedToHost = true;
      }
      if (!(sender is WebView2) || !(((WebView2) sender).Source == this._mapUri) || this._latestNavigationId == e.NavigationId)
        return;
      this.InitMap();
      this._latestNavigationId = e.NavigationId;
    }

    public async Task<string> ExecuteScriptFunctionAsync(
      string functionName,
      params object[] parameters)
    {
      string functionString = functionName + "(";
      for (int i = 0; i < parameters.Length; ++i)
      {
        functionString += JsonConvert.SerializeObject(parameters[i]);
        if (i < parameters.Length - 1)
          functionString += ", ";
      }
      functionString += ");";
      return await this.webBrowser.ExecuteScriptAsync(functionString);
    }

    private string GetHomeAddress()
    {
      List<UserProfileItemVO> all = new UserProfileItemBO().List();
      if (all == null)
        return (string) null;
      UserProfileItemVO upItem = all.FirstOrDefault<UserProfileItemVO>((Func<UserProfileItemVO, bool>) (q => q.Key == "HOME_ADDRESS_UP"));
      if ((object) upItem == null)
        return (string) null;
      UserProfileGroupBO userProfileGroupBo = new UserProfileGroupBO(new UserProfileGroupVO(upItem.UPGroup.Id));
      userProfileGroupBo.find();
      UserProfileGroupTypeBO upgroupTypeBo = new UserProfileGroupTypeBO(new UserProfileGroupTypeVO(userProfileGroupBo.Values.GroupType.Id));
      upgroupTypeBo.ensureLoaded();
      userProfileGroupBo.Values.GroupType = upgroupTypeBo.Values;
      UserProfileValueVO firstValueForItem = UserProfileValueBO.GetFirstValueForItem(new UserProfileValueVO()
      {
        UPItem = upItem,
        UPGroup = userProfileGroupBo.Values,
        Owner = AppSession.Instance.DataOwnerUser.Values
      }, false);
      return (object) firstValueForItem == null ? (string) null : firstValueForItem.Value;
    }

    public async Task LoadMap(string label, AddressVO address, string region)
    {
      List<MapViewerCTRL.ActivityMapData> activityMapDataList = new List<MapViewerCTRL.ActivityMapData>();
      MapViewerCTRL.ActivityMapData activityMapData = new MapViewerCTRL.ActivityMapData();
      activityMapData.LabelName = label;
      activityMapData.AddressName = address.PrintName;
      activityMapData.RegionCode = region;
      List<MapViewerCTRL.ActivityMapData> activityMapDataList1 = activityMapDataList;
      double? nullable1;
      double? nullable2;
      if (address.Location == null)
      {
        nullable1 = new double?();
        nullable2 = nullable1;
      }
      else
        nullable2 = new double?(address.Location.Coordinate.Y);
      activityMapData.Latitude = nullable2;
      if (address.Location == null)
      {
        nullable1 = new double?();
        nullable2 = nullable1;
      }
      else
        nullable2 = new double?(address.Location.Coordinate.X);
      activityMapData.Longitude = nullable2;
      activityMapDataList1.Add(activityMapData);
      await this.LoadMap(activityMapDataList);
    }

    public async Task LoadMap(List<MapViewerCTRL.ActivityMapData> points)
    {
      this._points = points;
      if (points == null || points.Count <= 1)
      {
        UltraToolsCollection tools1 = this.tbmMain.Toolbars["tbData"].Tools;
        ((ToolsCollectionBase) tools1)["tbData_RoutePlan"].SharedProps.Visible = false;
        UltraToolsCollection tools2 = this.tbmMain.Toolbars["tbData"].Tools;
        ((ToolsCollectionBase) tools2)["tbData_Activities"].SharedProps.Visible = false;
      }
      else
      {
        UltraToolsCollection tools3 = this.tbmMain.Toolbars["tbData"].Tools;
        ((ToolsCollectionBase) tools3)["tbData_RoutePlan"].SharedProps.Visible = true;
        UltraToolsCollection tools4 = this.tbmMain.Toolbars["tbData"].Tools;
        ((ToolsCollectionBase) tools4)["tbData_Activities"].SharedProps.Visible = true;
      }
      await this.InitializeWebBrowser();
      if (this.webBrowser.Source == this._mapUri)
        this.webBrowser.Source = this._blankUri;
      this.webBrowser.Source = this._mapUri;
    }

    public async Task ClearMap()
    {
      await this.InitializeWebBrowser();
      this.webBrowser.Source = this._blankUri;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private async void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
    {
      ToolBase tool = e.Tool;
      switch (tool.Key)
      {
        case "tbData_Popup":
          Form form = new Form();
          form.Text = Seltevan.Common.Utils.SharedStringsHelper.Text("tabMap", "Map");
          form.WindowState = FormWindowState.Maximized;
          Control parent1 = this.Parent;
          form.FormClosing += (FormClosingEventHandler) ((send, args) =>
          {
            this.FitMap();
            UltraToolsCollection tools = this.tbmMain.Toolbars["tbData"].Tools;
            ((ToolsCollectionBase) tools)["tbData_Popup"].SharedProps.Visible = true;
            parent1.Controls.Add((Control) this);
          });
          form.Controls.Add((Control) this);
          this.FitMap();
          UltraToolsCollection tools1 = this.tbmMain.Toolbars["tbData"].Tools;
          ((ToolsCollectionBase) tools1)["tbData_Popup"].SharedProps.Visible = false;
          form.ShowDialog();
          break;
        case "tbData_RoutePlan":
          if (this.webBrowser.CoreWebView2 != null)
            await this.ExecuteScriptFunctionAsync("findMyWay", new object[] {});
          break;
        case "tbData_Activities":
          this.InitMap();
          break;
      }
    }

    private async void InitMap()
    {
      if (this._points == null || this._points.Count == 0)
        return;
      List<MapViewerCTRL.ActivityMapData> activityMapData1 = new List<MapViewerCTRL.ActivityMapData>();
      if (!string.IsNullOrEmpty(this._homeAddress) && this._points.Count > 1)
        activityMapData1.Add(new MapViewerCTRL.ActivityMapData()
        {
          AddressName = this._homeAddress,
          LabelName = Seltevan.Common.Utils.SharedStringsHelper.Text("map_HomeAddress", "Map"),
          IsHomeAddress = true,
          RegionCode = AppSession.Instance.SystemInfo.Values.DataTeritory
        });
      activityMapData1.AddRange((IEnumerable<MapViewerCTRL.ActivityMapData>) this._points);
      await this.ExecuteScriptFunctionAsync("initMap", (object) activityMapData1);
    }

    private async void FitMap()
    {
      if (this.webBrowser.CoreWebView2 == null)
        return;
      await this.ExecuteScriptFunctionAsync("fitMap", new object[] {});
    }

    private void InitializeComponent()
    {
      this.components = (IContainer) new System.ComponentModel.Container();
      UltraToolbar ultraToolbar = new UltraToolbar("tbData");
      this.tbmMain = new UltraToolbarsManager(this.components);
      this.AppBaseUserControl_Fill_Panel = new Panel();
      this._AppBaseUserControl_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
      this._AppBaseUserControl_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
      this._AppBaseUserControl_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
      this._AppBaseUserControl_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
      this.webBrowser = new WebView2();
      this.tbmMain.BeginInit();
      this.AppBaseUserControl_Fill_Panel.SuspendLayout();
      ((ISupportInitialize) this.webBrowser).BeginInit();
      this.SuspendLayout();
      this.tbmMain.DesignerFlags = 1;
      this.tbmMain.DockWithinContainer = (ContainerControl) this;
      this.tbmMain.StyleSetName = "PersonSearch";
      ultraToolbar.DockedColumn = 0;
      ultraToolbar.DockedRow = 0;
      ultraToolbar.Text = "tbData";
      this.tbmMain.Toolbars.AddRange(new UltraToolbar[1]
      {
        ultraToolbar
      });
      this.tbmMain.ToolClick += new ToolClickEventHandler(this.tbmMain_ToolClick);
      this.AppBaseUserControl_Fill_Panel.Controls.Add((Control) this.webBrowser);
      this.AppBaseUserControl_Fill_Panel.Dock = DockStyle.Fill;
      this.AppBaseUserControl_Fill_Panel.Location = new Point(0, 23);
      this.AppBaseUserControl_Fill_Panel.Margin = new Padding(4, 3, 4, 3);
      this.AppBaseUserControl_Fill_Panel.Name = "AppBaseUserControl_Fill_Panel";
      this.AppBaseUserControl_Fill_Panel.Size = new Size(817, 477);
      this.AppBaseUserControl_Fill_Panel.TabIndex = 0;
      this._AppBaseUserControl_Toolbars_Dock_Area_Left.AccessibleRole = AccessibleRole.Grouping;
      this._AppBaseUserControl_Toolbars_Dock_Area_Left.BackColor = SystemColors.Control;
      this._AppBaseUserControl_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
      this._AppBaseUserControl_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
      this._AppBaseUserControl_Toolbars_Dock_Area_Left.Location = new Point(0, 23);
      this._AppBaseUserControl_Toolbars_Dock_Area_Left.Margin = new Padding(4, 3, 4, 3);
      this._AppBaseUserControl_Toolbars_Dock_Area_Left.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Left";
      this._AppBaseUserControl_Toolbars_Dock_Area_Left.Size = new Size(0, 477);
      this._AppBaseUserControl_Toolbars_Dock_Area_Left.StyleSetName = "PersonSearch";
      this._AppBaseUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
      this._AppBaseUserControl_Toolbars_Dock_Area_Right.AccessibleRole = AccessibleRole.Grouping;
      this._AppBaseUserControl_Toolbars_Dock_Area_Right.BackColor = SystemColors.Control;
      this._AppBaseUserControl_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
      this._AppBaseUserControl_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
      this._AppBaseUserControl_Toolbars_Dock_Area_Right.Location = new Point(817, 23);
      this._AppBaseUserControl_Toolbars_Dock_Area_Right.Margin = new Padding(4, 3, 4, 3);
      this._AppBaseUserControl_Toolbars_Dock_Area_Right.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Right";
      this._AppBaseUserControl_Toolbars_Dock_Area_Right.Size = new Size(0, 477);
      this._AppBaseUserControl_Toolbars_Dock_Area_Right.StyleSetName = "PersonSearch";
      this._AppBaseUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
      this._AppBaseUserControl_Toolbars_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
      this._AppBaseUserControl_Toolbars_Dock_Area_Top.BackColor = SystemColors.Control;
      this._AppBaseUserControl_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
      this._AppBaseUserControl_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
      this._AppBaseUserControl_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
      this._AppBaseUserControl_Toolbars_Dock_Area_Top.Margin = new Padding(4, 3, 4, 3);
      this._AppBaseUserControl_Toolbars_Dock_Area_Top.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Top";
      this._AppBaseUserControl_Toolbars_Dock_Area_Top.Size = new Size(817, 23);
      this._AppBaseUserControl_Toolbars_Dock_Area_Top.StyleSetName = "PersonSearch";
      this._AppBaseUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
      this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = AccessibleRole.Grouping;
      this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.BackColor = SystemColors.Control;
      this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
      this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
      this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Location = new Point(0, 500);
      this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Margin = new Padding(4, 3, 4, 3);
      this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Bottom";
      this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Size = new Size(817, 0);
      this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.StyleSetName = "PersonSearch";
      this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
      this.webBrowser.AllowExternalDrop = true;
      this.webBrowser.CreationProperties = (CoreWebView2CreationProperties) null;
      this.webBrowser.DefaultBackgroundColor = Color.White;
      this.webBrowser.Dock = DockStyle.Fill;
      this.webBrowser.Location = new Point(0, 0);
      this.webBrowser.Name = "webBrowser";
      this.webBrowser.Size = new Size(817, 477);
      this.webBrowser.TabIndex = 0;
      this.webBrowser.ZoomFactor = 1.0;
      this.AutoScaleDimensions = new SizeF(7f, 15f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add((Control) this.AppBaseUserControl_Fill_Panel);
      this.Controls.Add((Control) this._AppBaseUserControl_Toolbars_Dock_Area_Left);
      this.Controls.Add((Control) this._AppBaseUserControl_Toolbars_Dock_Area_Right);
      this.Controls.Add((Control) this._AppBaseUserControl_Toolbars_Dock_Area_Bottom);
      this.Controls.Add((Control) this._AppBaseUserControl_Toolbars_Dock_Area_Top);
      this.Margin = new Padding(4, 3, 4, 3);
      this.Name = nameof (MapViewerCTRL);
      this.Size = new Size(817, 500);
      this.tbmMain.EndInit();
      this.AppBaseUserControl_Fill_Panel.ResumeLayout(false);
      ((ISupportInitialize) this.webBrowser).EndInit();
      this.ResumeLayout(false);
    }

    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public void DisplayClientDetail(string id)
    {
      Guid result;
      if (!Guid.TryParse(id, out result))
        return;
      MapViewerCTRL.ActivityMapData activityMapData1 = this._points.FirstOrDefault<MapViewerCTRL.ActivityMapData>((Func<MapViewerCTRL.ActivityMapData, bool>) (q => q.Id == result));
      if (activityMapData1.Id == Guid.Empty)
        return;
      if (activityMapData1.Type == MapViewerCTRL.ActivityMapDataClientType.Person)
      {
        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, (object) new PersonVO(activityMapData1.Id));
      }
      else
      {
        if (activityMapData1.Type != MapViewerCTRL.ActivityMapDataClientType.Institution)
          return;
        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, (object) new InstitutionVO(activityMapData1.Id));
      }
    }

    [ComVisible(true)]
    public class MapJavascriptHandler
    {
      private MapViewerCTRL mapViewerCTRL;

      public MapJavascriptHandler(MapViewerCTRL mapViewerCTRL)
      {
        this.mapViewerCTRL = mapViewerCTRL;
      }

      public void DisplayClientDetail(string id)
      {
        Guid result;
        if (!Guid.TryParse(id, out result))
          return;
        MapViewerCTRL.ActivityMapData activityMapData1 = this.mapViewerCTRL._points.FirstOrDefault<MapViewerCTRL.ActivityMapData>((Func<MapViewerCTRL.ActivityMapData, bool>) (q => q.Id == result));
        if (activityMapData1.Id == Guid.Empty)
          return;
        if (activityMapData1.Type == MapViewerCTRL.ActivityMapDataClientType.Person)
        {
          GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, (object) new PersonVO(activityMapData1.Id));
        }
        else
        {
          if (activityMapData1.Type != MapViewerCTRL.ActivityMapDataClientType.Institution)
            return;
          GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, (object) new InstitutionVO(activityMapData1.Id));
        }
      }
    }

    public struct ActivityMapData
    {
      public string AddressName { get; set; }

      public string LabelName { get; set; }

      public bool Completed { get; set; }

      public bool IsHomeAddress { get; set; }

      public MapViewerCTRL.ActivityMapDataClientType Type { get; set; }

      public Guid Id { get; set; }

      public string RegionCode { get; set; }

      public double? Latitude { get; set; }

      public double? Longitude { get; set; }
    }

    public enum ActivityMapDataClientType
    {
      Person,
      Institution,
    }
  }
}
