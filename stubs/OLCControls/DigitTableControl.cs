// Stand-in for OLCControls.DigitTableControl of the maker's control library OLCControls (no registry serves it):
// a grid of numbered cells, each on or off. A click toggles a cell and reports it by CellSelected or CellCleared.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OLCControls
{
    /// <summary>
    /// Событие ячейки: строка, столбец (с 0) и номер ячейки (с 1).
    /// </summary>
    public delegate void CellEventHandler(int row, int column, int value);

    /// <summary>
    /// Таблица пронумерованных ячеек, каждая включена или выключена.
    /// </summary>
    public class DigitTableControl : UserControl
    {
        private int rowCount = 1;
        private int columnCount = 1;
        private Color checkedColor = Color.DarkGray;
        private Color gridColor = Color.Black;
        private Orientation incrementDirection = Orientation.Horizontal;

        public DigitTableControl()
        {
            CellStates = new CellStateCollection(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        /// <summary>Ячейка включена щелчком.</summary>
        public event CellEventHandler CellSelected;
        /// <summary>Ячейка выключена щелчком.</summary>
        public event CellEventHandler CellCleared;

        /// <summary>Состояния ячеек по номеру ячейки минус 1.</summary>
        public CellStateCollection CellStates { get; }

        public int RowCount
        {
            get { return rowCount; }
            set { rowCount = Math.Max(1, value); CellStates.Resize(rowCount * columnCount); }
        }

        public int ColumnCount
        {
            get { return columnCount; }
            set { columnCount = Math.Max(1, value); CellStates.Resize(rowCount * columnCount); }
        }

        public Color CheckedColor
        {
            get { return checkedColor; }
            set { checkedColor = value; Invalidate(); }
        }

        public Color GridColor
        {
            get { return gridColor; }
            set { gridColor = value; Invalidate(); }
        }

        /// <summary>Направление нумерации: по строкам (Horizontal) или по столбцам (Vertical).</summary>
        public Orientation IncrementDirection
        {
            get { return incrementDirection; }
            set { incrementDirection = value; Invalidate(); }
        }

        /// <summary>Включить ячейку с индексом index (номер ячейки минус 1).</summary>
        public void CellSelect(int index)
        {
            CellStates[index] = true;
        }

        /// <summary>Выключить ячейку с индексом index (номер ячейки минус 1).</summary>
        public void CellClear(int index)
        {
            CellStates[index] = false;
        }

        private int IndexOf(int row, int column)
        {
            return incrementDirection == Orientation.Horizontal ? row * columnCount + column : column * rowCount + row;
        }

        private RectangleF CellBounds(int row, int column)
        {
            float w = (ClientSize.Width - 1) / (float)columnCount;
            float h = (ClientSize.Height - 1) / (float)rowCount;
            return new RectangleF(column * w, row * h, w, h);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left || ClientSize.Width < 2 || ClientSize.Height < 2)
                return;
            int column = e.X * columnCount / (ClientSize.Width - 1);
            int row = e.Y * rowCount / (ClientSize.Height - 1);
            if (column < 0 || column >= columnCount || row < 0 || row >= rowCount)
                return;
            int index = IndexOf(row, column);
            bool state = !CellStates[index];
            CellStates[index] = state;
            CellEventHandler handler = state ? CellSelected : CellCleared;
            if (handler != null)
                handler(row, column, index + 1);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (SolidBrush fill = new SolidBrush(checkedColor))
            using (SolidBrush textBrush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            using (Pen pen = new Pen(gridColor))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                for (int row = 0; row < rowCount; row++)
                {
                    for (int column = 0; column < columnCount; column++)
                    {
                        RectangleF cell = CellBounds(row, column);
                        int index = IndexOf(row, column);
                        if (CellStates[index])
                            e.Graphics.FillRectangle(fill, cell);
                        e.Graphics.DrawRectangle(pen, cell.X, cell.Y, cell.Width, cell.Height);
                        e.Graphics.DrawString((index + 1).ToString(), Font, textBrush, cell, format);
                    }
                }
            }
        }

        /// <summary>
        /// Состояния ячеек; изменение перерисовывает таблицу.
        /// </summary>
        public class CellStateCollection
        {
            private readonly Control owner;
            private bool[] states = new bool[1];

            internal CellStateCollection(Control owner)
            {
                this.owner = owner;
            }

            public bool this[int index]
            {
                get { return states[index]; }
                set { states[index] = value; owner.Invalidate(); }
            }

            internal void Resize(int count)
            {
                Array.Resize(ref states, count);
                owner.Invalidate();
            }
        }
    }
}
