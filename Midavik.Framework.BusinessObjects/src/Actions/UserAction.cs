using System;
using System.Drawing;
using System.Windows.Forms;

using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.Common.HelpLib;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.Common;
using Midavik.Framework.Common.Templates;
using Midavik.Framework.BusinessObjects.Interfaces;


namespace Midavik.Framework.BusinessObjects.Actions
{
    /// <summary>
    /// Base for editor actions; subclasses change data by overriding ModifyDataSet and UI behaviour
    /// by overriding Execute and IsAccessible.
    /// </summary>
    public abstract class UserAction
    {
        /// <summary>
        /// Modfies BoDataSetManager.BoData by calling abstract ModifyDataSet(BoDataSet dataSet) method.
        /// </summary>
        /// <remarks>This method may not be overriden.
        /// <para>
        /// If you would like to change user action behavior, please, override ModifyDataSet method.
        /// </para>
        /// </remarks>
        /// <param name="dataSetManager"></param>
        public void ModifyData(BoDataSetManager dataSetManager)
        {
            ModifyDataSet(dataSetManager.BoData);
        }

        /// <summary>
        /// Executes action.
        /// </summary>
        public virtual void Execute(Form frm)
        {
            // do nothing
        }

        /// <summary>
        /// Determines if action is accessible.
        /// </summary>
        /// <returns><code>false</code> if action is not accessible,
        /// <code>true</code> otherwise</returns>
        public virtual bool IsAccessible(Form frm)
        {
            return true;
        }

        /// <summary>
        /// Modifies <see cref="BoDataSet"/> instance using fields && properties of this action.
        /// <para>
        /// DataSet object self is not checked for null.
        /// </para>
        /// </summary>
        /// <param name="dataSet"></param>
        protected virtual void ModifyDataSet(BoDataSet dataSet)
        {
        }
    }

    /// <summary>
    /// Immutable description of one registered action for menus and toolbars; only SelectionMode
    /// can be changed after construction.
    /// </summary>
    public sealed class UserActionInfo
    {
        private UserAction _userAction;
        private string _actionTitle;
        private string _actionTooltip;
        private Image _actionToolButtonImage;
        private Image _actionToolButtonSmallImage;
        /// <summary>
        /// Sort key for listing actions inside a frame; group placement is kept separately in
        /// _groupIndex.
        /// </summary>
        private int _order; // using this field you can sort actions to show up in frames properly (as list)! I do not know how to add group index and enum of action and then sort according to it with help of single order/comparer.

        private MapEditionMode mapEditionMode;
        private UserActionTagEnum[] _actionTag;
        private ShapeSelectionModeEnum[] _selectionMode;

        private int _groupIndex;

        public UserActionInfo(UserAction userAction, string actionTitle, string actionTooltip,
            Image actionToolButtonImage, Image actionToolButtonSmallImage, int order,
            MapEditionMode mapEditionMode, UserActionTagEnum[] actionTag, int groupIndex,
            ShapeSelectionModeEnum[] selectionMode)
        {
            this._userAction = userAction;
            this._actionTitle = actionTitle;
            this._actionTooltip = actionTooltip;
            this._actionToolButtonImage = actionToolButtonImage;
            _actionToolButtonSmallImage = actionToolButtonSmallImage;
            this._order = order;
            this._actionTag = actionTag;
            this.mapEditionMode = mapEditionMode;
            this._groupIndex = groupIndex;
            this._selectionMode = selectionMode;
            
        }

        #region Properties

        public int Order
        {
            get { return _order; }
        }

        public int GroupIndex
        {
            get { return _groupIndex; }
        }

        public ShapeSelectionModeEnum[] SelectionMode
        {
            get { return _selectionMode; }
            set { _selectionMode = value; }
        }

        public MapEditionMode MapEditionMode
        {
            get { return mapEditionMode; }
        }

        public Image ActionToolButtonImage
        {
            get { return _actionToolButtonImage; }
        }

