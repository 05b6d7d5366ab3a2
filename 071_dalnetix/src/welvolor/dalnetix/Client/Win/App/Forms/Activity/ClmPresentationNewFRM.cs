/*
 * Shows a presentation package fetched from the server in an embedded browser, driven by a runner
 * from ClmFactory. InitializeForm reads the questionnaire and activity, then requests the
 * presentation metadata using the questionnaire id. When the local folder's CRC differs from the
 * server's, the package downloads asynchronously behind a progress bar and is decompressed first.
 * The runner then receives a context with both objects and a view adapter, and the browser
 * navigates to its URL. On the first page completion a script bridge is injected and the runner
 * started, and CloseView closes the form and raises the questionnaire's finished event.
 */
using Dalnetix.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Forms.Activity.CLM;
using welvolor.dalnetix.Client.Win.App.Media;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.CLM;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Clm;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinProgressBar;

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity;

public class ClmPresentationNewFRM : AppBaseForm, IClmView
{
	/// <summary>
	/// Both calls use the same endpoint: getUrl selects the package URL instead of metadata with
	/// manifest, and a missing proxy yields null.
	/// </summary>
	private class ClmServerProxy : BaseServerProxy
	{
		public ClmAppDto GetClm(Guid clmId)
		{
			return BaseServerProxy.GetProxy()?.CallRestService<ClmAppDto>("Clm/GetClm", new { clmId, getUrl = false, withManifest = true });
		}

		public string GetClmUrl(Guid clmId)
		{
			return BaseServerProxy.GetProxy()?.CallRestService<string>("Clm/GetClm", new { clmId, getUrl = true });
		}
	}

	private StdQuestionaireBO? _qnr;

	private PresentationVO? _pres;

	private PresentationConfigDto? _manifest;

	private ActivityBO? _act;

	private IClmRunner Runner;

	private bool _loaded;

	private IContainer components;

	private WebBrowser webBrowser;

	private UltraProgressBar progressBar;

	private string _clmAppsFolder = "";

	private string _clmZippedFile = "";

	/// <summary>
	/// Gives the runner's view adapter access to the browser control.
	/// </summary>
	System.Windows.Forms.WebBrowser IClmView.WebBrowser => webBrowser;

	public ClmPresentationNewFRM()
	{
		InitializeComponent();
		InitializeComponents();
	}

	public override void InitializeForm(params object[] parameters)
	{
		ExtractFormParameters(parameters);
		WinApplicationHelper.SetBrowserEmulationMode(webBrowser.Version.Major);
		LoadData();
	}

	private void InitializeComponents()
	{
		if (!base.IsDesignMode)
		{
			base.WindowState = FormWindowState.Maximized;
			webBrowser.AllowWebBrowserDrop = false;
			webBrowser.IsWebBrowserContextMenuEnabled = false;
			webBrowser.WebBrowserShortcutsEnabled = false;
			webBrowser.ScriptErrorsSuppressed = true;
			Text = LocalizationHelper.Instance.getResString(this, "ClmPresentationFRM_frmCaption", Text);
		}
	}

	private void ExtractFormParameters(object[] parameters)
	{
		IEnumerable<object> enumerable = parameters;
		foreach (object item in enumerable ?? Enumerable.Empty<object>())
		{
			if (item == null)
			{
				continue;
			}
			if (item is StdQuestionaireBO qnr)
			{
				_qnr = qnr;
			}
			else if (item is ActivityBO act)
			{
				_act = act;
			}
		}
	}

	private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
	{
		if (!_loaded)
		{
			// The bridge script is injected before Run, and _loaded keeps repeated completions
			// from doing either again.
			InjectJavaScriptBridge();
			Runner.Run();
			_loaded = true;
		}
	}

	private void LoadData()
	{
		// The questionnaire id is used as the presentation id.
		downloadCLM(_qnr.Values.Id);
	}

