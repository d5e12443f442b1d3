using System.Windows.Forms;

namespace App.Common
{
    /// <summary>
    /// The base of the program's forms.
    /// </summary>
    public class CustomForm : Form
    {
    }
}
