/*
 * Dialog that asks for a map picture width and height, clamps both to fixed ranges and turns the
 * picture area into a resolution value; the constructor replaces the designer texts with
 * translated ones.
 */
using System;
using System.Windows.Forms;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.MapAnalystControl
{
  public partial class GetResolutionForm : DevExpress.XtraEditors.XtraForm
  {
    public GetResolutionForm()
    {
      InitializeComponent();

      this.Text = LangTransManager.GetLangTrans(LangTransIds.GetResolutionForm_Form);
      mapHeigthLabel.Text = LangTransManager.GetLangTrans(LangTransIds.GetResolutionForm_mapHeigthLabel);
      mapWidthLabel.Text = LangTransManager.GetLangTrans(LangTransIds.GetResolutionForm_mapWidthLabel);
      btnOK.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonOK);
    }

    /// <summary>
    /// Values below 800 become 800 and values of 4000 or more become 4000. The conversion throws
    /// if the editor is empty or holds no number.
    /// </summary>
    public int PictureWidth
    {
      get
      {
        int value = Convert.ToInt32(widthEdit.EditValue);
        if (value < 800)
          return 800;
        if (value >= 4000)
          return 4000;
        return value;
      }
    }

    /// <summary>
    /// Same as PictureWidth, but with a lower bound of 600.
    /// </summary>
    public int PictureHeigth
    {
      get
      {
        int value = Convert.ToInt32(heigthEdit.EditValue);
        if (value < 600)
          return 600;
        if (value >= 4000)
          return 4000;
        return value;
      }
    }

    /// <summary>
    /// Maps area linearly from 96 at 800 x 600 to 420 at 4000 x 4000, rounding down; e.g. 1600 x
    /// 1200 is 1,440,000 above the minimum area, times 324 / 15,520,000 gives 30.06, so 126.
    /// </summary>
    public int Resolution
    {
      get
      {
        int area = PictureWidth * PictureHeigth;
        int minArea = 800 * 600;
        int maxArea = 4000 * 4000;

        decimal coefficient = 324 / (decimal)(maxArea - minArea);
        int result = 96 + (int)System.Math.Floor((area - minArea) * coefficient);
        return result;    
      }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      this.DialogResult = System.Windows.Forms.DialogResult.OK;
    }
  }
}
