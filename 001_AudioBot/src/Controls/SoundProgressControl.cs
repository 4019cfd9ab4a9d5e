/*
 * Signal display plus file-name and task labels, built only by InitializeComponent.
 */
using System.Windows.Forms;

namespace AudioBot.Controls
{
    public partial class SoundProgressControl : UserControl
    {
        public SoundProgressControl()
        {
            InitializeComponent();


        }
    }
}
