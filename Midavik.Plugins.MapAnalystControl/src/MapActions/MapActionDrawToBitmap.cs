/*
 * Saves the current map view as an image file chosen by the user, with the legend added beside it
 * in one edition mode. Execute first checks three things: the form owns a data-set manager with at
 * least one geo-unit group, and a legend control and a map GUI control are present. The user then
 * picks a file and, optionally, a resolution and pixel size. In the collective-legend mode the
 * viewer exports the map to a temp file, which is copied to "name-map.ext". A report renders the
 * legend to "name-leg.ext", and the two are composed side by side into the chosen file. Otherwise
 * the map image alone is copied to the chosen file. The viewer is refreshed at the end.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using PribeTia.Framework.GisGraphicsInterfaces;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiCtrl.Interfaces;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Plugins.MapAnalystControl.ReportsControls;
using Midavik.Framework.BusinessObjects;
using PribeTia.Framework.LayerDataLib.LegendViews;
using DevExpress.XtraReports.UI;
using Size = System.Drawing.Size;
using TatukGIS.NDK.WinForms;
using TatukGIS.NDK;
using Midavik.Framework.LangTransRes;



namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    [UserActionInfo(UserActionPageGroupEnum.Backstage, LangTransIds.FileActionSaveAsGraphicsTitle, LangTransIds.FileActionSaveAsGraphicsTooltip, Order = 5)]
    public class MapActionDrawToBitmap : UserAction
    {
        #region OverrideMethods

        /// <summary>
        /// Executes the specified frm.
        /// </summary>
        /// <param name="frm">The frm.</param>
        public override void Execute(Form frm)
        {
            base.Execute(frm);
            AllLayersManager.Instance.ClearSelectionLayer();

            var viewer = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;

            var legend = MidavikControlHelper.FindControlOfType(typeof(ILegendControl), frm) as ILegendControl;

            var mapGui = MidavikControlHelper.FindControlOfType(typeof(IMapGuiControl), frm) as IMapGuiControl;

            var frmAsBoContainer = frm as IBoDataSetManagerOwner;
            if (frmAsBoContainer == null)
            {
                return;
                
            }

            // With no geo-unit groups the action ends before any dialog is shown.
            if (frmAsBoContainer.GetBoDataSetManager().BoData.AllGeoUnitGroups.Count == 0)
            {
               
                return;
            }

            if (legend == null || mapGui == null)
            {
                return;
            }

            using (var dlg = new SaveFileDialog())
            {
                dlg.OverwritePrompt = true;
                dlg.SupportMultiDottedExtensions = true;
                dlg.ValidateNames = true;
                // The default extension is added when the user types a name without one. The
                // filter entries are PNG, TIFF, JPEG and all files, in that order.
                dlg.DefaultExt = "png";
                dlg.Filter = "PNG (*.png)|*.png|TIFF (*.tif;*.tiff)|*.tif;*.tiff|JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|All files|*.*";

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // These defaults stay in force if the resolution dialog is cancelled, so
                    // saving still goes ahead at 96 dpi and 800×600 pixels.
                    var resolution = 96;
                    var PictureWidth = 800;
                    var PictureHeigth = 600;
                    using (GetResolutionForm dlgRes = new GetResolutionForm())
                    {
                        if (dlgRes.ShowDialog(frm) == DialogResult.OK)
                        {
                            resolution = dlgRes.Resolution;
                            PictureHeigth = dlgRes.PictureHeigth;
                            PictureWidth = dlgRes.PictureWidth;
                        }
                    }
                    

                    if (ApplicationState.Instance.MapEditionMode == Midavik.Framework.BusinessObjects.Helpers.MapEditionMode.MapWithCollectiveLegend)
                    {
                        //Create legend bitmap 
                        MapAndLegendReport rep = new MapAndLegendReport();
                        // Path.GetTempFileName creates an empty file. Its name with the chosen
                        // extension appended names the actual export, so the exported file carries
                        // the same extension as the target.
                        var fullname = Path.GetTempFileName();
                        // The export and the file handling below run while this lock object is
                        // alive. The end of the using block disposes it.
                        using (var mapLock = new MapGuiAutoLock())
                        {
                            var full = fullname + Path.GetExtension(dlg.FileName);
                            // Renders the currently visible extent at the pixel size and
                            // resolution collected above.
                            viewer.ExportToImage(full, viewer.VisibleExtent, PictureWidth, PictureHeigth, 90, 0, resolution);

                            //Create a map bitmap;
                            string mapname = Path.GetFullPath(dlg.FileName);
                            // Strips the extension and inserts a suffix before it. For example,
                            // C:\out\plan.png becomes C:\out\plan-map.png.
                            mapname = mapname.Substring(0, mapname.Length - Path.GetExtension(dlg.FileName).Length);
                            mapname = mapname + "-map" + Path.GetExtension(dlg.FileName);
                            // File.Delete does nothing when the file is absent. Deleting first
                            // lets File.Copy, which does not overwrite in this form, succeed on
                            // repeated exports.
                            File.Delete(mapname);
                            File.Copy(full, mapname);
                            FileInfo fi = new FileInfo(fullname);
                            // Removes every file named after the temp file plus a dot and
                            // anything, such as tmp1A.tmp.png. Then the empty temp file itself is
                            // removed.
                            foreach (var tmpFile in fi.Directory.GetFiles(fi.Name + ".*"))
                            {
                                tmpFile.Delete();
                            }
                            fi.Delete();

                            // The legend report is built from all layers held by the layer
                            // manager.
                            var ds = new LegendViewHandler(AllLayersManager.Instance.Layers);
                            rep.AssignDataSoure(ds);

                            // The legend resolution scales with the map width, with 96 as a floor.
                            // An 800-pixel width gives 800/3/4 = 66 by integer division, which is
                            // raised to 96. A 2400-pixel width gives 200.
                            rep.ExportOptions.Image.Resolution = Math.Max(96,(int)(PictureWidth / 3 / 4));

                            string legname = Path.GetFullPath(dlg.FileName);
                            legname = legname.Substring(0, legname.Length - Path.GetExtension(dlg.FileName).Length);
                            legname = legname + "-leg" + Path.GetExtension(dlg.FileName);
                            File.Delete(legname);

                            // The extension picks the image format, compared case-insensitively.
                            // Anything other than .tif, .tiff, .jpg or .jpeg, including an unknown
                            // extension, is written as PNG.
                            switch (Path.GetExtension(dlg.FileName).ToLowerInvariant())
                            {
                                case ".tif":
                                case ".tiff":
                                    rep.ExportToImage(legname, ImageFormat.Tiff);
                                    break;
                                case ".jpg":
                                case ".jpeg":
                                    rep.ExportToImage(legname, ImageFormat.Jpeg);
                                    break;
                                default:
                                    rep.ExportToImage(legname, ImageFormat.Png);
                                    break;
                            }

                            Image legend_bmp = null;
                            Image image_bmp = null;
                            Bitmap bkg = null;
                            Graphics graphics = null;
                            try
                            {
                                using (var fs = new System.IO.FileStream(legname, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                                {
                                    legend_bmp = Image.FromStream(fs);
                                }
                                using (var fs = new System.IO.FileStream(mapname, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                                {
                                    image_bmp = Image.FromStream(fs);
                                }

                                // The canvas adds a 5-pixel margin on each side. A 300×500 legend
                                // and an 800×600 map give 800+300+10 = 1110 wide and
                                // max(600,500)+10 = 610 high.
                                int total_height = Math.Max(image_bmp.Height, legend_bmp.Height) + 10;
                                int total_width = image_bmp.Width + legend_bmp.Width + 10;

                                bkg = new Bitmap(total_width, total_height);
                                graphics = Graphics.FromImage(bkg);
                                graphics.FillRectangle(Brushes.White, 0, 0, bkg.Width, bkg.Height);
                                // The legend sits at x = 5 and the map starts at legend width + 5.
                                // With a 300-pixel legend the map starts at 305, and the black
                                // separator is drawn at x = 303 from y = 5 to 5 pixels above the
                                // bottom.
                                graphics.DrawImage(legend_bmp, new Rectangle(5, 5, legend_bmp.Width, legend_bmp.Height));
                                graphics.DrawImage(image_bmp, new Rectangle(legend_bmp.Width + 5, 5, image_bmp.Width, image_bmp.Height));
                                graphics.DrawLine(Pens.Black, new Point(legend_bmp.Width + 3, 5), new Point(legend_bmp.Width + 3, bkg.Height - 5));

                                // The earlier dialog already confirmed overwriting, so any
                                // existing file is removed before the composite is saved.
                                File.Delete(dlg.FileName);
                                switch (Path.GetExtension(dlg.FileName).ToLowerInvariant())
                                {
                                    case ".tif":
                                    case ".tiff":
                                        bkg.Save(dlg.FileName, ImageFormat.Tiff);
                                        break;
                                    case ".jpg":
                                    case ".jpeg":
                                        bkg.Save(dlg.FileName, ImageFormat.Jpeg);
                                        break;
                                    default:
                                        bkg.Save(dlg.FileName, ImageFormat.Png);
                                        break;
                                }
                            }
                            finally
                            {
                                // Disposes the graphics object and images even if loading or
                                // saving throws. The null checks cover a failure before an object
                                // was created. The -map and -leg files stay on disk beside the
                                // composite.
                                if (graphics != null)
                                    graphics.Dispose();
                                if (bkg != null)
                                    bkg.Dispose();
                                if (image_bmp != null)
                                    image_bmp.Dispose();
                                if (legend_bmp != null)
                                    legend_bmp.Dispose();

                            }
                        }
                    }
                    else
                    {
                        // Without the collective legend, the chosen file receives the map image
                        // alone. Any same-named -map and -leg files are deleted, so only the plain
                        // image remains under that name.
                        string tempName = Path.GetTempFileName();
                        using (MapGuiAutoLock mapLock = new MapGuiAutoLock())
                        {
                            string tempImageName = tempName + Path.GetExtension(dlg.FileName);
                            viewer.ExportToImage(tempImageName, viewer.VisibleExtent, PictureWidth, PictureHeigth, 90, 0, resolution);

                            string mapname = Path.GetFullPath(dlg.FileName);
                            mapname = mapname.Substring(0, mapname.Length - Path.GetExtension(dlg.FileName).Length);
                            mapname = mapname + "-map" + Path.GetExtension(dlg.FileName);

                            string legname = Path.GetFullPath(dlg.FileName);
                            legname = legname.Substring(0, legname.Length - Path.GetExtension(dlg.FileName).Length);
                            legname = legname + "-leg" + Path.GetExtension(dlg.FileName);


                            File.Delete(mapname);
                            File.Delete(legname);
                            File.Delete(dlg.FileName);
                            File.Copy(tempImageName, dlg.FileName);
                            FileInfo fi = new FileInfo(tempName);
                            foreach (var tmpFile in fi.Directory.GetFiles(fi.Name + ".*"))
                            {
                                tmpFile.Delete();
                            }
                            fi.Delete();
                        }
                    }

                    // Redraws through the factory's shared viewer once the export has finished.
                    GisViewFactory.Instance.Viewer.Refresh();
                }
            }
        }

        /// <summary>
        /// Switches the sending report to landscape. The sender must be an XtraReport, or the cast
        /// throws.
        /// </summary>
        private void rep_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            ((XtraReport)sender).Landscape = true;
        }


        #endregion override Methods
    }
}
