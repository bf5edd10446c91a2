/*
 * Pixel-level helpers over a Bitmap. CountDark sums darkness over a cell or over every cell of an
 * McField grid. IdentifyMark finds a dark square near the top-left, top-right or bottom-left
 * corner, using a threshold ratio read from settings. DrawMark paints such a square back onto a
 * bitmap. Sizes and thresholds come from shared PubVars values, and every pixel is read through
 * GetPixel.
 */
using System;
using System.Text;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Imaging;

using McScanner.Define.Objects;
using McScanner.Tools;
using McScanner.Commands;
using ElteLor.Windows.Forms;
using Unit = McScanner.Tools.GraphicTools.Unit;

namespace McScanner
{
    public class Helper
    {
        public Helper()
        {
        }

        /// <summary>
        /// Returns a list already holding capacity null entries, so indexes 0 to capacity-1 can be
        /// assigned directly; zero or a negative count gives an empty list.
        /// </summary>
        public static ArrayList New(int capacity)
        {
            ArrayList t = new ArrayList();
            for (int i = 0; i < capacity; i++)
                t.Add(null);
            return t;
        }

        /// <summary>
        /// Shifts the clone by dx and dy, which are given in points and truncated to whole internal
        /// units after conversion.
        /// </summary>
        public static McField CopyField(McField f, int dx, int dy)
        {
            McField field = (McField)f.Clone();

            int intdx = (int)Unit.Convert(dx, Unit.Point, Unit.InternalUnit);
            int intdy = (int)Unit.Convert(dy, Unit.Point, Unit.InternalUnit);
            field.Location += new Point(intdx, intdy);
            return field;
        }

        public static McField CopyField(McField f)
        {
            return CopyField(f, 0, 0);
        }

        /// <summary>
        /// The Rectangle converts implicitly to RectangleF, and 0 selects sampling based on
        /// resolution.
        /// </summary>
        public static float CountDark(Bitmap b, Rectangle cell)
        {
            return CountDark(b, cell, 0);
        }

        /// <summary>
        /// Đếm số lượng tối trong cell
        /// </summary>
        /// <param name="b">Bitmap kiểm tra</param>
        /// <param name="cell">Vùng ô cần đếm</param>
        /// <param name="nLine">Số bước lấy mẫu (0: theo độ phân giải)</param>
        /// <returns></returns>
        public static float CountDark(Bitmap b, RectangleF cell, int nLine)
        {
            // Samples every pixel below 200 dpi vertical resolution and every second pixel at 200
            // dpi or above.
            int dScale = b.VerticalResolution < 200 ? 1 : 2;
            // The cell shrinks by PubVars.Mpt percent on each side; a 40x20 cell with Mpt 10 loses
            // 4 and 2 at each edge and becomes 32x16.
            float hs1 = cell.Width * PubVars.Mpt / 100;
            float hs2 = cell.Height * PubVars.Mpt / 100;
            cell.Location = new PointF(cell.Left + hs1, cell.Top + hs2);
            cell.Width -= hs1 * 2;
            cell.Height -= hs2 * 2;
            float stepI = dScale, stepJ = dScale;
            // With nLine set, each axis takes about nLine evenly spaced samples, or steps one
            // pixel when the cell is no larger than nLine.
            if (nLine != 0)
            {
                stepI = cell.Width > nLine ? cell.Width / nLine : 1;
                stepJ = cell.Height > nLine ? cell.Height / nLine : 1;
            }
            float t = 0;
            for (float x = cell.Left; x < cell.Left + cell.Width; x += stepI)
                for (float y = cell.Top; y < cell.Top + cell.Height; y += stepJ)
                {
                    // Black adds 1 and white 0, so the result is a sum that grows with the number
                    // of samples, not an average.
                    t += 1 - b.GetPixel((int)Math.Round(x), (int)Math.Round(y)).GetBrightness();
                }
            return t;
        }

        /// <summary>
        /// Rows follow GridSize.X and columns GridSize.Y. CellSize.X is a cell's height and
        /// CellSize.Y its width, so cell (r, c) starts at Left + c*CellSize.Y, Top + r*CellSize.X.
        /// </summary>
        public static float[][] CountDark(Bitmap b, McField f, float stdDark)
        {
            Point sz = f.GridSize;
            PointF cellSize = f.CellSize;
            float[][] ret = new float[sz.X][];
            for (int r = 0; r < sz.X; r++)
            {
                ret[r] = new float[sz.Y];
                for (int c = 0; c < sz.Y; c++)
                {
                    RectangleF rec = new RectangleF(f.Left + c * cellSize.Y, f.Top + r * cellSize.X, cellSize.Y, cellSize.X);
                    ret[r][c] = Helper.CountDark(b, rec, 0);
                    ret[r][c] = Math.Max(1, ret[r][c]);
                    // With stdDark positive, the sum becomes its relative distance from
                    // Npt*stdDark/100. Npt 100 with stdDark 50 gives a reference of 50, so 75
                    // becomes 0.5 and the floor value 1 becomes -0.98.
                    if (stdDark > 0)
                        ret[r][c] = (ret[r][c] - PubVars.Npt * stdDark / 100) / (PubVars.Npt * stdDark / 100);
                }
            }
            return ret;
        }