        public Image ActionToolButtonSmallImage
        {
            get { return _actionToolButtonSmallImage; }
        }


        public UserAction UserAction
        {
            get { return _userAction; }
        }

        /// <summary>
        /// Property name is spelled ActonTitle; keep it when referencing it from other code.
        /// </summary>
        public string ActonTitle
        {
            get { return _actionTitle; }
        }

        public string ActionTooltip
        {
            get { return _actionTooltip; }
        }

        public UserActionTagEnum[] ActionTag
        {
            get { return _actionTag; }
        }

        #endregion //Properties
    }

    /// <summary>
    /// At most one per class and not inherited, so each action subclass must declare its own
    /// metadata.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class UserActionInfoAttribute : Attribute
    {
        private UserActionPageGroupEnum _pageGroup;
        private LangTransIds _actionTitle;
        private LangTransIds _actionTooltip;
        private UserActionTagEnum[] _actionTag;
        private UserActionPopupGroupEnum[] _popupGroup;

        private int _groupIndex;
        private ShapeSelectionModeEnum[] _selectionMode;

        private bool _registeredOnly;
        private MapEditionMode mapEditionMode;
        private bool _loadSmallImage;

        private int _order; // using this field you can sort actions to show up in frames properly (as list)! I do not know how to add group index and enum of action and then sort according to it with help of single order/comparer.

        private int[] _popupOrder;

        /// <summary>
        /// Only page group, title and tooltip are required; every array defaults to empty rather
        /// than null, so readers can enumerate them without null checks, and MapEditionMode
        /// defaults to None.
        /// </summary>
        public UserActionInfoAttribute(UserActionPageGroupEnum pageGroup, LangTransIds actionTitle, LangTransIds actionTooltip)
        {
            this._pageGroup = pageGroup;
            this._actionTitle = actionTitle;
            this._actionTooltip = actionTooltip;

            this._order = 0;
            this._registeredOnly = false;

            this._actionTag = new UserActionTagEnum[]{};
            this._popupGroup = new UserActionPopupGroupEnum[] { };
            this._popupOrder = new int[] {};
            this.mapEditionMode = MapEditionMode.None;
            this._loadSmallImage = false;
            this._groupIndex = 0;
            this._selectionMode = new ShapeSelectionModeEnum[] {};
        }

        #region Properties
        public int GroupIndex
        {
            get { return _groupIndex; }
            set { _groupIndex = value; }
        }

        public MapEditionMode MapEditionMode
        {
            get { return mapEditionMode; }
            set { mapEditionMode = value; }
        }

        public ShapeSelectionModeEnum[] SelectionMode
        {
            get { return _selectionMode; }
            set { _selectionMode = value; }
        }

        public bool RegisteredOnly
        {
            get { return _registeredOnly; }
            set { _registeredOnly = value; }
        }

        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }

        /// <summary>
        /// Holds one order value per entry; it is expected to line up with PopupGroup by position.
        /// </summary>
        public int[] PopupOrder
        {
            get { return _popupOrder; }
            set { _popupOrder = value; }
        }

        public LangTransIds ActionTitle
        {
            get { return _actionTitle; }
        }

        public LangTransIds ActionTooltip
        {
            get { return _actionTooltip; }
        }

        public UserActionPageGroupEnum PageGroup
        {
            get { return _pageGroup; }
        }

        public UserActionTagEnum[] ActionTag
        {
            get { return _actionTag; }
            set { _actionTag = value; }
        }

        public UserActionPopupGroupEnum[] PopupGroup
        {
            get { return _popupGroup; }
            set { _popupGroup = value; }
        }

        /// <summary>
        /// Defaults to false, so a small tool button image is loaded only for actions that opt in.
        /// </summary>
        public bool LoadSmallImage
        {
            get { return _loadSmallImage; }
            set { _loadSmallImage = value; }
        }
        #endregion
    }
}
