/*
 * Discovers plugin types once, through a lazily created shared instance, and indexes them for the
 * GUI. Loading scans every UserAction subclass that has a public parameterless constructor. Each
 * UserActionInfoAttribute on such a type becomes UserActionInfo entries filed by page group, by
 * each popup group it names, and by type name; attributes marked RegisteredOnly are skipped when
 * the license check fails. It then scans IGuiControl types that derive from WinForms Control and
 * stores their constructors by panel group and by dynamic control id. All tables are filled in the
 * constructor and afterwards only read by the lookup methods, which return an empty list or null
 * for unknown keys.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;



using Midavik.Framework.LicenseLib;
using Midavik.Framework.Common.PluginsHelper;
using Midavik.Framework.BusinessObjects.Actions;

using Midavik.Framework.Gui.GuiCtrl.Interfaces;
using Midavik.Framework.Gui.GuiCtrl.Attributes;
using Midavik.Framework.Gui.GuiCtrl.Enums;

using Midavik.Framework.LangTransRes;

namespace Midavik.Framework.Gui.GuiHelper
{
    public class GuiPluginsMediator
    {
        /// <summary>
        /// Constructors are stored instead of instances, so every call to
        /// CreateControlsForPanelGroup builds new controls; each list is kept sorted by the Order
        /// of the type's GuiTabUserControlAttribute.
        /// </summary>
        private Dictionary<GuiPanelGroup, List<ConstructorInfo>> _guiPanels;
        /// <summary>
        /// One constructor per id; a later type carrying the same id replaces an earlier one.
        /// </summary>
        private Dictionary<GuiDynamicControlIds, ConstructorInfo> _guiDynamicControls;


        /// <summary>
        /// Each attribute adds one entry to its page group's list, and the lists end up sorted
        /// ascending by Order.
        /// </summary>
        private Dictionary<UserActionPageGroupEnum, List<UserActionInfo>> _userPageGroupActionInfo;
        /// <summary>
        /// An attribute adds a separate UserActionInfo, with its own UserAction instance, to each
        /// popup group it names.
        /// </summary>
        private Dictionary<UserActionPopupGroupEnum, List<UserActionInfo>> _userPopupGroupActionInfo;

        /// <summary>
        /// Keyed by the action's type name and holding the page-group entry; when a type has
        /// several attributes, the last one read wins.
        /// </summary>
        private Dictionary<String, UserActionInfo> _userActionInfo;

        /// <summary>
        /// Returned for any group that has no actions, so all such callers receive the same list
        /// instance.
        /// </summary>
        private List<UserActionInfo> _emtyUserActionSet = new List <UserActionInfo> ();

        private static GuiPluginsMediator _guiPluginsMediator = null;
        private static System.Object _lock = typeof(GuiPluginsMediator);

        /// <summary>
        /// The first call builds the instance and runs the full plugin scan while holding the lock,
        /// so concurrent first callers wait for it instead of creating a second one. The static
        /// fields at the end of the class are already initialized by then, because the constructor
        /// only runs from here.
        /// </summary>
        public static GuiPluginsMediator Singleton()
        {

            lock (_lock) // Lock because of threads etc.
            {
                if (_guiPluginsMediator == null)
                {
                    _guiPluginsMediator = new GuiPluginsMediator();
                }
                return _guiPluginsMediator;
            }
        }


        /// <summary>
        /// Constructor private 
        /// </summary>
        private GuiPluginsMediator()
        {
            _guiPanels          = new Dictionary<GuiPanelGroup, List<ConstructorInfo>>();
            _guiDynamicControls = new Dictionary<GuiDynamicControlIds, ConstructorInfo>();

            _userPageGroupActionInfo = new Dictionary<UserActionPageGroupEnum, List<UserActionInfo>>();

            _userPopupGroupActionInfo = new Dictionary<UserActionPopupGroupEnum, List<UserActionInfo>>();

            _userActionInfo = new Dictionary<string, UserActionInfo>();

            // Must come after the dictionaries above are created, since loading fills them.
            LoadPlugins();
        }

        public List<IGuiControl> CreateControlsForPanelGroup(GuiPanelGroup gpg)
        {
            List<IGuiControl> retControlList = new List<IGuiControl>();
            if (_guiPanels.ContainsKey(gpg))
            {
                foreach (ConstructorInfo ci in _guiPanels[gpg])
                {
                    // Invoking with an empty argument array calls the public parameterless
                    // constructor, giving new controls on each call, in the sorted order of the
                    // list.
                    retControlList.Add ((IGuiControl) ci.Invoke (emptyConstructorParams));
                }
            }
            return retControlList;
        }

        public UserActionInfo GetUserActionInfo(String actionName)
        {
            if (!_userActionInfo.ContainsKey(actionName))
            {
                // Unknown names give null rather than throwing, so callers must check the result.
                return null;
            }
            return _userActionInfo[actionName];
        }

        public List<UserActionInfo> GetUserActionInfoForPageGroup(UserActionPageGroupEnum grp)
        {
            if (!_userPageGroupActionInfo.ContainsKey(grp))
            {
                return _emtyUserActionSet;
            }
            return _userPageGroupActionInfo[grp];
        }
        public List<UserActionInfo> GetUserActionInfoForPopupGroup(UserActionPopupGroupEnum grp)
        {
            if (!_userPopupGroupActionInfo.ContainsKey(grp))
            {
                return _emtyUserActionSet;
            }
            return _userPopupGroupActionInfo[grp];
        }


        private void LoadPlugins()
        {
            // When this is false, attributes marked RegisteredOnly are skipped below; when true,
            // all attributes are kept.
            bool showProOnly = LicenseMan.Instance.IsRegistered();

            ConstructorInfo ccToCheck;
           
            foreach (Type t in PluginsHlp.Singleton().GetAllChildrenOfType(typeof (UserAction)))
            {
                ccToCheck = t.GetConstructor(emptyConstructorTypes);

                // Types without a public parameterless constructor cannot be built by the Invoke
                // calls below, so they are ignored.
                if (ccToCheck == null || !ccToCheck.IsPublic)
                {
                    continue;
                }

                // A type may carry several attributes, and each one produces its own set of
                // entries.
                foreach (UserActionInfoAttribute attr in t.GetCustomAttributes(typeof(UserActionInfoAttribute), false))
                {
                    if (attr.RegisteredOnly && !showProOnly)
                    {
                        continue;
                    }

                    if (!_userPageGroupActionInfo.ContainsKey(attr.PageGroup))
                    {
                        _userPageGroupActionInfo[attr.PageGroup] = new List<UserActionInfo>();
                    }

                    
                    // i walks PopupOrder in step with PopupGroup. For PopupGroup {A, B, C} and
                    // PopupOrder {5, 2}, A gets order 5, B gets 2, and C falls back to 0.
                    int i=0;
                    UserActionInfo uai;
                    foreach (UserActionPopupGroupEnum upge in attr.PopupGroup)
                    {
                        if (!_userPopupGroupActionInfo.ContainsKey(upge))
                        {
                            _userPopupGroupActionInfo[upge] = new List<UserActionInfo>();
                        }

                        // Each popup entry gets its own freshly constructed UserAction, not one
                        // shared with the page-group entry.
                        uai = new UserActionInfo(
                              (UserAction)ccToCheck.Invoke(emptyConstructorParams)
                            , LangTransManager.GetLangTrans(attr.ActionTitle)
                            , LangTransManager.GetLangTrans(attr.ActionTooltip)
                            , LangTransManager.GetLangImage(attr.ActionTitle)
                            , (attr.LoadSmallImage ? LangTransManager.GetLangSmallImage(attr.ActionTitle) : null)
                            , i < attr.PopupOrder.Length ? attr.PopupOrder[i] : (int) 0
                            , attr.MapEditionMode
                            , attr.ActionTag
                            , attr.GroupIndex
                            , attr.SelectionMode
                            );

                        _userPopupGroupActionInfo[upge].Add(uai);
                        i++;

                    }

                    // The page-group entry takes attr.Order rather than a PopupOrder value, and it
                    // is the entry recorded by type name below.
                    uai = new UserActionInfo(
                              (UserAction)ccToCheck.Invoke(emptyConstructorParams)
                            , LangTransManager.GetLangTrans(attr.ActionTitle)
                            , LangTransManager.GetLangTrans(attr.ActionTooltip)
                            , LangTransManager.GetLangImage(attr.ActionTitle)
                            , (attr.LoadSmallImage ? LangTransManager.GetLangSmallImage(attr.ActionTitle) : null)
                            , attr.Order
                            , attr.MapEditionMode
                            , attr.ActionTag
                            , attr.GroupIndex
                            , attr.SelectionMode
                            );

                    _userPageGroupActionInfo[attr.PageGroup].Add(uai);

                    _userActionInfo[t.Name] = uai;

                }

                // Sort order of PageGroup and PopupGroup

                foreach (UserActionPageGroupEnum upge in Enum.GetValues(typeof(UserActionPageGroupEnum)))
                {
                    // These sorts run inside the outer type loop, so the lists are reordered after
                    // each type's entries are added and end sorted by Order. List.Sort is not
                    // stable, so entries with equal Order may come out in any relative order.
                    if (_userPageGroupActionInfo.ContainsKey(upge))
                    {
                        _userPageGroupActionInfo[upge].Sort(new ActionComp());
                    }
                }

                foreach (UserActionPopupGroupEnum upge in Enum.GetValues(typeof(UserActionPopupGroupEnum)))
                {
                    if (_userPopupGroupActionInfo.ContainsKey(upge))
                    {
                        _userPopupGroupActionInfo[upge].Sort(new ActionComp());
                    }
                }
            }
            
            ConstructorInfo ci;
            foreach (Type t in PluginsHlp.Singleton().GetAllChildrenOfType(typeof(IGuiControl)))
            {
                // Only WinForms controls are kept, since callers such as TabControlPluginsLoader
                // cast the created objects to Control and add them to a parent.
                if (!t.IsSubclassOf(typeof(System.Windows.Forms.Control)))
                {
                    continue;
                }


                ci = t.GetConstructor(emptyConstructorTypes);

                if (ci==null || !ci.IsPublic)
                {
                    continue;
                }

                foreach (GuiTabUserControlAttribute attr in t.GetCustomAttributes(typeof(GuiTabUserControlAttribute), false))
                {
                    if (!_guiPanels.ContainsKey(attr.PanelGroup))
                    {
                        _guiPanels[attr.PanelGroup] = new List<ConstructorInfo>();
                    }
                    _guiPanels[attr.PanelGroup].Add(ci);
                    // Re-sorting after each add keeps the list ordered by attribute Order through
                    // GuiControlComparer.
                    _guiPanels[attr.PanelGroup].Sort(_guiControlComparer);
                }

                foreach (GuiDynamicControlAttribute attr in t.GetCustomAttributes(typeof(GuiDynamicControlAttribute), false))
                {
                    _guiDynamicControls[attr.DynamicControlIds] = ci;
                }
            }

        }

        private class ActionComp : IComparer<UserActionInfo>
        {
            int IComparer<UserActionInfo>.Compare(UserActionInfo x, UserActionInfo y)
            {
                // Sorts ascending by Order. For x.Order 3 and y.Order 1 the result is 2, so x
                // sorts after y.
                return x.Order - y.Order;
            }
        }

        private class GuiControlComparer : IComparer<ConstructorInfo>
        {
            int IComparer<ConstructorInfo>.Compare(ConstructorInfo x, ConstructorInfo y)
            {
                // Compares the Order of the first GuiTabUserControlAttribute on each constructor's
                // declaring type, because the inner loop returns on its first element; 0 is
                // returned when either type has none.
                foreach (GuiTabUserControlAttribute gcA in x.DeclaringType.GetCustomAttributes(typeof(GuiTabUserControlAttribute), false))
                {
                    foreach (GuiTabUserControlAttribute gcB in y.DeclaringType.GetCustomAttributes(typeof(GuiTabUserControlAttribute), false))
                    {
                        return gcA.Order - gcB.Order;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Empty type list, so GetConstructor selects the parameterless constructor.
        /// </summary>
        private static readonly Type[] emptyConstructorTypes = new Type[0];
        /// <summary>
        /// Empty argument array passed to ConstructorInfo.Invoke for parameterless constructors.
        /// </summary>
        private static readonly object[] emptyConstructorParams = new Type[0];
        private static GuiControlComparer _guiControlComparer = new GuiControlComparer();
    }
}