        /// <summary>
        /// Counts the pixels in the rectangle that are darker than PubVars.DarkLevel.
        /// </summary>
        private static int CountMark(Bitmap b, Rectangle rec)
        {
            int t = 0;
            for (int i = 0; i < rec.Width; i++)
                for (int j = 0; j < rec.Height; j++)
                {
                    if (b.GetPixel(i + rec.Left, j + rec.Top).GetBrightness() < PubVars.DarkLevel)
                        t++;
                }
            return t;
        }

        /// <summary>
        /// Scans outward from the top-left. For each distance i, j runs up to i, and both (i, j)
        /// and its mirror (j, i) are tested relative to minX, minY. Without a hint the band spans
        /// MarkArea - startIndent from startIndent; with one it spans 3*MaxDif starting MaxDif
        /// before the hint, never below startIndent.
        /// </summary>
        private static Point IdentifyMark1(Bitmap b, float ratio, int step, Point start)
        {
            Point ret = Point.Empty;
            int minX = PubVars.startIndent, minY = PubVars.startIndent;
            int delta = PubVars.MarkArea - PubVars.startIndent;
            if (!start.Equals(Point.Empty))
            {
                minX = start.X - PubVars.MaxDif > PubVars.startIndent ? start.X - PubVars.MaxDif : PubVars.startIndent;
                minY = start.Y - PubVars.MaxDif > PubVars.startIndent ? start.Y - PubVars.MaxDif : PubVars.startIndent;
                delta = PubVars.MaxDif * 3;
            }

            for (int i = 0; i <= delta; i += step)
                for (int j = 0; j <= i; j += step)
                    if (ret.Equals(Point.Empty) || i + j + minX + minY < ret.X + ret.Y)
                    {
                        Color c = b.GetPixel(i + minX, j + minY);
                        if (c.GetBrightness() < PubVars.DarkLevel)
                        {
                            int cM = CountMark(b, new Rectangle(i + minX, j + minY, PubVars.MarkSize, PubVars.MarkSize));
                            if (cM > ratio * PubVars.MarkSize * PubVars.MarkSize)
                                ret = new Point(i + minX, j + minY);
                        }
                        if (i != j)
                        {
                            Color t = b.GetPixel(j + minX, i + minY);
                            if (t.GetBrightness() < PubVars.DarkLevel)
                            {
                                int cM2 = CountMark(b, new Rectangle(j + minX, i + minY, PubVars.MarkSize, PubVars.MarkSize));
                                if (cM2 > ratio * PubVars.MarkSize * PubVars.MarkSize)
                                    ret = new Point(j + minX, i + minY);
                            }
                        }
                    }
            return ret;
        }

        /// <summary>
        /// Top-right variant: x runs leftwards from minX, the checked square lies left of the
        /// candidate, and the smallest y - x is preferred.
        /// </summary>
        private static Point IdentifyMark2(Bitmap b, float ratio, int step, Point start)
        {
            Point ret = Point.Empty;
            int minX = b.Width - PubVars.startIndent, minY = PubVars.startIndent;
            int delta = PubVars.MarkArea - PubVars.startIndent;
            if (!start.Equals(Point.Empty))
            {
                minX = start.X + PubVars.MaxDif < b.Width - PubVars.startIndent ? start.X + PubVars.MaxDif : b.Width - PubVars.startIndent;
                minY = start.Y - PubVars.MaxDif > PubVars.startIndent ? start.Y - PubVars.MaxDif : PubVars.startIndent;
                delta = PubVars.MaxDif * 3;
            }

            for (int i = 0; i <= delta; i += step)
                for (int j = 0; j <= i; j += step)
                    if (ret.Equals(Point.Empty) || j + minY - minX + i < ret.Y - ret.X)
                    {
                        Color c = b.GetPixel(minX - i, j + minY);
                        if (c.GetBrightness() < PubVars.DarkLevel)
                        {
                            int cM = CountMark(b, new Rectangle(minX - i - PubVars.MarkSize, j + minY, PubVars.MarkSize, PubVars.MarkSize));
                            if (cM > ratio * PubVars.MarkSize * PubVars.MarkSize)
                                ret = new Point(minX - i, j + minY);
                        }
                        if (i != j)
                        {
                            Color t = b.GetPixel(minX - j, i + minY);
                            if (t.GetBrightness() < PubVars.DarkLevel)
                            {
                                int cM2 = CountMark(b, new Rectangle(minX - j - PubVars.MarkSize, i + minY, PubVars.MarkSize, PubVars.MarkSize));
                                if (cM2 > ratio * PubVars.MarkSize * PubVars.MarkSize)
                                    ret = new Point(minX - j, i + minY);
                            }
                        }
                    }
            return ret;
        }

