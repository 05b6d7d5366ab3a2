/*
 * Shows two list views side by side, the selected answers on the left and the available ones on
 * the right, and lets the user move answers between them by dragging or double-clicking.
 * RefreshData fills both lists from AvailableAnswers and SelectedAnswers, with each item's Tag
 * holding its StdAnswerVO. After every move, UpateSelecteAnswers rebuilds SelectedAnswers from the
 * left list in display order, renumbers Sorder and raises OnSelectedListChangeMessageHandler.
 * Enter pressed in either list or in the layout panel is forwarded through KeyPressList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using TelsaVio.Shared;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinListView;

namespace welvolor.dalnetix.Client.Win.App.Controls.ActRep;

public partial class SortableListsQuestionCTRL : AppBaseUserControl
{
    public event EventHandler<EventArgs> OnSelectedListChangeMessageHandler;
    public event EventHandler<KeyPressEventArgs> KeyPressList;

    /// <summary>
    /// When sender is null, this control is passed as the sender instead.
    /// </summary>
    public void OnSelectedListChange(object sender, EventArgs e)
    {
        if (OnSelectedListChangeMessageHandler != null) OnSelectedListChangeMessageHandler(sender == null ? this : sender, e);
    }

    public void OnSelectedListKeyPress(object sender, KeyPressEventArgs e)
    {
        if (KeyPressList != null) KeyPressList(sender == null ? this : sender, e);
    }

    /// <summary>
    /// list_MouseDown sets this to the press point when the press lands on an item, and to (0,0)
    /// otherwise; list_MouseMove measures drag distance from it.
    /// </summary>
    private Point lastMouseDownLocation;

    #region Public Properties

    List<StdAnswerVO> _AvailableAnswers = new List<StdAnswerVO>();

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<StdAnswerVO> AvailableAnswers
    {
        get { return _AvailableAnswers; }
        set { _AvailableAnswers = value; }
    }

    List<StdAnswerVO> _SelectedAnswers = new List<StdAnswerVO>();

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<StdAnswerVO> SelectedAnswers
    {
        get { return _SelectedAnswers; }
        set { _SelectedAnswers = value; }
    }

    #endregion

    #region Constructors

    public SortableListsQuestionCTRL()
    {
        InitializeComponent();

        InitializeComponents();
    }

    #endregion

    #region Private Helpers

    /// <summary>
    /// Does nothing in design mode. An empty ImageSize stops the lists from reserving room for item
    /// images.
    /// </summary>
    void InitializeComponents()
    {
        if (IsDesignMode)
            return;

        lvSelected.ViewSettingsList.ImageSize = Size.Empty;
        lvAvailable.ViewSettingsList.ImageSize = Size.Empty;

        localizeUserControlControls(this);
    }

    /// <summary>
    /// The payload is the source list's SelectedItems collection, passed by list_MouseMove.
    /// Dropping inside the same list reorders it, because the source and destination are then the
    /// same control.
    /// </summary>
    void list_DragDrop(object sender, DragEventArgs e)
    {
        UltraListView dropControl = sender as UltraListView; //Destination Control
        IDataObject data = e.Data;

        if (data != null)
        {
            UltraListViewSelectedItemsCollection dragItem = data.GetData(
                typeof (UltraListViewSelectedItemsCollection)) as UltraListViewSelectedItemsCollection;
            if (dragItem != null)
            {
                // Removing each item from the source's SelectedItems shrinks the collection being
                // walked, so the loop runs backwards to keep the indices valid. When items A and B
                // are dropped on the item at index 2, B is inserted at 2 and then A at 2, which
                // gives A, B.
                for (int i = dragItem.Count - 1; i >= 0; i--)
                {
                    //Move Items
                    UltraListViewItem item = dragItem[i];
                    UltraListView dragControl = item.Control; //Source Control
                    dragControl.SelectedItems.Remove(item);
                    dragControl.Items.Remove(item);

                    UltraListViewItem targetItem = dropControl.ItemFromPoint(
                        dropControl.PointToClient(new Point(e.X, e.Y)));
                    if (targetItem != null)
                    {
                        int index = targetItem.Index;
                        dropControl.Items.Insert(index >= 0 ? index : 0, item);
                    }
                    else
                    {
                        dropControl.Items.Add(item);
                    }
                }

                UpateSelecteAnswers(sender, e);
            }

            data = null;
        }
    }

    /// <summary>
    /// Reads answers back from the Tag of each item in the left list. Sorder becomes the display
    /// position, so a left list C, A gives C.Sorder 0 and A.Sorder 1.
    /// </summary>
    private void UpateSelecteAnswers(object sender, EventArgs e)
    {
        SelectedAnswers = ((IEnumerable) lvSelected.Items.All).Cast<UltraListViewItem>().Select(
            x => x.Tag as StdAnswerVO).ToList();

        SelectedAnswers.ForEach(x => { x.Sorder = SelectedAnswers.IndexOf(x); });

        OnSelectedListChange(sender, e);
    }

    void list_MouseMove(object sender, MouseEventArgs e)
    {
        UltraListView ctrlList = sender as UltraListView;
        if (e.Button == MouseButtons.Left)
        {
            // if the mouse moves outside the rectangle, start the drag
            if (ctrlList.SelectedItems.Count > 0 && lastMouseDownLocation != null)
            {
                // Starts a drag only once the pointer has moved at least 4 pixels. From (10,10), a
                // move to (12,13) gives 3.6 and is ignored, while a move to (13,14) gives 5 and
                // starts the drag.
                if (Math.Sqrt(Math.Pow(e.X - lastMouseDownLocation.X, 2) +
                              Math.Pow(e.Y - lastMouseDownLocation.Y, 2)) < 4)
                    return;

                // Mouse capture is released before the drag operation starts tracking the pointer.
                ctrlList.Capture = false;
                ctrlList.DoDragDrop(ctrlList.SelectedItems, DragDropEffects.Move);
            }
        }
    }

    void list_MouseDown(object sender, MouseEventArgs e)
    {
        UltraListView ctrlList = sender as UltraListView;

        if (ctrlList.ItemFromPoint(e.X, e.Y, true) != null)
            lastMouseDownLocation = new Point(e.X, e.Y);
        else
            lastMouseDownLocation = new Point();
    }

    #endregion

    void lvSelected_DragEnter(object sender, DragEventArgs e)
    {
        e.Effect = DragDropEffects.Move;
    }

    /// <summary>
    /// The property setters don't redraw, so this must be called after both lists are assigned.
    /// Answers whose Id is already selected are left out of the right list. With available Ids 1,
    /// 2, 3 and selected Id 3, the left list shows 3 and the right list shows 1 and 2. The left
    /// list is ordered by Sorder.
    /// </summary>
    internal void RefreshData()
    {
        // Partition the values to left and right
        lvAvailable.Items.Clear();
        lvAvailable.Items.AddRange(AvailableAnswers.Where(x => SelectedAnswers.All(p => p.Id != x.Id)).Select(
            x => new UltraListViewItem(x.DisplayName, null, x)).ToArray());

        lvSelected.Items.Clear();
        lvSelected.Items.AddRange(
            SelectedAnswers.OrderBy(x => x.Sorder).Select(x => new UltraListViewItem(x.DisplayName, null, x)).ToArray());
    }

    /// <summary>
    /// Moves the item to the end of the other list and then records the new selection. It is
    /// removed from SelectedItems before it is removed from Items.
    /// </summary>
    void lvSelected_ItemDoubleClick(object sender, ItemDoubleClickEventArgs e)
    {
        lvSelected.SelectedItems.Remove(e.Item);
        lvSelected.Items.Remove(e.Item);

        lvAvailable.Items.Add(e.Item);

        UpateSelecteAnswers(sender, e);
    }

    void lvAvailable_ItemDoubleClick(object sender, ItemDoubleClickEventArgs e)
    {
        lvAvailable.SelectedItems.Remove(e.Item);
        lvAvailable.Items.Remove(e.Item);

        lvSelected.Items.Add(e.Item);

        UpateSelecteAnswers(sender, e);
    }

    /// <summary>
    /// Only Enter ('\r') is forwarded; all other keys are ignored.
    /// </summary>
    void list_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '\r')
            OnSelectedListKeyPress(sender, e);
    }
}
