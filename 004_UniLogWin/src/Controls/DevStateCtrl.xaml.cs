using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace UniLib.Controls
{
	/// <summary>
	/// Логика взаимодействия для DevStateCtrl.xaml
	/// </summary>
	public partial class DevStateCtrl
	{
		public DevStateCtrl(DevState dev)
		{
			InitializeComponent();
			// XAML bindings in this control resolve against the given DevState.
			DataContext = dev;
		}
	}
}
