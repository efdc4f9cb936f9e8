/*
 * Hosts the plugin controls registered for one panel group inside a single user control. The
 * constructor asks GuiPluginsMediator for fresh controls. With none the loader stays empty, with
 * one the control is docked to fill the loader directly, and with several each gets a tab page in
 * an XtraTabControl whose page changes call Activate on the shown control. A BoDataSetManager
 * assigned to the loader is passed on to every hosted control, each of which must implement
 * IBoDataSetConnector or the cast throws.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using DevExpress.XtraTab;
using DevExpress.XtraEditors;


using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Interfaces;

using Midavik.Framework.Gui.GuiCtrl.Interfaces;
using Midavik.Framework.Gui.GuiCtrl.Enums;

namespace Midavik.Framework.Gui.GuiHelper
{
    public class TabControlPluginsLoader : XtraUserControl, IBoDataSetConnector
    {
        /// <summary>
        /// Kept so the data set manager can be forwarded later; it is empty when the group has no
        /// plugins and is never null.
        /// </summary>
        private List<IGuiControl> _guiControls;


        public TabControlPluginsLoader(GuiPanelGroup gpg)
        {
            InitializeComponent();

            _guiControls = GuiPluginsMediator.Singleton().CreateControlsForPanelGroup(gpg);

            // With no plugins, the loader stays an empty control and no tab control is created.
            if (_guiControls.Count == 0)
            {
                return;
            }

            if (_guiControls.Count > 1)
            {
                XtraTabControl xtc = new XtraTabControl();
                XtraTabPage xtp;
                Control control;

                foreach (IGuiControl igc in _guiControls)
                {
                    xtp = new XtraTabPage();
                    xtp.Text = igc.Title;
                    // The mediator only registers subclasses of Control, so this cast yields the
                    // control itself.
                    control = igc as Control;

                    xtp.Controls.Add(control);
                    control.Dock = DockStyle.Fill;

                    xtc.TabPages.Add(xtp);
                }
                this.Controls.Add(xtc);
                xtc.Dock = DockStyle.Fill;

                // Subscribed after the pages are added, so building the tabs does not trigger
                // Activate.
                xtc.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tc_SelectedPageChanged);

            }
            else
            {
                Control control = _guiControls[0] as Control;
                this.Controls.Add(control);
                control.Dock = DockStyle.Fill;
            }
        }



        private void tc_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // Will not activate on first load
            if (e.Page.Controls.Count == 0)
            {
                return;
            }

            // Only the first child is examined, which is the plugin control added when the page
            // was built.
            IGuiControl control = e.Page.Controls[0] as IGuiControl;
            
            if (control == null)
            {
                return;
            }

            control.Activate();

        }

        // THIS PLUGIN
        // Must implement all functions defined in interface
        void IBoDataSetConnector.AssignBoDataSetManager(BoDataSetManager boDataSetManager)
        {
            // This could be done in constructor, but will not be valid if change
            // of object data set class during runtime
            foreach (IGuiControl boc in _guiControls)
            {
                ((IBoDataSetConnector)boc).AssignBoDataSetManager(boDataSetManager);
            }
        }



        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Releases the designer container before the base control's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion



    }
}