	private void downloadCLM(Guid clmId)
	{
		_pres = new PresentationVO();
		ClmServerProxy clmServerProxy = new ClmServerProxy();
		ClmAppDto clm = clmServerProxy.GetClm(clmId);
		_pres.Id = clm.ClmPresentationId;
		_pres.Manifest = clm.Manifest;
		_manifest = clm.ManifestDto;
		_pres.CRC = clm.CRC;
		string clmAppsFolder = ClmModel.GetClmFolder(_pres.Id, out var crc);
		_clmAppsFolder = clmAppsFolder;
		// An equal CRC reuses the local folder without downloading.
		if (crc != _pres.CRC)
		{
			((Control)(object)progressBar).Visible = true;
			Uri uri = new Uri(clmServerProxy.GetClmUrl(_pres.Id));
			// The package is saved under the URL's last segment, so .../files/pkg.zip becomes
			// pkg.zip in the apps folder.
			_clmZippedFile = Path.Combine(_clmAppsFolder, uri.Segments[uri.Segments.Length - 1]);
			System.Net.WebClient webClient = new System.Net.WebClient();
			webClient.DownloadFileCompleted += download_Completed;
			webClient.DownloadProgressChanged += download_ProgressChanged;
			webClient.DownloadFileAsync(uri, _clmZippedFile);
		}
		else
		{
			processData();
		}
	}

	private void download_ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		progressBar.Value = e.ProgressPercentage;
	}

	private void download_Completed(object sender, AsyncCompletedEventArgs e)
	{
		// On error or cancellation the bar is hidden and no runner is built, so no page is ever
		// loaded; only an actual error is shown.
		if (e.Error != null || e.Cancelled)
		{
			((Control)(object)progressBar).Visible = false;
			if (e.Error != null)
			{
				AppSession.showErrorMessage(e.Error);
			}
			return;
		}
		// Decompression is treated as required when the manifest or its Compressed flag is
		// missing.
		CompressedContentHelper.Decompress(_clmZippedFile, _clmAppsFolder, _manifest?.Compressed ?? true);
		((Control)(object)progressBar).Visible = false;
		processData();
	}

	private void processData()
	{
		string file = _pres.Id.ToString();
		string manifest = _pres.Manifest;
		IClmFactory clmFactory = new ClmFactory();
		Runner = clmFactory.GetRunner(file, manifest, _clmAppsFolder);
		ClmContext clmContext = new ClmContext();
		clmContext.Add("qnr", _qnr);
		clmContext.Add("act", _act);
		Runner.Config.Type = "qnr";
		// The page type "qnr" is set before initialization, and the completion callback does
		// nothing.
		Runner.Initialize(clmContext, delegate
		{
		});
		// CloseView is passed to the adapter so the presentation can end the form.
		Runner.ClmView = new WebViewAdapter(this, CloseView);
		Runner.Config.Type = "qnr";
		if (Runner != null)
		{
			webBrowser.Navigate(Runner.Config.Url);
		}
	}

	private void InjectJavaScriptBridge()
	{
		HtmlDocument document = webBrowser.Document;
		// Uses the first head element and sets the script through its text attribute.
		HtmlElement htmlElement = document.GetElementsByTagName("head")[0];
		HtmlElement htmlElement2 = document.CreateElement("script");
		htmlElement2.SetAttribute("text", JsBridge.Script);
		htmlElement.AppendChild(htmlElement2);
	}

	public void CloseView()
	{
		Close();
		// The form closes before the finished event is raised.
		_qnr.OnClmFinishedChanged(new StdQuestionaireBO.ClmFinishedEventArgs());
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		webBrowser = new System.Windows.Forms.WebBrowser();
		progressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
		SuspendLayout();
		webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
		webBrowser.Location = new System.Drawing.Point(0, 0);
		webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
		webBrowser.Name = "webBrowser";
		webBrowser.Size = new System.Drawing.Size(694, 433);
		webBrowser.TabIndex = 0;
		webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
		progressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		progressBar.Location = new System.Drawing.Point(260, 189);
		progressBar.Name = "progressBar";
		progressBar.Size = new System.Drawing.Size(200, 30);
		progressBar.TabIndex = 1;
		progressBar.Text = "[Formatted]";
		progressBar.Visible = false;
		base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(694, 433);
		base.Controls.Add(progressBar);
		base.Controls.Add(webBrowser);
		base.Name = "ClmPresentationNewFRM";
		Text = "Clm Presentation";
		ResumeLayout(false);
	}
}
