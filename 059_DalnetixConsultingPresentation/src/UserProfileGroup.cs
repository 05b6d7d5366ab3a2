/*
 * Wraps a user profile group value object together with a tree of CoField nodes and an expand flag
 * that starts true. Id and Name are read through the value object, so setting it raises
 * notifications for both as well as for itself. Until the value object is set, reading Id or Name
 * throws a NullReferenceException.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Consulting.Business;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Presentation.Shared;
using ReactiveUI;



namespace Dalnetix.Consulting.Presentation
{
    public class UserProfileGroup : BaseViewModel
    {
        #region Fields

        UserProfileGroupVO userProfileGroupVO;
        List<Node<CoField>> children;
        /// <summary>
        /// Groups start expanded in the view.
        /// </summary>
        bool _isExpanded = true;

        #endregion

        #region Constructor

        public UserProfileGroup()
        {
        }

        #endregion

        #region Properties
        public Guid Id
        {
            get { return UserProfileGroupVO.Id; }
        }

        public string Name
        {
            get { return userProfileGroupVO.Name; }
        }

        public UserProfileGroupVO UserProfileGroupVO
        {
            get
            {
                return userProfileGroupVO;
            }
            set
            {
                if (Equals(userProfileGroupVO, value))
                {
                    return;
                }
                userProfileGroupVO = value;
                // Id and Name depend on the value object, so they are re-announced whenever it is
                // replaced.
                RaisePropertyChanged("Id");
                RaisePropertyChanged("Name");
                RaisePropertyChanged("UserProfileGroupVO");
            }
        }

        public List<Node<CoField>> Children
        {
            get
            {
                return children;
            }
            set
            {
                // Equals on a List compares references, so assigning a new list always notifies,
                // while changing the current list in place raises nothing.
                if (Equals(Children, value))
                {
                    return;
                }
                children = value;
                RaisePropertyChanged("Children");
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value)
                {
                    return;
                }
                this.RaiseAndSetIfChanged(ref _isExpanded, value);
                RaisePropertyChanged("IsExpanded");
            }
        }
        #endregion
    }
}
