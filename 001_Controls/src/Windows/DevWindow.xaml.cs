/*
 * A dialog that edits a Device through the window's binding group. On load it binds to the given
 * device, or a new one, and starts an edit. OK parses the hex ID text, commits the edit and closes
 * with a true result. Cancel discards the pending edits.
 */
using System.Windows;
using System.Windows.Data;
using Fenralin.KAUConfig.Controls.Classes.Structure;
using UniLib;
// ReSharper disable once CheckNamespace
// ReSharper disable once IdentifierTypo

namespace Fenralin.KAUConfig.Controls.Windows
{
    /// <summary>
    ///     Логика взаимодействия для DevWindow.xaml
    /// </summary>
    public partial class DevWindow
    {
        public Device Dev { get; set; }

        public DevWindow()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }

        private void BtnOK_OnClick(object sender, RoutedEventArgs e)
        {
            // The text must yield at least two bytes, or the indexing throws. The second parsed
            // byte is passed as TwoByteID's first argument.
            var id = MainControl.GetHexDataFromText(txtAUID.Text);
            Dev.ID = new Classes.TwoByteID(id[1], id[0]);
            BindingGroup.CommitEdit();
            DialogResult = true;
            Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            BindingGroup.CancelEdit();
            Close();
        }

        private void DevWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (Dev == null)
            {
                Dev = new Device();
            }
            DataContext = Dev;
            // The edit starts after the DataContext is set, so CancelEdit reverts changes made to
            // this device.
            BindingGroup.BeginEdit();
        }
    }
}
