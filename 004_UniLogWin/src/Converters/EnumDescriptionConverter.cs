/*
 * Turns an enum value into the text of the DescriptionAttribute on its field, both as an extension
 * method and through a WPF value converter that calls it. Failures are logged and yield an empty
 * string.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using Fenralin.Logging;

namespace UniLib.Converters
{
	/// <summary>
	/// Текст состояния из атрибута Description (без WPF)
	/// </summary>
	public static class EnumDescriptionExtensions
	{
		public static string GetEnumDescription(this Enum enumObj)
		{
			try
			{
				var fi = enumObj.GetType().GetField(enumObj.ToString());

				if (fi == null)
					return string.Empty;

				var attrArray = fi.GetCustomAttributes(false);

				if (attrArray.Length == 0)
					return enumObj.ToString();

				// Only the first attribute is examined, so the result is empty when that attribute
				// is not a DescriptionAttribute.
				var attrib = attrArray[0] as DescriptionAttribute;
				return attrib != null ? attrib.Description : string.Empty;
			}
			catch (Exception ex)
			{
				LogEx.AddException(ex);
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// Конвертер для представление состояния в текстовом виде
	/// </summary>
	public class EnumDescriptionConverter : IValueConverter
	{
		public static string GetEnumDescription(Enum enumObj)
		{
			return enumObj.GetEnumDescription();
		}
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null value reaches the helper, where the null dereference is caught and gives an
			// empty string. A non-enum value throws InvalidCastException here, outside that try.
			var myEnum = (Enum) value;
			string description = GetEnumDescription(myEnum);
			return description;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return string.Empty;
		}

	}
}
