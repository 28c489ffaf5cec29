/*
 * A small rectangle that shows the buffer state: red with a "buffer holds messages" tooltip, green
 * with a "buffer empty" tooltip, or transparent with no tooltip after Reset.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace Fenralin.KAUConfig.Controls.Controls
{

    public partial class BufferIndicatorCtrl
    {
        public BufferIndicatorCtrl()
        {
            InitializeComponent();
        }

        public void SetValue(bool value)
        {
            string message;
            Color color;

            // ReSharper disable ConvertIfStatementToConditionalTernaryExpression
            if (value)
            {
                color = Colors.Red;
                message = "Буфер содержит сообщения";
            }
            else
            {
                color = Colors.Green;
                message = "Буфер пуст";
            }
            // ReSharper restore ConvertIfStatementToConditionalTernaryExpression

            rect.Fill = new SolidColorBrush(color);
            rect.ToolTip = message;
        }

        public void Reset()
        {
            rect.Fill = new SolidColorBrush(Colors.Transparent);
            rect.ToolTip = string.Empty;
        }

    }
}
