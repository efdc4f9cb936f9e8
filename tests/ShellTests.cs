using System;
using System.Linq;
using Midavik.Framework.BusinessObjects.Actions;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using Midavik.Apps.MidavikMain;
using Midavik.Framework.Gui.GuiHelper;
using Xunit;

namespace Tm.Tests
{
    public class ShellTests
    {
        [Fact]
        public void StartShowsTheReminderThenTheMainWindowWithItsRibbonAndBackstage()
        {
            var log = ProgramRun.Run(form =>
            {
                if (form.GetType().Name == "LicenceReminderDlg")
                {
                    ((Button)ProgramRun.Find(form, "btnRegisterLater")).PerformClick();
                    return "reminder";
                }
                var main = form as MainApplicationForm;
                if (main == null)
                    return null;
                var backstage = (BackstageViewControl)main.Ribbon.ApplicationButtonDropDownControl;
                string note = main.Text + "|" + string.Join(",", main.Ribbon.Pages.Cast<RibbonPage>().Select(p => p.Text))
                    + "|" + string.Join(",", backstage.Items.Cast<BackstageViewItemBase>().Select(i => i.Caption).Where(c => !string.IsNullOrEmpty(c)));
                main.Close();
                return note;
            });
            Assert.Equal(2, log.Count);
            Assert.Equal("reminder", log[0]);
            Assert.Equal("Territory Manager 5.0.0.0 |Hierarchy map,Layers,Analysis|New,Open,Save,Save As,Close,Print,Recent,Settings,Help", log[1]);
        }
    }
}