        /// <summary>
        /// Bottom-left variant: y runs upwards from minY, the checked square lies above the
        /// candidate, and the smallest x - y is preferred.
        /// </summary>
        private static Point IdentifyMark3(Bitmap b, float ratio, int step, Point start)
        {
            Point ret = Point.Empty;
            int minX = PubVars.startIndent, minY = b.Height - PubVars.startIndent;
            int delta = PubVars.MarkArea - PubVars.startIndent;
            if (!start.Equals(Point.Empty))
            {
                minX = start.X - PubVars.MaxDif > PubVars.startIndent ? start.X - PubVars.MaxDif : PubVars.startIndent;
                minY = start.Y + PubVars.MaxDif < b.Height - PubVars.startIndent ? start.Y + PubVars.MaxDif : b.Height - PubVars.startIndent;
                delta = PubVars.MaxDif * 3;
            }

            for (int i = 0; i <= delta; i += step)
                for (int j = 0; j <= i; j += step)
                    if (ret.Equals(Point.Empty) || i + minX - minY + j < ret.X - ret.Y)
                    {
                        Color c = b.GetPixel(i + minX, minY - j);
                        if (c.GetBrightness() < PubVars.DarkLevel)
                        {
                            int cM = CountMark(b, new Rectangle(i + minX, minY - j - PubVars.MarkSize, PubVars.MarkSize, PubVars.MarkSize));
                            if (cM > ratio * PubVars.MarkSize * PubVars.MarkSize)
                                ret = new Point(i + minX, minY - j);
                        }
                        if (i != j)
                        {
                            Color t = b.GetPixel(j + minX, minY - i);
                            if (t.GetBrightness() < PubVars.DarkLevel)
                            {
                                int cM2 = CountMark(b, new Rectangle(j + minX, minY - i - PubVars.MarkSize, PubVars.MarkSize, PubVars.MarkSize));
                                if (cM2 > ratio * PubVars.MarkSize * PubVars.MarkSize)
                                    ret = new Point(j + minX, minY - i);
                            }
                        }
                    }
            return ret;
        }

        public static Point IdentifyMark(Bitmap b, int posType, Point start)
        {
            // If the MarkPercent setting cannot be read, the error is shown and the search still
            // runs with 0.8.
            float ratio = 0.8f;
            try
            {
                ratio = Common.ReadFloatSetting("MarkPercent");
            }
            catch (Exception e) { MsgBox.Show(e.Message); }
            int step = 1;
            // posType 1 searches the top-left and 2 the top-right; any other value searches the
            // bottom-left.
            if (posType == 1)
                return IdentifyMark1(b, ratio, step, start);
            else if (posType == 2)
                return IdentifyMark2(b, ratio, step, start);
            else
                return IdentifyMark3(b, ratio, step, start);
        }

        public static Point IdentifyMark(Bitmap b, int posType)
        {
            return IdentifyMark(b, posType, Point.Empty);
        }

        /// <summary>
        /// Fills an inclusive square MarkSize+1 pixels on a side. Type 0 and unknown types extend
        /// right and down from p, type 1 left and down, and type 2 right and up. A point equal to
        /// Point.Empty is skipped.
        /// </summary>
        public static void DrawMark(ref Bitmap b, Point p, int Type, Color color)
        {
            if (p.Equals(Point.Empty)) return;
            int x1 = p.X, y1 = p.Y, x2 = p.X + PubVars.MarkSize, y2 = p.Y + PubVars.MarkSize;
            if (Type == 1)
            {
                x1 = p.X - PubVars.MarkSize;
                x2 = p.X;
            }
            else if (Type == 2)
            {
                y1 = p.Y - PubVars.MarkSize;
                y2 = p.Y;
            }
            for (int i = x1; i <= x2; i++)
                for (int j = y1; j <= y2; j++)
                    b.SetPixel(i, j, color);

        }
    }
}
