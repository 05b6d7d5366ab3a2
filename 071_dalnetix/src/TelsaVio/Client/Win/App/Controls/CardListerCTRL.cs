/*
 * Shows a scrollable, vertical stack of cards, one for each person or institution object in
 * ObjectsArray. Assigning ObjectsArray or calling refreshData disposes the existing cards and
 * builds new ones, each placed 5 pixels below the one before. Hovering a card highlights it, and
 * hovering the lister clears the highlight; both go through the shared _highControl field. When a
 * card asks to be removed, its object is taken out of the list, the cards are rebuilt, and
 * ObjectsArrayChangedEvent passes the list on.
 */
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;

namespace TelsaVio.Client.Win.App.Controls
{
	public class CardListerCTRL : AppBaseUserControl
	{
		private System.ComponentModel.Container components = null;

		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ArrayList ObjectsArray
		{
			get { return _objectsArray; }
			// The reference is stored, not copied, so a later removal also changes the caller's
			// list. The cards are rebuilt straight away.
			set { _objectsArray = value;
					refreshData();
		}
		}
		#endregion // Properties
		#region Additional variables
		private ArrayList _objectsArray = new ArrayList();
		private ArrayList _ctrlsArray = new ArrayList();
		/// <summary>
		/// The card currently painted AliceBlue, or null when no card is highlighted.
		/// </summary>
		private UserControl _highControl = null;
		#endregion // Additional variables
		#region Constructor - Destructor
		public CardListerCTRL()
		{
			InitializeComponent();
			InitializeComponents();
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion // Constructor - Destructor
		#region Event handlers
		/// <summary>
		/// Carries the lister's own list reference, so subscribers see the live collection after a
		/// removal.
		/// </summary>
		public class ObjectsArrayChangedEventArgs : EventArgs
		{
			public ArrayList ObjectArray { get; set; }

			public ObjectsArrayChangedEventArgs(ArrayList pNewObjectArray)
			{
				this.ObjectArray = pNewObjectArray;
			}
		}
		public delegate void ObjectsArrayChangedEventHandler(object sender, ObjectsArrayChangedEventArgs e);
		public event ObjectsArrayChangedEventHandler ObjectsArrayChangedEvent;
		protected void OnObjectsArrayChangedEvent(ObjectsArrayChangedEventArgs e)
		{
			//if some one is listening to event, raise it
			if (ObjectsArrayChangedEvent != null)
				ObjectsArrayChangedEvent(this, e);
		}
		#endregion // Event handlers
		#region Methods
		/// <summary>
		/// Rebuilds every card from _objectsArray. Items are matched by exact runtime type, so
		/// subclasses of PersonBO or InstitutionBO, and any other objects, get no card. With cards
		/// 60 pixels high, the tops come out as 5, 70 and 135 and the names as itmCard0 to
		/// itmCard2, using one counter across both card types.
		/// </summary>
		public void refreshData()
		{
			foreach (Object lItem in _ctrlsArray)
			{
                // Old cards are taken out of Controls and disposed, so repeated refreshes do not
                // pile up child controls.
                Controls.Remove((UserControl)lItem);
                ((UserControl)lItem).Dispose();
			}
			_ctrlsArray = new ArrayList();

			int lTopCoord = 5, lCardIndex = 0;
			// Layout is suspended while the cards are added and positioned, and resumed once after
			// the loop.
			SuspendLayout();
			foreach (Object lItem in _objectsArray)
			{
				if (lItem.GetType() == typeof(PersonBO))
					dispLoad_Person((PersonBO)lItem, ref lTopCoord, ref lCardIndex);
				else if (lItem.GetType() == typeof(InstitutionBO))
					dispLoad_Institution((InstitutionBO)lItem, ref lTopCoord, ref lCardIndex);
			}
			ResumeLayout();
		}
		private void dispLoad_Person(PersonBO pObj, ref int pTopCoord, ref int pCardIndex)
		{
			PersonCardViewCTRL lCardView = new PersonCardViewCTRL();
			Controls.Add(lCardView);
            _ctrlsArray.Add(lCardView);
			lCardView.Location = new System.Drawing.Point(10, pTopCoord);
			lCardView.Name = "itmCard" + pCardIndex.ToString();
			// With X at 10, the card's right edge meets the lister's right edge, and the right
			// anchor keeps it there when the lister is resized.
			lCardView.Width = this.Width - 10;
			//persists the object in our view
			lCardView.Person = pObj;
			lCardView.BackColor = System.Drawing.Color.White;
			lCardView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			//attach events
			lCardView.MouseEnter += new System.EventHandler(this.cardView_MouseEnter);
			lCardView.MouseLeave += new System.EventHandler(this.cardView_MouseLeave);

			// A remove request from this card goes through removeObject, which rebuilds every
			// card, this one included.
			lCardView.OnRemoveRequestedMessageHandler += new PersonCardViewCTRL.RemoveRequestedEventHandler(this.cardPerson_RemoveRequested);

			//move down coordinates
			pTopCoord += lCardView.Height + 5;
			pCardIndex += 1;
		}
		private void dispLoad_Institution(InstitutionBO pObj, ref int pTopCoord, ref int pCardIndex)
		{
			InstitutionCardViewCTRL lCardView = new InstitutionCardViewCTRL();
			Controls.Add(lCardView);
			_ctrlsArray.Add(lCardView);
			lCardView.Location = new System.Drawing.Point(10, pTopCoord);
			lCardView.Name = "itmCard" + pCardIndex.ToString();
			lCardView.Width = this.Width - 10;
			//persists the object in our view
			lCardView.Institution = pObj;
			lCardView.BackColor = System.Drawing.Color.White;
            lCardView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			//attach events
			lCardView.MouseEnter += new System.EventHandler(this.cardView_MouseEnter);
			lCardView.MouseLeave += new System.EventHandler(this.cardView_MouseLeave);

			lCardView.OnRemoveRequestedMessageHandler += new InstitutionCardViewCTRL.RemoveRequestedEventHandler(this.cardInstitution_RemoveRequested);

			//move down coordinates
			pTopCoord += lCardView.Height + 5;
			pCardIndex += 1;
		}
		/// <summary>
		/// Sets the previous card back to white before painting the new one. Passing null only
		/// clears the highlight.
		/// </summary>
		private void changeHighControl(UserControl pNewControl)
		{
			if (_highControl != null) _highControl.BackColor = System.Drawing.Color.White;
			_highControl = pNewControl;
			if (_highControl != null) _highControl.BackColor = System.Drawing.Color.AliceBlue;
		}
		private void removeObject(Object pObject)
		{
			if (_objectsArray.Contains(pObject))
			{
				_objectsArray.Remove(pObject);
				refreshData();
			}
		}
		#endregion // Methods
		#region Designer generator code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScroll = true;
			this.Name = "CardListerCTRL";
			this.Size = new System.Drawing.Size(176, 118);
			this.MouseEnter += new System.EventHandler(this.CardListerCTRL_MouseEnter);
		}
		private void InitializeComponents()
		{
			//allow a transparent background
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Color.Transparent is accepted as BackColor only after SupportsTransparentBackColor
            // has been enabled, so these two lines must stay in this order.
            BackColor = Color.Transparent;
		}
		#endregion // Designer generator code
		#region Child control event handlers

		private void cardView_MouseEnter(object sender, System.EventArgs e)
		{
			changeHighControl((UserControl)sender);
		}

		private void cardView_MouseLeave(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// When the pointer enters the lister's background, outside any card, the highlight is
		/// cleared.
		/// </summary>
		private void CardListerCTRL_MouseEnter(object sender, System.EventArgs e)
		{
			changeHighControl(null);
		}

		private void cardPerson_RemoveRequested(object sender, PersonCardViewCTRL.RemoveRequestedEventArgs e)
		{
			// The event is raised after removeObject whether or not the object was in the list.
			removeObject(e.Person);
			//raise event
			this.OnObjectsArrayChangedEvent(new CardListerCTRL.ObjectsArrayChangedEventArgs(_objectsArray));
		}

		private void cardInstitution_RemoveRequested(object sender, InstitutionCardViewCTRL.RemoveRequestedEventArgs e)
		{
			removeObject(e.Institution);
			//raise event
			this.OnObjectsArrayChangedEvent(new CardListerCTRL.ObjectsArrayChangedEventArgs(_objectsArray));
		}
		#endregion // Child control event handlers
	}
}
