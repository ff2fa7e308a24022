using System.Windows.Media;

namespace Briveto.Madori.Common
{
    /// <summary>
    /// The colour picker of the setting dialogs.
    /// </summary>
    public class ColorDialog
    {
        /// <summary>
        /// Opens the Windows colour dialog on the colour of the given brush and returns the chosen
        /// colour, or the brush's own colour when the dialog is cancelled.
        /// </summary>
        public Color ShowColorDialog(Brush current)
        {
            Color color = current is SolidColorBrush ? ((SolidColorBrush)current).Color : Colors.Black;
            using (var dialog = new System.Windows.Forms.ColorDialog())
            {
                dialog.FullOpen = true;
                dialog.Color = System.Drawing.Color.FromArgb(color.R, color.G, color.B);
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return Color.FromRgb(dialog.Color.R, dialog.Color.G, dialog.Color.B);
                }
            }
            return color;
        }
    }
}
