/*
 * A WinForms control that lists the notes attached to a person, institution or contract, with one
 * header and body control pair per note. LoadNotesAsync records the referenced object and hands
 * LoadNotes to AsyncHelper.RunAsync to fill _notes, optionally filtered by FilteredNoteTypes;
 * RefreshData then runs as the completion step. RefreshData rebuilds the note units and
 * resizeNoteControls stacks them newest first. The toolbar's New and Refresh tools lead to AddNew
 * and LoadNotesAsync. Clicking a header, or adding a note, opens the note editor through
 * GuiRequestor, and a token matches the editor's completion callback to the current request.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using System.ComponentModel;
using TelsaVio.Client.Win.Base.Services;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Contract.Service.Contract;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Shared;

namespace TelsaVio.Client.Win.App.Controls.Listers;

public class NoteListerCTRL : AppBaseUserControl
{
    /// <summary>
    /// Server-side order passed to the search service. The displayed order is set separately by
    /// resizeNoteControls, which sorts on CreatedDate.
    /// </summary>
    private static readonly SortingInfoDto Sorting = new("Changedate", SortDirection.Ascending);

    private UltraToolbarsManager tbmMain;
    private UltraToolbarsDockArea dockArea_Top;
    private ImprovedPanelCTRL panList;
    private ImageList ilstMain;
    private IContainer components;
    /// <summary>
    /// Holds the header and body controls of the current list. RefreshData disposes it and creates
    /// a new one, so the previous note controls are disposed before new ones are built.
    /// </summary>
    private Container notesControls;
    private System.Windows.Forms.Label lblNoNotes;
    private System.Windows.Forms.Label _extInfo;
    /// <summary>
    /// Set by LoadNotesAsync before loading starts. AddNew does nothing while it is null, and the
    /// Refresh tool reloads from it.
    /// </summary>
    private IValueObject _referencedObject;

    /// <summary>
    /// One unit per entry in _notes after RefreshData. resizeNoteControls sorts this list in place.
    /// </summary>
    private readonly List<NoteUnit> _noteUnits = [];
    private readonly GuiRequestor.DialogListener _noteEditorDL = new();

    /// <summary>
    /// Replaced wholesale by LoadNotes. AddNew appends to it without reloading from the services.
    /// </summary>
    private List<NoteVO> _notes = [];

    private readonly Dalnetix.Common.Service.Contract.INoteSearchService _noteService =
        Dalnetix.Core.ServiceLocator.Locator.Get<Dalnetix.Common.Service.Contract.INoteSearchService>("NoteSearchService");

    private readonly IContractNoteService _contractNoteService =
        Dalnetix.Core.ServiceLocator.Locator.Get<IContractNoteService>("ContractNoteService");

    /// <summary>
    /// NotesCountChanged is raised only from AddNew, not after a load.
    /// </summary>
    public int NotesCount => _notes.Count;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<NoteTypeVO> FilteredNoteTypes { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool CanEditNotes { get; set; }

    public event EventHandler? NotesCountChanged;

    protected virtual void OnNotesCountChanged(EventArgs e)
    {
        NotesCountChanged?.Invoke(this, e);
    }

    public NoteListerCTRL()
    {
        InitializeComponent();
        InitializeComponents();
        // Assigned once, so the same delegate instance is added in showEdit and removed in the
        // callback.
        _noteEditorDL.EventHandler = noteEditor_DialogCompleted;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
            components?.Dispose();
        base.Dispose(disposing);
    }

    public void LoadNotesAsync(IValueObject pReferencedObject)
    {
        _referencedObject = pReferencedObject;
        // RefreshData runs as the completion step, after LoadNotes has replaced _notes.
        AsyncHelper.RunAsync(() => LoadNotes(pReferencedObject), RefreshData);
    }

    public void LoadNotesAsync(IValueObject pReferencedObject, System.Action refreshAction)
    {
        _referencedObject = pReferencedObject;
        AsyncHelper.RunAsync(
            () => LoadNotes(pReferencedObject),
            () =>
            {
                RefreshData();
                // The caller's action runs after the controls have been rebuilt, so it sees the
                // new NotesCount.
                refreshAction.Invoke();
            });
    }

    private void LoadNotes(IValueObject referencedObject)
    {
        // Person and institution notes come from the search service with no paging; contract notes
        // come from the contract note service. A null result from either becomes an empty array,
        // and any other object type throws ArgumentOutOfRangeException.
        IEnumerable<NoteDto> allNotes = referencedObject switch
        {
            PersonVO => _noteService.GetNoteList(referencedObject.Id, PagingInfoDto.NoPaging, Sorting, NoteType.ToPerson)?.CurrentData,
            InstitutionVO => _noteService.GetNoteList(referencedObject.Id, PagingInfoDto.NoPaging, Sorting, NoteType.ToInstitution)?.CurrentData,
            ContractVO => _contractNoteService.ListNotesForContract(referencedObject.Id, null),
            _ => throw new ArgumentOutOfRangeException("referencedObject", referencedObject.GetType(), "Not supported type")
        } ?? Array.Empty<NoteDto>();

        // Apply filtering by note type if specified
        if (FilteredNoteTypes?.Count > 0)
        {
            // For example, if the filter holds types A and B, a note of type C is dropped.
            HashSet<Guid> filteredTypeIds = FilteredNoteTypes.Select(t => t.Id).ToHashSet();
            // FilteredNoteTypes lists types to keep. A null or empty list
            // keeps every note.
            allNotes = allNotes.Where(n => filteredTypeIds.Contains(n.NoteType.Id));
        }

        // The deferred Where filter is evaluated here, and ToList produces the new list.
        _notes = allNotes.Select(NoteVO.ConvertFromDto).ToList();
    }

    private void RefreshData()
    {
        if (_notes == null)
            return;
        // The "(no notes found)" label shows only when the list is empty.
        lblNoNotes.Visible = _notes.Count == 0;
        _noteUnits.Clear();
        notesControls?.Dispose();
        notesControls = new();
        foreach (NoteVO item in _notes)
        {
            NoteUnit noteUnit = new(item);
            _noteUnits.Add(noteUnit);
            loadNoteControls(noteUnit);
        }
        resizeNoteControls();
        if (_extInfo != null)
            _extInfo.Text = _noteUnits.Count + " " + LocalizeKey("txtCount", "notes found");
        // disable/enable adding new notes
        tbmMain.Tools["tbMain_New"].SharedProps.Enabled = CanEditNotes;
        // The New tool's enabled and visible state follows CanEditNotes on every refresh, so
        // CanEditNotes must be set before a load for the change to show.
        tbmMain.Tools["tbMain_New"].SharedProps.Visible = CanEditNotes;
    }

    /// <summary>
    /// Adds both controls to panList and to notesControls, so the next refresh disposes them. Width
    /// minus 10 with Left 5 leaves a 5 px margin on each side, and the body copies the header's
    /// horizontal geometry. Vertical positions are set later by resizeNoteControls.
    /// </summary>
    private void loadNoteControls(NoteUnit pNoteUnit)
    {
        panList.Controls.Add(pNoteUnit.HeaderControl);
        notesControls.Add(pNoteUnit.HeaderControl);
        pNoteUnit.HeaderControl.Note = pNoteUnit.Note;
        pNoteUnit.HeaderControl.Left = 5;
        pNoteUnit.HeaderControl.Width = Width - 10;
        pNoteUnit.HeaderControl.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
        pNoteUnit.HeaderControl.BackColor = System.Drawing.Color.Lavender;
        pNoteUnit.HeaderControl.Click += NoteHeader_Click;

        panList.Controls.Add(pNoteUnit.BodyControl);
        notesControls.Add(pNoteUnit.BodyControl);
        pNoteUnit.BodyControl.Note = pNoteUnit.Note;
        pNoteUnit.BodyControl.Left = pNoteUnit.HeaderControl.Left;
        pNoteUnit.BodyControl.Width = pNoteUnit.HeaderControl.Width;
        pNoteUnit.BodyControl.Height = 60;
        pNoteUnit.BodyControl.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
    }

    private void resizeNoteControls()
    {
        _noteUnits.Sort(new NoteUnit.NoteUnitDateComparer());
        // AutoScrollPosition.Y is zero or negative once the panel is scrolled. Adding it keeps the
        // layout relative to the scrolled content: scrolled 100 px down, the first header goes to
        // -95.
        var top = 5 + panList.AutoScrollPosition.Y;
        // align units top
        foreach (NoteUnit item in _noteUnits)
        {
            item.HeaderControl.Top = top;
            item.BodyControl.Top = item.HeaderControl.Bottom;
            // For example, with a 20 px header and a 60 px body, the next unit starts at 5 + 80 +
            // 15 = 100.
            top = top + item.Height + 15;
        }
    }

    /// <summary>
    /// Issues a fresh token, subscribes the callback and asks GuiRequestor to show the editor. The
    /// result is read as soon as DemandCtrlDisplay returns, so it reflects whatever the callback
    /// has stored by then. The list is rebuilt whether or not the note changed.
    /// </summary>
    private bool showEdit(NoteVO pNote)
    {
        var changed = false;
        _noteEditorDL.NewToken();
        GuiRequestor.Instance.OnDialogCompletedMessageHandler += _noteEditorDL.EventHandler;
        GuiRequestor.Instance.DemandCtrlDisplay(GuiRequestor.CtrlDisplayTypes.NoteEditor, _noteEditorDL.Token, pNote);
        if (_noteEditorDL.DialogResult == DialogResult.OK)
            changed = true;
        RefreshData();
        return changed;
    }


    public void AddNew()
    {
        if (_referencedObject == null)
            return;
        // The new note belongs to the session's data-owner user and points at the currently loaded
        // object.
        NoteVO newNote = new()
        {
            Owner = (IValueObject)AppSession.Instance.DataOwnerUser.Values,
            ReferencedObject = _referencedObject,
            Editable = true
        };
        var general = TelsaVio.Core.Objects.StaticLists.NoteTypeSL.GetGeneral();
        // A non-empty list picks from the list: General is used if present,
        // otherwise the first entry. A null or empty list gets General.
        if (FilteredNoteTypes?.Count > 0)
        {
            // For example, with a filter of [Meeting, General] the type is General; with [Meeting,
            // Call] it is Meeting.
            newNote.Type = FilteredNoteTypes.Contains(general) ? general : FilteredNoteTypes[0];
        }
        else
        {
            newNote.Type = general;
        }
        // The caption defaults to the type's display name.
        newNote.Caption = newNote.Type.DisplayName;
        // The note is added to the list only when the editor returned OK. Listeners are then told
        // that the count changed.
        if (showEdit(newNote))
        {
            _notes.Add(newNote);
            RefreshData();
            OnNotesCountChanged(EventArgs.Empty);
        }
    }


    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.Resources.ResourceManager resources = new(typeof(NoteListerCTRL));
        this.panList = new ImprovedPanelCTRL();
        this.ilstMain = new System.Windows.Forms.ImageList(this.components);
        this.lblNoNotes = new System.Windows.Forms.Label();
        this.panList.SuspendLayout();
        this.SuspendLayout();
        // 
        // panList
        // 
        this.panList.AutoScroll = true;
        this.panList.Controls.Add(this.lblNoNotes);
        this.panList.Location = new System.Drawing.Point(32, 34);
        this.panList.Name = "panList";
        this.panList.Size = new System.Drawing.Size(140, 59);
        this.panList.TabIndex = 0;
        // 
        // ilstMain
        // 
        this.ilstMain.ImageSize = new System.Drawing.Size(16, 16);
        this.ilstMain.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilstMain.ImageStream");
        this.ilstMain.TransparentColor = System.Drawing.Color.Transparent;
        // 
        // lblNoNotes
        // 
        this.lblNoNotes.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
        this.lblNoNotes.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblNoNotes.ForeColor = System.Drawing.Color.Gray;
        this.lblNoNotes.Location = new System.Drawing.Point(10, 20);
        this.lblNoNotes.Name = "lblNoNotes";
        this.lblNoNotes.Size = new System.Drawing.Size(122, 23);
        this.lblNoNotes.TabIndex = 1;
        this.lblNoNotes.Text = "(no notes found)";
        this.lblNoNotes.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // NoteListerCTRL
        // 
        this.AutoScroll = true;
        this.Controls.Add(this.panList);
        this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.Name = "NoteListerCTRL";
        this.Size = new System.Drawing.Size(197, 109);
        this.Resize += NoteListerCTRL_Resize;
        this.SizeChanged += NoteListerCTRL_SizeChanged;
        this.panList.ResumeLayout(false);
        this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// The null check makes repeated calls harmless. RefreshData indexes the "tbMain_New" tool
    /// created here, so this must run before any refresh.
    /// </summary>
    private void InitializeDataToolbarsManager()
    {
        if (tbmMain != null)
            return;

        tbmMain = new(components);
        ((ISupportInitialize)tbmMain).BeginInit();

        tbmMain.DockWithinContainer = this;
        tbmMain.LockToolbars = true;
        tbmMain.MdiMergeable = false;
        tbmMain.RuntimeCustomizationOptions = RuntimeCustomizationOptions.None;
        tbmMain.ShowFullMenusDelay = 500;
        tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
        tbmMain.ToolbarSettings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;
        tbmMain.ToolClick += tbmMain_ToolClick;
        tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
        tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
        tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.BelowImage;
        tbmMain.ToolbarSettings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;

        dockArea_Top = new UltraToolbarsDockArea();
        dockArea_Top.DockedPosition = DockedPosition.Top;
        dockArea_Top.ToolbarsManager = tbmMain;
        Controls.Add(dockArea_Top);

        UltraToolbar tbMain = tbmMain.Toolbars.AddToolbar("tbMain");
        tbMain.DockedColumn = 0;
        tbMain.DockedRow = 0;
        tbMain.Text = "Main Toolbar";
        tbMain.Settings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;

        addMenuItem(tbmMain, tbMain, "tbMain_New", "New", ImageListFRM.Instance.ilstGetIndexFromName("Add.png"));
        addMenuItem(tbmMain, tbMain, "tbMain_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));

        // push component settings to toolbars and windows manager
        ((ISupportInitialize)tbmMain).EndInit();
    }

    /// <summary>
    /// Skipped in design mode, where no toolbar is built.
    /// </summary>
    private void InitializeComponents()
    {
        if (IsDesignMode)
            return;
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        BackColor = System.Drawing.Color.Transparent;
        panList.Dock = DockStyle.Fill;

        localizeUserControlControls(this);
        InitializeDataToolbarsManager();
    }

    /// <summary>
    /// Dispatches on the tool key. Keys other than New and Refresh fall through to a message box.
    /// </summary>
    private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
    {
        // cancelling
        if (e.Tool.Key.Equals("tbMain_Exit"))
            AppMessageBox.Show("Cancelling");
        else if (e.Tool.Key.Equals("tbMain_New"))
            AddNew();
        else if (e.Tool.Key.Equals("tbMain_Refresh"))
            LoadNotesAsync(_referencedObject);
        else
            AppMessageBox.Show(e.Tool.Key + " - not implemented yet...");
    }

    /// <summary>
    /// Enforces a 200×200 minimum. Setting Width or Height here raises SizeChanged again, but the
    /// second pass finds the size within bounds.
    /// </summary>
    private void NoteListerCTRL_SizeChanged(object sender, EventArgs e)
    {
        if (Width < 200)
            Width = 200;
        if (Height < 200)
            Height = 200;
    }

    /// <summary>
    /// Re-sorts the units and re-positions them each time the control is resized.
    /// </summary>
    private void NoteListerCTRL_Resize(object sender, EventArgs e)
    {
        resizeNoteControls();
    }

    private void NoteHeader_Click(object sender, EventArgs e)
    {
        // This handler is attached only to header controls in loadNoteControls, so the cast
        // matches.
        NoteVO note = ((Notes.NoteHeaderCTRL)sender).Note;
        if (showEdit(note))
            RefreshData();
    }

    #region NoteEditor callback
    /// <summary>
    /// Completion callback for the note editor. A response carrying a token other than the current
    /// one is ignored. A matching response stores its parameters and result, then unsubscribes, so
    /// each showEdit subscription is removed once its own response arrives. Exceptions are shown to
    /// the user instead of propagating.
    /// </summary>
    private void noteEditor_DialogCompleted(object sender, GuiRequestor.DialogCompletedEventArgs e)
    {
        try
        {
            // discard response if another token was given
            if (!e.Token.Equals(_noteEditorDL.Token))
                return;
            // handle response
            _noteEditorDL.Parameters = e.Parameters;
            _noteEditorDL.DialogResult = e.DialogResult;

            // detach callback
            GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _noteEditorDL.EventHandler;
        }
        catch (Exception exception)
        {
            AppSession.showErrorMessage(exception);
        }
    }
    #endregion

    #region NoteUnit class
    /// <summary>
    /// Pairs a note with a newly created header and body control. Height is their sum and is used
    /// for vertical stacking.
    /// </summary>
    private class NoteUnit
    {
        public NoteVO Note
        {
            get;
        }

        public Notes.NoteHeaderCTRL HeaderControl
        {
            get;
        }

        public Notes.NoteBodyCTRL BodyControl
        {
            get;
        }

        public int Height => HeaderControl.Height + BodyControl.Height;

        public NoteUnit(NoteVO note)
        {
            Note = note;
            HeaderControl = new();
            BodyControl = new();
        }

        internal class NoteUnitDateComparer : IComparer<NoteUnit>
        {
            /// <summary>
            /// Sort Notes from newest to oldest,
            /// but override if exactly one in the pair has no CreatedDate
            /// (the Note without CreatedDate appears after the other)
            /// </summary>
            /// <param name="n1">A NoteUnit</param>
            /// <param name="n2">Another NoteUnit</param>
            /// <returns>standard IComparer integer (negative for n1 as 1st)</returns>
            public int Compare(NoteUnit n1, NoteUnit n2)
            {
                // DateTime.MinValue stands for a missing creation date. If n1 has a date and n2
                // does not, the result is -1 and n1 comes first. If both have dates, the negated
                // CompareTo makes a later c1 sort first. Two missing dates compare equal.
                DateTime c1 = n1.Note.CreatedDate, c2 = n2.Note.CreatedDate;
                var n1void = c1.Equals(DateTime.MinValue);
                var n2void = c2.Equals(DateTime.MinValue);
                if (n1void ^ n2void)
                {
                    // if one lacks creation date sort the one with a date before
                    return n1void ? 1 : -1;
                }
                // otherwise sort them by the dates properly
                return -(c1.CompareTo(c2));
            }
        }
    }
    #endregion
}
