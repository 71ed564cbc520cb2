// Stand-in for the maker's APS library: its controls are plain Windows Forms controls here.
using System.Windows.Forms;

namespace APS.Forms.Controls
{
    public class APSListBox : ListBox { }

    public class APSLabel : Label { }

    public class APSButton : Button { }

    public class APSTextBox : TextBox { }

    public class APSCheckBox : CheckBox { }
}
