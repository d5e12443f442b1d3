using System.Windows.Forms;

namespace App.Common
{
    /// <summary>
    /// The panel that holds the profile and format choices.
    /// </summary>
    public class OptionsPanel : Panel
    {
    }
}
