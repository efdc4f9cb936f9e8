/*
 * Copies a label definition onto TatukGIS label parameters: font, outline, position, a background
 * chosen from None, Halo or Box, and the text, shortened when the definition asks for truncation.
 */
using System;
using System.Linq;
using System.Drawing;
using TatukGIS.NDK;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace PribeTia.GisPresentationFramework.LayerPainters
{
    /// <summary>
    /// Zestaw helperów wykrzystywany do rysowania layerów
    /// </summary>
    internal class LayerPaintersCommonHelper
    {
        /// <summary>
        /// A null or empty value hides the label and returns at once, leaving every other property
        /// of dest as it was. Callers use this to switch labels off.
        /// </summary>
        internal static void MapLabelsInfo(TGIS_ParamsLabel dest, LabelDefinitionType src, String labelValue)
        {
            if (String.IsNullOrEmpty(labelValue))
            {
                dest.Visible = false;
                return;
            }
            dest.Width = 20000;

            dest.Font = FontSerializer.String2Font(src.FontDefinition);
            // Pattern and OutlinePattern start as Clear; only the Box case below makes the pattern
            // Solid.
            dest.OutlineColor = Color.White;
            dest.OutlinePattern = TGIS_BrushStyle.Clear;
            dest.Pattern = TGIS_BrushStyle.Clear;
            // Position is cast by numeric value, so the two enumerations must keep matching
            // values.
            dest.Position = (TGIS_LabelPositions)src.Position;

            // A clear pattern draws a halo of Color around the text; None clears it.
            switch (src.LabelBackground)
            {
                // A background value outside these three cases leaves FontColor and Color on dest
                // unchanged.
                case LabelBackgroundType.None:
                    dest.FontColor = src.FontColor.GetColor();
                    dest.Color = Color.Transparent;
                    break;
                case LabelBackgroundType.Halo:
                    dest.FontColor = src.FontColor.GetColor();
                    dest.Color = Color.White;
                    dest.Pattern = TGIS_BrushStyle.Clear;
                    break;
                case LabelBackgroundType.Box:
                    dest.FontColor = src.FontColor.GetColor();
                    dest.Color = Color.White;
                    dest.Pattern = TGIS_BrushStyle.Solid;
                    break;
            }
            // Truncation appends "..." only to a value longer than the limit.
            // Example: "Warsaw" with a limit of 3 gives "War...".
            dest.Value = src.LabelShowStyle == LabelShowStyleType.FullText || labelValue.Length <= src.LabelTruncLenght
                ? labelValue
                : string.Format("{0}...", labelValue.Substring(0, Math.Min(labelValue.Length, src.LabelTruncLenght)));
            dest.Visible = true;
        }
    }
}
