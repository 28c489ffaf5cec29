/*
 * Shows a bitmap of 128 device states as DevStateCtrl controls in four rows, built in code when
 * the window loads. The byte array and inversion flag are kept from the constructor and read only
 * at that point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using UniLib.Controls;

namespace UniLib
{
	/// <summary>
	/// Логика взаимодействия для DevStateWindow.xaml
	/// </summary>
	public partial class DevStateWindow
	{
		private readonly byte[] _array;
		private readonly bool _invert;

		public DevStateWindow(byte[] array, bool invert)
		{
			_array = array;
			_invert = invert;

			InitializeComponent();
		}

		protected override void OnSourceInitialized(System.EventArgs e)
		{
			IconHelper.RemoveIcon(this);
		}

		private void DevStateWindow_OnLoaded(object sender, RoutedEventArgs e)
		{
			// BitArray numbers bits least-significant first within each byte, so address i maps to
			// bit i % 8 of byte i / 8; for example, address 9 is bit 1 of byte 1. The array needs
			// at least 16 bytes, or the indexing below throws.
			var ba = new BitArray(_array);
			var list = new List<DevState>();

			for (byte i = 0; i < 128; i++)
			{
				var dev = new DevState {Address = i};
				if (_invert)
				{
					// With invert set, a cleared bit is shown as true.
					dev.State = !ba[i];
				}
				else
				{
					dev.State = ba[i];
				}
				
				list.Add(dev);
			}

			var mainStack = new StackPanel
							{
								Orientation = Orientation.Vertical,
								Margin = new Thickness(3)
							
							};
			
			for (Int32 j = 0; j < 4; j++)
			{
				var stack = new StackPanel
				            {
				            	Orientation = Orientation.Horizontal
				            };
				
				for (Int32 i = 1; i <= 32; i++)
				{
					Int32 num = 32*j + i;
					if (list.Count <= num)
						continue;

					var ctrl = new DevStateCtrl(list[num]);
					
					stack.Children.Add(ctrl);
				}

				mainStack.Children.Add(stack);
			}

			mainGrid.Children.Add(mainStack);
		}
	}
}
