/*
 * Provides property-change notification for bound view models. It also defines a log entry that
 * records a byte frame with its timestamp, direction, hex form and text, and renders itself as one
 * semicolon-separated line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UniLib.Enums;

namespace UniLib
{
	/// <summary>
	/// Базовая вьюмодель
	/// </summary>
	public class ViewModelBase : INotifyPropertyChanged
	{
		#region Реализтация INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate first means that a handler removed between the null check and
			// the call cannot cause a null invocation.
			var handler = PropertyChanged;

			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}

	public class Event : ViewModelBase
	{
		private string _text;

		public int Number {get; set;}
		public EDirection Direction { get; set; }

		public DateTime Time { get; private set; }
		public string HexData { get; private set; }
		public string Text
		{
			get { return _text; }
			set
			{
				_text = value;
				OnPropertyChanged("Text");
			}
		}

		public Event(List<byte> data, string text, EDirection direction)
		{
			// Time and HexData are fixed here, and HexData is not recomputed when Data is later
			// replaced.
			Time = DateTime.Now;
			Text = text;
			Direction = direction;
			HexData = Common.HexArrayToString(data);
			// Copies the list, so later changes to the caller's buffer do not reach Data.
			Data = new List<byte>(data);
		}

		public List<byte> Data { get; set; }

		public override string ToString()
		{
			string prefix = string.Empty;
			switch (Direction)
			{
				case EDirection.In:
					prefix = "=>";
					break;
				case EDirection.Out:
					prefix = "<=";
					break;
				case EDirection.Error:
					prefix = "??";
					break;
				case EDirection.Cycle:
					prefix = "<>";
					break;
			}


			// Writes prefix, then time and hex each as =\"...\", then Text, each followed by a
			// semicolon. A direction not listed above leaves the prefix empty.
			return string.Format("{0};=\"{1:dd.MM.yyyy HH:mm:ss.fff}\";=\"{2}\";{3};", prefix, Time, HexData, Text);
		}
	}
}
