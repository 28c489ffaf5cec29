/*
 * Draws a filled rectangle with rounded corners using GDI+. DrawRoundRect builds one path of four
 * corner arcs joined by straight edges, fills it, then strokes it; any exception goes to
 * PelreVikMain.AddException instead of reaching the caller.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace PelreVik
{
    public sealed class GraphicExtensions
    {
        public static void DrawRoundRect(Graphics gr, Pen pen, float radius, Rectangle rect, Color backcolor)
        {
            try
            {
                GraphicsPath path = new GraphicsPath();
                // Each corner arc sits in a square 2*radius wide; for rect (0,0,100,50) and radius
                // 10, this top-left arc spans (0,0)-(20,20) from 180 to 270 degrees.
                path.AddArc(rect.X, rect.Y, 2 * radius, 2 * radius, 180, 90);
                path.AddLine(rect.X + radius, rect.Y, rect.X + rect.Width - radius, rect.Y);
                path.AddArc(rect.X + rect.Width - 2 * radius, rect.Y, 2 * radius, 2 * radius, 270, 90);
                path.AddLine(rect.X + rect.Width, rect.Y + radius, rect.X + rect.Width, rect.Y + rect.Height - radius);
                path.AddArc(rect.X + rect.Width - 2 * radius, rect.Y + rect.Height - 2 * radius, 2 * radius, 2 * radius, 0, 90);
                path.AddLine(rect.X + radius, rect.Y + rect.Height, rect.X + rect.Width - radius, rect.Y + rect.Height);
                path.AddArc(rect.X, rect.Y + rect.Height - 2 * radius, 2 * radius, 2 * radius, 90, 90);
                path.AddLine(rect.X, rect.Y + radius, rect.X, rect.Y + rect.Height - radius);

                // Filling before drawing keeps the outline on top of the fill.
                gr.FillPath(new SolidBrush(backcolor), path);
                gr.DrawPath(pen, path);
            }
            catch (Exception exp)
            {
                PelreVikMain.AddException(exp);
            }
        }
    }
}
