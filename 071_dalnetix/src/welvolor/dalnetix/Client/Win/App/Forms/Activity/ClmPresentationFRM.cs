/*
 * Hosts a local HTML presentation in an embedded browser and exchanges data with its scripts in
 * both directions. Once the page has loaded, the form reads a template id from the page. It then
 * sends the page JSON with that template's products, the distributors active on the activity's
 * schedule date, and the institution name. When the page calls FinishCLM, the returned answers are
 * written into matching questionnaire questions and a transfer order is built and saved if any
 * product amount is nonzero. The form then closes and tells the questionnaire it finished. The
 * page-load handler and the callback both read the questionnaire and activity that InitializeForm
 * extracts.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Windows.Forms;
using Newtonsoft.Json;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Core.Values.Warehouse;
using Dalnetix.Shared;

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity;

public class ClmPresentationFRM : AppBaseForm
{
	private StdQuestionaireBO? _qnr;

	private ActivityBO? _act;

	/// <summary>
	/// Filled from the page's getClmValues result and left as Guid.Empty when the page returns
	/// nothing parseable.
	/// </summary>
	private Guid _templateId;

	/// <summary>
	/// Set once the template id has been read and values sent, so later DocumentCompleted events do
	/// not resend them.
	/// </summary>
	private bool _loaded;

	private IContainer components;

	private WebBrowser webBrowser;

	public ClmPresentationFRM()
	{
		InitializeComponent();
		InitializeComponents();
	}

	public override void InitializeForm(params object[] parameters)
	{
		ExtractFormParameters(parameters);
		WinApplicationHelper.SetBrowserEmulationMode(webBrowser.Version.Major);
	}

	/// <summary>
	/// Page script reaches this through ObjectForScripting, which needs the COM-visible attribute.
	/// The value in d.data must be a JSON string, and the form closes before the questionnaire's
	/// finished event is raised.
	/// </summary>
	[ComVisible(true)]
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public void FinishCLM(dynamic d)
	{
		ClmDataDemo data = JsonConvert.DeserializeObject<ClmDataDemo>((string)d.data);
		ProcessClmData(data);
		Close();
		_qnr.OnClmFinishedChanged(new StdQuestionaireBO.ClmFinishedEventArgs());
	}

	private void ProcessClmData(ClmDataDemo data)
	{
		SaveClmQuestionAnswers(data.QuestionsAnswers);
		SaveClmTO(data.TransferOrder);
	}

	private void SaveClmTO(ClmDataDemo.Order order)
	{
		// Nothing is saved when the product list is null or empty, or when every amount is zero;
		// amounts [0, 3] would go on to build an order.
		if (order.Products == null || order.Products.Count == 0 || order.Products.All((ClmDataDemo.ProductInfo q) => q.Amount == 0))
		{
			return;
		}
		TOtemplateInstanceBO tOtemplateInstanceBO = CreateOrder(order);
		if (tOtemplateInstanceBO != null)
		{
			try
			{
				// A failed save with messages joins them, each followed by a newline, so ["A",
				// "B"] shows as "A\nB\n".
				if (!tOtemplateInstanceBO.SaveWithItems(useWh: false, null, AppSession.Instance.DataOwnerUser.Values, out var errorMessages) && errorMessages != null)
				{
					AppMessageBox.Show(errorMessages.Aggregate(string.Empty, (string agg, string next) => agg + next + "\n"), SharedStringsHelper.Text("TO_Validation_Errors", "Errors"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			catch (ArgumentOutOfRangeException ex)
			{
				// Only an out-of-range error for the parameter "product" is shown as out of stock;
				// any other is rethrown.
				if (ex.ParamName != "product")
				{
					throw;
				}
				ProductVO productVO = ex.ActualValue as ProductVO;
				// Uses the product carried in ActualValue, with an empty name if it is not a
				// ProductVO.
				string text = ((productVO == null) ? string.Empty : productVO.ProductName);
				StyledMessageBoxFRM.Show(Text, string.Format(SharedStringsHelper.Text("SelectedProductIsNotInStock"), text), StyledMessageBoxFRM.StyledMessageBoxButton.Ok, StyledMessageBoxFRM.StyledMessageBoxImage.Denied);
			}
		}
	}

	private TOtemplateInstanceBO? CreateOrder(ClmDataDemo.Order order)
	{
		// An order is built only when both template and distributor ids are set and the activity
		// is an institution visit; otherwise null is returned and SaveClmTO saves nothing.
		if (order.TransferOrderTemplateId != Guid.Empty && !(order.DistributorId == Guid.Empty) && _act.IsInstitutionVisit)
		{
			TOtemplateInstanceBO tOtemplateInstanceBO = new TOtemplateInstanceBO(new TOtemplateInstanceVO());
			TOtemplateBO tOtemplateBO = new TOtemplateBO(new TOtemplateVO(order.TransferOrderTemplateId));
			// The template is loaded before its values are attached to the new instance.
			tOtemplateBO.ensureLoaded();
			tOtemplateInstanceBO.Values.TOtemplate = tOtemplateBO.Values;
			tOtemplateInstanceBO.Values.Institution = new InstitutionVO(_act.getInstitutionValues().Values.Id);
			// New orders start in the state whose sort number is 0.
			tOtemplateInstanceBO.Values.State = TOtemplateInstanceStateTypeSL.Instance.getItemBySortNo(0);
			tOtemplateInstanceBO.Values.Distributor = new DistributorVO(order.DistributorId);
			tOtemplateInstanceBO.Values.Owner = AppSession.Instance.DataOwnerUser.Values;
			tOtemplateInstanceBO.Values.Date = _act.Values.ScheduleDay.Date;
			tOtemplateInstanceBO.Values.Pharmacist = order.PharmacistName;
			// Loads every product row the template offers for this institution, date and
			// distributor; the page's products are then matched onto these rows.
			tOtemplateInstanceBO.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(tOtemplateInstanceBO.Values, _act.Values.ScheduleDay.Date, pHighlightTopProducts: false, 0, tOtemplateInstanceBO.Values.Institution, 0, null, tOtemplateInstanceBO.Values.Promoted, tOtemplateInstanceBO.Values.Distributor, null, null, true);
			tOtemplateInstanceBO.TOvaluesPresents = new List<TOValueVO>();
			tOtemplateInstanceBO.TOvaluesDiscounts = new List<TOValueVO>();
			foreach (ClmDataDemo.ProductInfo product in order.Products)
			{
				// A page product whose TOItemId matches no row is ignored.
				TOValueVO tOValueVO = tOtemplateInstanceBO.TOvaluesProducts.FirstOrDefault((TOValueVO q) => ((BaseVO)q.TOitem).Id == product.TOItemId);
				if (tOValueVO != null)
				{
					tOValueVO.Value = product.Amount;
					tOValueVO.Price = product.Price;
					tOValueVO.Discount = product.Discount;
					((BaseVO)tOValueVO).SetDirty();
				}
			}
			return tOtemplateInstanceBO;
		}
		return null;
	}

	private void SaveClmQuestionAnswers(List<ClmDataDemo.QuestionAnswer> list)
	{
		if (list == null || list.Count == 0)
		{
			return;
		}
		foreach (ClmDataDemo.QuestionAnswer item in list)
		{
			if (string.IsNullOrEmpty(item.Key) || item.Value == null)
			{
				continue;
			}
			// Every question whose ClmQuestionId equals the key receives the value, so one key may
			// fill several questions or none.
			foreach (StdQuestionBO question in from q in _qnr.Questions.Cast<StdQuestionBO>()
				where q.Values.ClmQuestionId == item.Key
				select q)
			{
				if (question == null)
				{
					continue;
				}
				// For dropdowns the first answer whose text matches the value ignoring case is
				// selected, so "yes" selects "Yes"; with no match the selection is left unchanged.
				if (question.Values.Type == StdQuestionVO.StdQuestionType.Dropdown)
				{
					StdAnswerVO[] array = (StdAnswerVO[])question.Values.Answers.ToArray(typeof(StdAnswerVO));
					for (int i = 0; i < array.Length; i++)
					{
						if (array[i].Text.Equals(item.Value.ToString(), StringComparison.OrdinalIgnoreCase))
						{
							question.SelectedAnswer = new StdAnswerBO(array[i]);
							break;
						}
					}
					continue;
				}
				// Other question types store the raw value against the question's first answer.
				StdAnswerVO stdAnswerVO = (StdAnswerVO)question.Values.Answers[0];
				_qnr.setQuestionAnswerValue(question, new StdAnswerBO(stdAnswerVO), item.Value);
			}
		}
	}

	private void InitializeComponents()
	{
		if (!base.IsDesignMode)
		{
			// The page is loaded from htmlContent/clm/index.html beside the executing assembly.
			string text = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "htmlContent", "clm", "index.html");
			base.WindowState = FormWindowState.Maximized;
			webBrowser.Navigate(text);
			webBrowser.AllowWebBrowserDrop = false;
			webBrowser.IsWebBrowserContextMenuEnabled = false;
			webBrowser.WebBrowserShortcutsEnabled = false;
			// Exposes this form to page script so the page can call FinishCLM.
			webBrowser.ObjectForScripting = this;
			webBrowser.ScriptErrorsSuppressed = true;
			Text = LocalizationHelper.Instance.getResString(this, "ClmPresentationFRM_frmCaption", Text);
		}
	}

	private void ExtractFormParameters(object[] parameters)
	{
		IEnumerable<object> enumerable = parameters;
		// A null parameters array is treated as empty, and a later parameter of the same type
		// replaces an earlier one.
		foreach (object item in enumerable ?? Enumerable.Empty<object>())
		{
			if (item == null)
			{
				continue;
			}
			if (item is StdQuestionaireBO)
			{
				_qnr = item as StdQuestionaireBO;
			}
			else if (item is ActivityBO)
			{
				_act = item as ActivityBO;
			}
		}
	}

	private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
	{
		if (!_loaded)
		{
			GetClmDefaultValues();
			// With no template id an error is shown and _loaded stays false, so a later completion
			// tries again.
			if (_templateId == Guid.Empty)
			{
				AppSession.showErrorMessage(new Exception("Template id is null."));
			}
			else
			{
				SetClmValues();
				_loaded = true;
			}
		}
	}

	private void SetClmValues()
	{
		string toScript = JsonConvert.SerializeObject(CreateClmParams());
		// The parameters go to the page's setClmValues as a single JSON string argument.
		webBrowser.Document.InvokeScript("setClmValues", new object[1] { toScript });
	}

	private void GetClmDefaultValues()
	{
		object obj = webBrowser.Document.InvokeScript("getClmValues");
		if (obj != null)
		{
			// A failed parse leaves _templateId as Guid.Empty, which the load handler reports.
			Guid.TryParse(obj.ToString(), out _templateId);
		}
	}

	private ClmDataDemo CreateClmParams()
	{
		// A throwaway instance is used only to list the template's product rows for the schedule
		// date.
		TOtemplateInstanceBO tOtemplateInstanceBO = new TOtemplateInstanceBO(new TOtemplateInstanceVO());
		TOtemplateBO tOtemplateBO = new TOtemplateBO(new TOtemplateVO(_templateId));
		tOtemplateBO.ensureLoaded();
		tOtemplateInstanceBO.Values.TOtemplate = tOtemplateBO.Values;
		tOtemplateInstanceBO.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(tOtemplateInstanceBO.Values, _act.Values.ScheduleDay.Date);
		List<ClmDataDemo.ProductInfo> list = new List<ClmDataDemo.ProductInfo>();
		foreach (TOValueVO tOvaluesProduct in tOtemplateInstanceBO.TOvaluesProducts)
		{
			ClmDataDemo.ProductInfo item = new ClmDataDemo.ProductInfo
			{
				ProductId = ((BaseVO)tOvaluesProduct.Product).Id,
				ProductName = tOvaluesProduct.Product.ProductName,
				TOItemId = ((BaseVO)tOvaluesProduct.TOitem).Id,
				Price = tOvaluesProduct.TOitem.Price ?? decimal.Zero,
				DefaultDiscount = tOvaluesProduct.TOitem.DefaultDiscount ?? decimal.Zero,
				MaximalDiscount = tOvaluesProduct.TOitem.MaximalDiscount ?? decimal.Zero
			};
			list.Add(item);
		}
		// Distributors are those active for transfer orders on the activity's schedule date.
		IEnumerable<DistributorVO> activeListForTransferOrders = DistributorSL.Instance.GetActiveListForTransferOrders(_act.Values.ScheduleDay.Date);
		List<ClmDataDemo.ListItem> list2 = new List<ClmDataDemo.ListItem>();
		foreach (DistributorVO item2 in activeListForTransferOrders)
		{
			list2.Add(new ClmDataDemo.ListItem
			{
				Id = ((BaseVO)item2).Id,
				Name = item2.Name
			});
		}
		// Only products, distributors and institution name are filled; the page supplies the
		// remaining order fields when it returns.
		return new ClmDataDemo
		{
			TransferOrder = new ClmDataDemo.Order
			{
				Products = list
			},
			Distributors = list2,
			InstitutionName = _act.getInstitutionValues().Values.PrintName
		};
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Wires DocumentCompleted, which drives the template-id handshake after navigation.
	/// </summary>
	private void InitializeComponent()
	{
		webBrowser = new System.Windows.Forms.WebBrowser();
		SuspendLayout();
		webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
		webBrowser.Location = new System.Drawing.Point(0, 0);
		webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
		webBrowser.Name = "webBrowser";
		webBrowser.Size = new System.Drawing.Size(694, 433);
		webBrowser.TabIndex = 0;
		webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
		base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(694, 433);
		base.Controls.Add(webBrowser);
		base.Name = "ClmPresentationFRM";
		Text = "Clm Presentation";
		ResumeLayout(false);
	}
}
