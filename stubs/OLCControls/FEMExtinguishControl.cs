// Stand-in for OLCControls.FEMExtinguishControl of the maker's control library OLCControls (no registry serves it):
// the time chart of an extinguishing start: the evacuation delay, the start pulses after it and the equipment pulse,
// drawn to scale from the four values the form sets.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OLCControls
{
    /// <summary>
    /// Временная диаграмма пуска пожаротушения.
    /// </summary>
    public class FEMExtinguishControl : UserControl
    {
        private byte evacuationTime;
        private byte startImpulseDuration;
        private int startPulsesInterval;
        private byte equipmentImpulseDuration;

        public FEMExtinguishControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        /// <summary>Время эвакуации (задержка пуска), с.</summary>
        public byte EvacuationTime
        {
            get { return evacuationTime; }
            set { evacuationTime = value; Invalidate(); }
        }

        /// <summary>Длительность импульса пуска, с.</summary>
        public byte StartImpulseDuration
        {
            get { return startImpulseDuration; }
            set { startImpulseDuration = value; Invalidate(); }
        }

        /// <summary>Интервал между импульсами пуска, с.</summary>
        public int StartPulsesInterval
        {
            get { return startPulsesInterval; }
            set { startPulsesInterval = value; Invalidate(); }
        }

        /// <summary>Длительность импульса управления оборудованием, с.</summary>
        public byte EquipmentImpulseDuration
        {
            get { return equipmentImpulseDuration; }
            set { equipmentImpulseDuration = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int interval = Math.Max(startPulsesInterval, startImpulseDuration);
            int total = Math.Max(Math.Max(evacuationTime + 2 * interval + startImpulseDuration, equipmentImpulseDuration), 1);
            const int left = 110;
            int width = Math.Max(ClientSize.Width - left - 10, 10);
            int rowHeight = Math.Max((ClientSize.Height - 20) / 3, 12);
            Func<int, float> x = t => left + t * (float)width / total;
            string[] names = { "Эвакуация", "Пуск", "Оборудование" };
            string[] values =
            {
                evacuationTime + " с",
                startImpulseDuration + " с через " + startPulsesInterval + " с",
                equipmentImpulseDuration + " с"
            };
            using (Brush text = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            using (Brush bar = new SolidBrush(Enabled ? Color.IndianRed : SystemColors.ControlDark))
            using (Pen axis = new Pen(SystemColors.ControlDarkDark))
            {
                for (int i = 0; i < 3; i++)
                {
                    int y = 5 + i * rowHeight;
                    int barTop = y + Font.Height + 2;
                    int barHeight = Math.Max(rowHeight - Font.Height - 8, 4);
                    g.DrawString(names[i], Font, text, 5, barTop);
                    g.DrawString(values[i], Font, text, left, y);
                    g.DrawLine(axis, left, barTop + barHeight, left + width, barTop + barHeight);
                    if (i == 0)
                        g.FillRectangle(bar, x(0), barTop, x(evacuationTime) - x(0), barHeight);
                    else if (i == 2)
                        g.FillRectangle(bar, x(0), barTop, x(equipmentImpulseDuration) - x(0), barHeight);
                    else if (startImpulseDuration > 0)
                        for (int t = evacuationTime; t < total; t += Math.Max(interval, 1))
                            g.FillRectangle(bar, x(t), barTop, x(Math.Min(t + startImpulseDuration, total)) - x(t), barHeight);
                }
                g.DrawString("0", Font, text, left, ClientSize.Height - Font.Height - 2);
                string end = total + " с";
                g.DrawString(end, Font, text, left + width - g.MeasureString(end, Font).Width, ClientSize.Height - Font.Height - 2);
            }
        }
    }
}
