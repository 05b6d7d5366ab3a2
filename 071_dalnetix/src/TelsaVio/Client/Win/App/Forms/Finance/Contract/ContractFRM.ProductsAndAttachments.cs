namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using TelsaVio.Core.Values;
    using TelsaVio.Core.Values.Finance.Contract;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinToolbars;
    using dalnetix.Client.Win.SharedStrings.Resources;
    using System.Collections.Generic;
    using welvolor.dalnetix.Core.Objects.Finance.Contract;
    using welvolor.dalnetix.Core.Values.Finance.Contract;
    using welvolor.dalnetix.Core.Values.Trials;
    using Seltevan.Common.Utils;
    using System.Collections;
    using TelsaVio.Client.Win.Base.Controls;
    using welvolor.dalnetix.Client.Win.App.Controls;
    using TelsaVio.Core.Objects.Finance.Contract;
    using welvolor.dalnetix.Core.Values;
    using System.Linq;
    using Infragistics.Win.UltraWinGrid;
    using Dalnetix.Consulting.Business;
    using TelsaVio.Client.Win.Base.Services;
    using TelsaVio.Core.Objects;
    using Dalnetix.Common.Service.Contract;
    using Dalnetix.Common.Service.Contract.Dto;
    using Dalnetix.Common.Service.Contract.ET;
    using Dalnetix.EnumerationTables;
    using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
    using welvolor.dalnetix.Client.Win.Base.Forms;
    using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;
    using System.Linq.Expressions;
    using welvolor.dalnetix.Core.Objects.Warehouse;
    using Serilog;
    using Dalnetix.Contract.Service.Contract.Dto;

    /// <summary>
    /// Form representing the edit screen for a contract.
    /// </summary>
    public partial class ContractFRM : AppBaseForm, welvolor.dalnetix.Client.Win.Base.Services.IObjectSelector
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ContractFRM>();

        private class ImportRow
        {
            public ImportRow(object value, string key, string label, string name, string type)
            {
                Value = value;
                Key = key;
                Label = label;
                Name = name;
                Type = type;
            }

            public object Value { get; set; }
            public string Key { get; set; }
            public string Label { get; set; }
            public string Name { get; set; }
            public string Type { get; set; }
            public string StringValue
            {
                get
                {
                    // A null value yields null rather than an empty string, so callers can tell
                    // "no value" from "empty value".
                    if (Value == null) return null;

                    if (Type == "double")
                    {
                        double d;

                        // Culture-dependent parse is tried first, so a value typed in the user's
                        // locale wins; the invariant parse is the fallback. The output is always
                        // invariant, so "1,5" under a comma-decimal culture becomes "1.5".
                        if (double.TryParse(Value.ToString(), out d) || double.TryParse(Value.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d))
                            return d.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (Type == "date" || Type == "datetime")
                    {
                        DateTime date;

                        // Same order as for doubles. The output keeps minutes but drops seconds,
                        // so 2024-03-05 14:07:59 becomes "2024-03-05 14:07".
                        if (DateTime.TryParse(Value.ToString(), out date) || DateTime.TryParse(Value.ToString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
                            return date.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // Unknown types, and values of a known type that failed both parses, fall
                    // through to the raw ToString text.
                    return Value.ToString();
                }
            }

        }

#if CONTRACTFRM_SHORT_CONTROLCOFIELD_REPEAT
        // A repeat of ControlCoField in ContractFRM.ControlCoField.cs (the fuller copy, which is built): the
        // same fields and the Ctrl property; left out of the build.
        /// <summary>
        /// control a jeho field value
        /// </summary>
        private partial class ControlCoField
        {
            private Control _ctrl;                          // instancia UI controlu
            private Control _ctrlLabel;                     //instancia label controlu
            private CoFieldValueVO _fieldValue;             // hodnota priradena k controlu
            private System.Windows.Forms.TableLayoutPanel _tlp;//tabulka 2 riadky x1 stlpec
            
            //box v ramci ktoreho sa nachadza
            private CoGroupboxVisibilityVO _grpBox;

            public Control Ctrl { get => _ctrl; set => _ctrl = value; }
        }
#endif

        private void cmbParent_Leave(object sender, EventArgs e)
        {
                // Runs on focus loss rather than on selection, so the check fires once the user
                // leaves the combo. Plain typed text with no matching ContractVO is ignored and
                // leaves the current parent unchanged.
                if (cmbParent.SelectedItem != null && cmbParent.SelectedItem.ListObject is ContractVO)
                {
                    var selected = cmbParent.SelectedItem.ListObject is ContractVO ? (cmbParent.SelectedItem.ListObject as ContractVO) : null;

                    List <string> fieldKeysWithTargetsFromDatabase;
                    List<ContractBO.TargetFromDatabaseInfo> targetsFromDatabase;

                    // When the parent's supplier does not fit, the out lists explain why. An empty
                    // target label means no targets are configured at all, which gets its own
                    // message. Either way the parent is not assigned.
                    if (ContractBO.checkParentContractSupplierForThisContract(_contract.Values, selected, MS, AppSession.Instance.DataOwnerUser.Roles, out fieldKeysWithTargetsFromDatabase, out targetsFromDatabase) == false)
                    {
                        var fieldsToTargetCommaText = string.Join(';', welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists.COFieldSL.Instance.List.Where(f => fieldKeysWithTargetsFromDatabase.Any(k => k == f.Key)).Select(f => f.DisplayName));
                        var targetsCommaText = ContractBO.CreateLabelFromTargetFromDatabaseList(targetsFromDatabase);
                        if (string.IsNullOrEmpty(targetsCommaText))
                        {
                            StyledMessageBoxFRM.Show(dalnetix.Client.Win.SharedStrings.Resources.Strings.Error_frmCaption
                                , string.Format(dalnetix.Client.Win.SharedStrings.Resources.Strings.errMsgParentContractNotAvailableTargetsFromDatabaseNotSet, fieldsToTargetCommaText)
                                , StyledMessageBoxFRM.StyledMessageBoxButton.Ok
                                , StyledMessageBoxFRM.StyledMessageBoxImage.Denied);
                            return;
                        }
                        StyledMessageBoxFRM.Show(dalnetix.Client.Win.SharedStrings.Resources.Strings.Error_frmCaption
                                , string.Format(dalnetix.Client.Win.SharedStrings.Resources.Strings.errMsgParenContractNotAvailableSupplierNotAmongTargetsFromDatabase, fieldsToTargetCommaText, targetsCommaText)
                                , StyledMessageBoxFRM.StyledMessageBoxButton.Ok
                                , StyledMessageBoxFRM.StyledMessageBoxImage.Denied);
                            return;
                    }

                    // Assignment, stopping the search timer and marking dirty happen only after
                    // the supplier check passed. Stopping the timer keeps a pending tick from
                    // replacing the data source of the chosen item.
                    _contract.Values.ParentContract = selected;
                    timParentContract.Enabled = false;
                    _contract.Values.SetDirty();
                }
        }

        private void timParentContract_Tick(object sender, EventArgs e)
        {
            // The parent search runs only from four typed characters on, so short input does not
            // trigger a broad server query. The timer keeps running until that length is reached.
            if (cmbParent.Text.ToString().Length >= 4)
            {
                string userText = cmbParent.Text.ToString();
                // Passed by ref because ListParentContracts may choose a different display member
                // for the returned list. It must be applied after the DataSource is set.
                var displayMember = "NumberAndTypeAndState";
                cmbParent.DataSource = ContractBO.ListParentContracts(_contract
                    , MS
                    , userText
                    , out displayMember);
                cmbParent.DisplayMember = displayMember;
                timParentContract.Enabled = false;
            }
        }

        private void btnRemoveQuest_Click(object sender, EventArgs e)
        {
            if (grdTrialQuest.ActiveRow == null)
                return;
            // Matching is by the result's Id taken from the active row's "Result" cell, so the
            // cell value must be a ResultVO.
            var result = _contract.TrialQuestionairesForDisplay.FirstOrDefault(p => p.Result.Id == ((ResultVO)grdTrialQuest.ActiveRow.Cells["Result"].Value).Id);
            if (result != null)
            {
                // The questionnaire is not removed from the list. It is marked not involved and
                // flagged for delete, so the save can delete it. The grid is then rebound to show
                // only involved items.
                result.Involved = false;
                result.Result.ContractTrialResult.IsForDelete = true;
                result.Result.SetDirty();
                grdTrialQuest.DataSource = _contract.TrialQuestionairesForDisplay.Where(p => p.Involved == true).ToList();
            }
        }
        private void PopulateComboManufacturer()
        {
            if (_contract.Values.Type == null)
                return;

            var manufacturers = this._contract.GetManufacturersForContrtactType();

            lstManufacturer.Items.Clear();

            // A null manufacturer list is treated as empty, which leaves the list cleared.
            foreach (var man in manufacturers ?? Enumerable.Empty<ManufacturerVO>())
            {
                lstManufacturer.Items.Add(man.Id, man.Name);
            }
            // The manufacturer is selected after the items are filled, because the selection looks
            // for a matching item in the list.
            SelectContractManufacturer();
        }

        private void PopulateComboProductsForManufacturer(ManufacturerVO manVo)
        {
            var products = PortfolioService.Instance.GetProducsForManufacturer(manVo, this._contract.Values.Type);
            lstCoProduct.Items.Clear();

            lstCoProduct.DataSource = products;
            lstCoProduct.DisplayMember = "ProductName";


            SelectContractProduct();
        }

        private void lstManufacturer_ValueChanged(object sender, System.EventArgs e)
        {
            // A Guid is parsed from the selected item's value, so nothing is done without a
            // selection. The null check below can never be true for a newly created object.
            if (lstManufacturer.SelectedItem == null)
                return;
            var manVo = new ManufacturerVO(Guid.Parse(lstManufacturer.SelectedItem.DataValue.ToString()));
            if (manVo == null)
                return;

            PopulateComboProductsForManufacturer(manVo);

            LoadPrintTemplates(manVo);
        }

        private void lstCoProduct_ValueChanged(object sender, System.EventArgs e)
        {
            // we handle ValueChanged event, because user could have changed the product via the combobox that is shown before displaying the modal window
            var product = lstCoProduct.SelectedItem != null ? lstCoProduct.SelectedItem.ListObject as ProductVO : null;

            if (product != null)
            {
                // The contract is marked dirty only when the product actually differs by Id.
                // Re-selecting the same product, or clearing it, does not mark it dirty.
                if (_contract.Values.Product == null || (_contract.Values.Product != null && product.Id != _contract.Values.Product.Id))
                {
                    _contract.Values.SetDirty();
                }
            }

            // Runs even when product is null, so clearing the selection also clears the contract's
            // product.
            this.Contract.Product = product;
        }

        private void cmbRep_ValueChanged(object sender, System.EventArgs e)
        {
            // Skips the first ValueChanged, so filling the rep combo while loading does not change
            // the owner or mark the contract dirty.
            if (firstRun)
            {
                firstRun = false;
                return;
            }

            _contract.Values.Owner = (UserVO)cmbRep.SelectedItem.DataValue;

            _contract.Values.SetDirty();

            HandleRepOrCustomerChange();
        }

        /// <summary>
        /// Warns when the rep has no geo unit in common with the supplier. Without a supplier there
        /// is nothing to compare. For an institution, its address geo unit is used; for a person,
        /// the geo units of all their workplaces.
        /// </summary>
        void HandleRepOrCustomerChange()
        {
            if (_contract.Values.BeSupplier == null)
                return;

            var repId = ((UserVO)cmbRep.SelectedItem.DataValue).Person.Id;
            var geoRep = UserGeoUnits.ET[repId];
            var repGeoUnits = geoRep.Select(g => g.Id).ToList();
            // Null means the supplier's geo unit could not be found. That case shows a separate
            // warning and skips the comparison.
            bool? isRepInSameGeoUnit = null;
            List<string> supplierGeoUnitNames = new List<string>();
            if (_contract.Values.BeSupplier is InstitutionVO inst)
            {
                var supplierGeoUnit = inst.Address?.GeoUnit;
                if(supplierGeoUnit != null)
                {
                    isRepInSameGeoUnit = repGeoUnits.Contains(supplierGeoUnit.Id);
                    supplierGeoUnitNames.Add(supplierGeoUnit.GeoUnitName);
                }
            }
            else if (_contract.Values.BeSupplier is PersonVO doc)
            {
                var userPerson = new PersonBO(doc);
                var workPlaces = userPerson.ListAllWorkplaces(false);
                // Every workplace is assumed to have an address with a geo unit. A person with no
                // workplaces gives an empty list, so the result is false and the names list stays
                // empty.
                var gynGeoUnits = workPlaces.Select(x => x.Address.GeoUnit.Id).Distinct().ToList();

                isRepInSameGeoUnit = gynGeoUnits.Any(g => repGeoUnits.Contains(g));
                if(!isRepInSameGeoUnit.Value)
                {
                    // Names are collected only on a mismatch, since the message below is shown
                    // only then.
                    supplierGeoUnitNames.AddRange(gynGeoUnits.Select(id => ((ObjectWithIdEnumerationTable<GeoUnits, GeoUnitDto>)AbstractEnumerationTable<GeoUnits, GeoUnitDto>.ET)[id].Name));
                }
            }

            if(isRepInSameGeoUnit.HasValue)
            {
                if (isRepInSameGeoUnit.Value)
                    return;
            }
            else
            {
                //nedokazal som urcit zakaznikovu geo udit, preskocim test
                AppMessageBox.Show(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgCustomerGeoNotDetermined, dalnetix.Client.Win.SharedStrings.Resources.Strings.capWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Names are sorted and joined as bullet lines. The first bullet's prefix is expected
            // to come from the resource string.
            var geoUnitNamesCommaSep = string.Join("\n - ", supplierGeoUnitNames.OrderBy(g => g));
            AppMessageBox.Show(string.Format(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgRepNotInSameGeoUnit, geoUnitNamesCommaSep), dalnetix.Client.Win.SharedStrings.Resources.Strings.capWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void SelectContractProduct()
        {
            if (this.Contract.Product == null)
                return;

            // Items are matched by product Id, not by reference, because the list is built from
            // new objects. If there is no match, the first item is selected.
            foreach (ValueListItem item in lstCoProduct.Items)
            {
                ProductVO product = (ProductVO)item.ListObject;
                if (product.Id.Equals(this.Contract.Product.Id))
                {
                    lstCoProduct.SelectedItem = item;
                    return;
                }
            }
            lstCoProduct.SelectedIndex = 0;
        }

        private void SelectContractManufacturer()
        {
            // The manufacturer is derived from the current product, so without a product the
            // selection stays as it is. If no item matches, the first manufacturer is selected.
            if (this.Contract.Product == null)
                return;

            var man = PortfolioService.Instance.GetProductManufacturer(this.Contract.Product.Id);

            if (man == null)
                return;

            foreach (ValueListItem item in lstManufacturer.Items)
            {
                if (((Guid)item.DataValue).Equals(man.Id))
                {
                    lstManufacturer.SelectedItem = item;
                    return;
                }
            }
            lstManufacturer.SelectedIndex = 0;
        }

        /// <summary>
        /// Obnoví zobrazenie počtu pripojených súborov
        /// </summary>
        private void RefreshNumberOfAttachments(int count)
        {
            // The base caption is reread from resources each time, so the count suffix does not
            // pile up, for example "Attachments (3)" instead of "Attachments (2) (3)".
            tabMain.Tabs["tabAttachment"].Text =
                LocalizationHelper.Instance.getResString(this, "tabAttachment", tabMain.Tabs["tabAttachment"].Text) +
                " (" + count.ToString() + ")";
        }

        private void RefreshAttachments()
        {
            attachmentCTRL1.RefreshData();
            RefreshNumberOfAttachments(attachmentCTRL1.AttachmentsWithoutForDelete.Count());
        }

        /// <summary>
        /// Loads the attachments into the attachment-tab. Is also responsible for setting the rights of the attachment-control.
        /// </summary>
        private void LoadAttachment(List<RoleVO> availableRights)
        {
            // The flag makes the count-changed handler ignore the change caused by loading, so
            // loading alone does not request a save. It must be reset after the assignment.
            _loadingAttachments = true;
            var attachments = CoAttachmentBO.ListForContract(this.Contract).Select((a) => a.ToAttachmentRow()).ToList();
            // Delete rights follow edit rights; there is no separate delete right.
            var canEdit = availableRights.Find((r) => r.Definition.ActionType == ActionType.EditAttachments) != null;
            attachmentCTRL1.CanEdit = canEdit;
            attachmentCTRL1.CanDelete = canEdit;
            attachmentCTRL1.Attachments = attachments;
            _loadingAttachments = false;
        }

        private void AttachmentCTRL1_AttachmentsCountChanged(object sender, EventArgs e)
        {
            // Only user-made count changes request a save, but the tab count is always refreshed.
            if (!_loadingAttachments)
                _attachmentSaveDemanded = true;
            RefreshNumberOfAttachments(attachmentCTRL1.AttachmentsWithoutForDelete.Count());
        }

        private void AttachmentCTRL1_BinaryDataChanged(object sender, AttachmentCTRL.AttachmentEventArgs e)
        {
            _attachmentSaveDemanded = true;
        }

        private void AttachmentCTRL1_DeleteRequired(object sender, AttachmentCTRL.AttachmentEventArgs e)
        {
            _attachmentSaveDemanded = true;
        }

        /// <summary>
        /// Signs the selected PDF attachment with a certificate the user picks in the certificate
        /// selector (from the certificate store, or a certificate file and its password). The signed
        /// copy, under the same file name, replaces the attachment's data and is uploaded with the
        /// next attachment save.
        /// </summary>
        private async System.Threading.Tasks.Task SignAttachment()
        {
            var row = attachmentCTRL1.SelectedAttachmentRow;
            if (row == null)
            {
                return;
            }
            if (!string.Equals(System.IO.Path.GetExtension(row.FileName), ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                AppMessageBox.Show(LocalizeKey("msgSignOnlyPdf", "Only PDF attachments can be signed."), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            try
            {
                // A new or changed attachment is still a local file; a stored one is downloaded first.
                string sourcePath = row.FilePath;
                if (!(row.IsNew || row.DataChanged) || string.IsNullOrEmpty(sourcePath) || !System.IO.File.Exists(sourcePath))
                {
                    sourcePath = await new welvolor.dalnetix.Client.Win.App.Services.UserProfileServices().DownloadBinaryDataAsync(
                        row.BinaryDataId, System.IO.Path.Combine(System.IO.Path.GetTempPath(), row.FileName));
                    if (sourcePath == null)
                    {
                        return;
                    }
                }

                var selector = new CertificateSelectorViewModel();
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.CertificateSelector, selector);
                System.Security.Cryptography.X509Certificates.X509Certificate2 certificate = null;
                if (selector.IsFileSource)
                {
                    if (string.IsNullOrEmpty(selector.CertificateFilePath))
                    {
                        return;
                    }
                    var passwordModel = new CertificatePasswordViewModel(selector.CertificateFilePath);
                    passwordModel.DisplayDialog(this);
                    if (passwordModel.ReturnObject is not string password)
                    {
                        return;
                    }
                    certificate = Dalnetix.Tools.Service.CertificateHelper.GetCertificateByFilePath(selector.CertificateFilePath, password);
                }
                else if (selector.SelectedCertificate != null)
                {
                    certificate = Dalnetix.Tools.Service.CertificateHelper.GetCertificateByThumbprint(selector.SelectedCertificate.Thumbprint);
                }
                if (certificate == null)
                {
                    return;
                }

                string signedFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                System.IO.Directory.CreateDirectory(signedFolder);
                string signedPath = System.IO.Path.Combine(signedFolder, row.FileName);
                using (var document = new Syncfusion.Pdf.Parsing.PdfLoadedDocument(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(sourcePath))))
                {
                    var signature = new Syncfusion.Pdf.Security.PdfSignature(document, document.Pages[0],
                        new Syncfusion.Pdf.Security.PdfCertificate(certificate), "DigitalSignature");
                    signature.Settings.CryptographicStandard = Syncfusion.Pdf.Security.CryptographicStandard.CADES;
                    signature.Settings.DigestAlgorithm = Syncfusion.Pdf.Security.DigestAlgorithm.SHA512;
                    using (var output = System.IO.File.Create(signedPath))
                    {
                        document.Save(output);
                    }
                    document.Close(true);
                }

                row.FilePath = signedPath;
                row.DataChanged = true;
                _attachmentSaveDemanded = true;
                attachmentCTRL1.RefreshData();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private async void tbmAttachment_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "tbData_AddAttachment":
                    attachmentCTRL1.BrowseForAttachments();
                    break;
                case "tbData_SignAttachment":
                    await SignAttachment();
                    break;
                case "tbData_RefreshAttachment":
                    LoadAttachment(GetRightsForSectionAndState());
                    break;
            }
        }

        private void AttachmentCTRL1_AfterBinaryDataUpdatedAtServer(object sender, AttachmentCTRL.AttachmentEventArgs e)
        {
            var attachment = e.AttachmentRow;
            // A new row gets a new attachment record linked to the uploaded binary. An existing
            // row with changed data only updates the name, and only that case writes change-log
            // entries.
            if (attachment.IsNew)
            {
                var newAttachment = new CoAttachmentVO()
                {
                    BinaryDataId = attachment.BinaryDataId,
                    Contract = this.Contract,
                    Name = attachment.FileName
                };
                var originalBO = new CoAttachmentBO(newAttachment);
                originalBO.Save(AppSession.Instance.DataOwnerUser.Values);
            }
            else if (attachment.DataChanged)
            {
                // Editácia definície súboru
                var original = new CoAttachmentBO();
                if (original.find(attachment.AttachmentId))
                {
                    original.Values.Name = attachment.FileName;
                    original.Save(AppSession.Instance.DataOwnerUser.Values);
                    SaveAttachmentChanges(attachment, original);
                }
            }
        }

        private void SaveAttachmentChanges(AttachmentRow attachment, CoAttachmentBO attBo)
        {
            // Nothing is logged when there are no changes. Duplicate change texts are written
            // once, each as its own column entry under a single update record.
            if (attachment.Changes.Count > 0)
            {
                ChangeLogVO chng = new ChangeLogVO();
                chng.ChangeType = ChangeLogVO.ChngType.Update;
                chng.RecordId = attBo.Values.Id;
                chng.TableId = 3131;
                chng.ChangeDate = System.DateTime.Now;
                chng.CreatedDate = System.DateTime.Now;

                foreach (String p in attachment.Changes.Distinct())
                {
                    ChangeLogColumnVO col = new ChangeLogColumnVO();
                    col.ChangeLogVO = chng;
                    col.ChangeType = ChangeLogVO.ChngType.Update;
                    col.CurrentValue = p;
                    col.ColumnName = "CONTRACT_ATTACHMENT";
                    col.ChangeDate = System.DateTime.Now;
                    col.CreatedDate = System.DateTime.Now;
                    // The column list is created lazily on the first change, so a record with no
                    // changes never gets one.
                    if (chng.ChangedColumns == null)
                    {
                        chng.ChangedColumns = new List<ChangeLogColumnVO>();
                    }
                    chng.ChangedColumns.Add(col);

                }
                ChangeLogBO chngBO = new ChangeLogBO(chng);
                chngBO.Save(AppSession.Instance.DataOwnerUser.Values);
            }
        }

        private void AttachmentCTRL1_AfterBinaryDataDeletedAtServer(object sender, AttachmentCTRL.AttachmentEventArgs e)
        {
            var att = new CoAttachmentVO();
            // Only the Id is set, which is enough for the delete call to address the record.
            att.Id = e.AttachmentRow.AttachmentId;
            var bo = new CoAttachmentBO(att);
            bo.Delete(AppSession.Instance.DataOwnerUser.Values);
        }

        private void browsePerson_DialogCompletedExt(object sender, TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                // Each completion event is checked against this dialog's token, since other
                // dialogs share the same global handler.
                if (!e.Token.Equals(_browsePersonDL.Token))
                    return;
                _browsePersonDL.Parameters = e.Parameters;
                _browsePersonDL.DialogResult = e.DialogResult;
                if (e.DialogResult.Equals(DialogResult.OK))
                {
                    var calledParameters = (System.Collections.ArrayList)e.Parameters[0];
                    if (calledParameters != null)
                    {
                        if (calledParameters.Count > 0)
                        {
                            var doctor = calledParameters[0] as PersonBO;
                            if (doctor != null)
                            {
                                browsePersonWorker(doctor);
                                // The geo check runs only after the person is applied, because it
                                // reads the new supplier.
                                HandleRepOrCustomerChange();
                            }
                        }
                    }
                }
                // Unsubscribes only after the event with this token arrives. An exception before
                // this point leaves the handler attached.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browsePersonDL.EventExtHandler;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void browseInst_DialogCompletedExt(object sender, TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                if (!e.Token.Equals(_browseInstDL.Token))
                    return;
                _browseInstDL.Parameters = e.Parameters;
                _browseInstDL.DialogResult = e.DialogResult;
                if (e.DialogResult.Equals(DialogResult.OK))
                {
                    var calledParameters = (System.Collections.ArrayList)e.Parameters[0];
                    if (calledParameters != null)
                    {
                        if (calledParameters.Count > 0)
                        {
                            var inst = calledParameters[0] as InstitutionBO;
                            if (inst != null)
                            {
                                browseInstitutionWorker(inst);
                            }
                        }
                    }
                }
                // As with the person dialog, the handler is removed once this dialog's completion
                // has been handled.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseInstDL.EventExtHandler;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Vyberie nejaky target z financnych cielov a vrati ho
        /// ak nie je vybrany nic vrati null
        /// </summary>
        private ContractBO.TargetFromDatabaseInfo SelectTargetFromDatabase(string TargetIds)
        {
            var vm_grid = new PersInstSelectorGridViewModel(TargetIds);
            return vm_grid.DisplayDialog(dalnetix.Client.Win.SharedStrings.Resources.Strings.capChooseSupplierFromTargetsForThisProject);

        }

        public object ObjectSelectorValue
        {
            get
            {
                // Returns null when the contract or its values are not loaded.
                return _contract?.Values?.BeSupplier;
            }
        }

        private async void _stateMachineToolbar_StateShiftRequested(object sender, StateShiftRequestedEventArgs e)
        {
            await ExecuteFSMcommand(e.Shift);
        }

        private void _stateMachineToolbar_AfterToolDragEnd(object sender, welvolor.dalnetix.Client.Win.Base.Controls.ToolbarBase.ToolDragEventArgs e)
        {
            saveToolbarPositions(tbmMain);
        }

        private void _stateMachineToolbar_AfterCustomizeDialogClosed(object sender, EventArgs e)
        {
            saveToolbarPositions(tbmMain);
        }

        protected override void OnQuickCustomiserClose()
        {
            //quick-customiser v tomto prpade zmenil poziciu toolbaru tak ju ulozime
            saveToolbarPositions(tbmMain);
        }

        private void lblContractNumber_doubleClick(object sender, EventArgs e)
        {
            // Nothing is copied for a null or empty number, since SetText does not accept null or
            // empty text.
            if (string.IsNullOrEmpty(_contract.Values.DisplayNumber))
                return;
            Clipboard.SetText(_contract.Values.DisplayNumber);
        }
    }
}
