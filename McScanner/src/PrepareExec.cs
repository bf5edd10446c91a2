/*
 * Reads the marks on one scanned page against a template in PageParams. The constructor does all
 * the measuring. It finds the registration marks, turns their offset from the template into Dx and
 * Dy, and checks distances between marks. It then has CalculateMatrix store a dark-ratio matrix
 * per field, which may auto-shift fields that read badly. CompResult(ref DataRow) and ScanResult
 * only turn those stored matrices into answer strings. Problems are reported through the shared
 * PubVars.ErrCode, which CompResult checks before writing anything.
 */
using System;
using System.Drawing;
using System.Linq;

namespace McScanner
{
    public class PrepareExec
    {
        private Bitmap b;
        /// <summary>
        /// Indexed by field number. Each entry is the float[][] that Helper.CountDark returned for
        /// the field with its own StdDark threshold.
        /// </summary>
        private System.Collections.ArrayList RelMatrix;

        /// <summary>
        /// Filled only in debug mode, with threshold 0, for viewing.
        /// </summary>
        public System.Collections.ArrayList ViewMatrix;
        /// <summary>
        /// An edge cell counts toward a shift only when its value is at or below -limited.
        /// </summary>
        private float limited = 0.2f;
        /// <summary>
        /// The share of an edge's cells that must count before a shift is taken.
        /// </summary>
        private float percentOfPos = 0.75f;
        /// <summary>
        /// 0 makes the shift linear in the edge value; any other value squares it, keeping its
        /// sign.
        /// </summary>
        private int diffpow = 1;
        public PageParams Params;
        /// <summary>
        /// Offset of the found mark from the template mark, added to every field by GetField.
        /// </summary>
        public int Dx;
        public int Dy;

        /// <summary>
        /// Gives a copy of the template field moved by Dx and Dy, or null for a number outside the
        /// list.
        /// </summary>
        private Define.Objects.McField GetField(int num)
        {
            if (num >= Params.ListFields.Count || num < 0) return null;
            return Helper.CopyField((Define.Objects.McField)Params.ListFields[num], Dx, Dy);
        }

        public PrepareExec(Bitmap b, PageParams pa)
        {
            // Each setting is read on its own. A failed read keeps the default, so one bad setting
            // does not block the others.
            try
            {
                limited = Common.ReadFloatSetting("ValuePositive");
            }
            catch
            { }
            try
            {
                percentOfPos = Common.ReadFloatSetting("PercentOfPositive");
            }
            catch
            { }
            try
            {
                diffpow = Common.ReadIntSetting("DiffPower");
            }
            catch
            { }
            this.b = b;
            RelMatrix = Helper.New(pa.ListFields.Count);
            ViewMatrix = Helper.New(pa.ListFields.Count);
            Params = pa;
            if (pa.MarkType != Define.Objects.MarkPositions.None)
            {
                Point l, r, bo, m;
                // TopRight uses the right mark; any other mark type with marks uses the left mark.
                // The corner number passed to IdentifyMark is kept as it stands.
                if (pa.MarkType == Define.Objects.MarkPositions.TopRight)
                {
                    l = Helper.IdentifyMark(b, 2, pa.RightMark);
                    m = pa.RightMark;
                }
                else
                {
                    l = Helper.IdentifyMark(b, 1, pa.LeftMark);
                    m = pa.LeftMark;
                }
                // A missing mark comes back as Point.Empty. Falling back to the template point
                // gives Dx = Dy = 0 and flags MarkNotFound.
                if (l.Equals(Point.Empty))
                {
                    PubVars.ErrCode = ErrorCode.MarkNotFound;
                    l = m;
                }
                Dx = l.X - m.X;
                Dy = l.Y - m.Y;
                // An offset over 99 pixels on either axis is flagged as ExtraDiff, but it is still
                // applied.
                if (System.Math.Abs(Dx) > 99 || System.Math.Abs(Dy) > 99)
                {
                    PubVars.ErrCode = ErrorCode.ExtraDiff;
                }
                if (pa.MarkType == Define.Objects.MarkPositions.Both)
                {
                    r = Helper.IdentifyMark(b, 2, pa.RightMark);
                    bo = Helper.IdentifyMark(b, 3, pa.BottMark);
                    // If any of the three marks is missing, all are reset to the template points
                    // and the shift is zeroed. The distance checks below then compare the template
                    // with itself.
                    if (r.Equals(Point.Empty) || bo.Equals(Point.Empty) || PubVars.ErrCode == ErrorCode.MarkNotFound)
                    {
                        PubVars.ErrCode = ErrorCode.MarkNotFound;
                        l = pa.LeftMark;
                        r = pa.RightMark;
                        bo = pa.BottMark;
                        Dx = Dy = 0;
                    }
                    int tplDx, scanDx, tplDy, scanDy;
                    double tplDist, scanDist;
                    // Compares the left-to-right mark distance in the template and the scan.
                    // Example: template offsets 3,4 give 5 and scan offsets 6,8 give 10, a gap of
                    // 5 that is flagged if above DhAllow.
                    tplDx = pa.RightMark.X - pa.LeftMark.X;
                    scanDx = r.X - l.X;
                    tplDy = pa.RightMark.Y - pa.LeftMark.Y;
                    scanDy = r.Y - l.Y;
                    tplDist = System.Math.Sqrt(tplDx * tplDx + tplDy * tplDy);
                    scanDist = System.Math.Sqrt(scanDx * scanDx + scanDy * scanDy);
                    if (System.Math.Abs(tplDist - scanDist) > PubVars.DhAllow) PubVars.ErrCode = ErrorCode.ExtraDiff;
                    // The same check for the left-to-bottom distance, against DvAllow.
                    tplDx = pa.BottMark.X - pa.LeftMark.X;
                    scanDx = bo.X - l.X;
                    tplDy = pa.BottMark.Y - pa.LeftMark.Y;
                    scanDy = bo.Y - l.Y;
                    tplDist = System.Math.Sqrt(tplDx * tplDx + tplDy * tplDy);
                    scanDist = System.Math.Sqrt(scanDx * scanDx + scanDy * scanDy);
                    if (System.Math.Abs(tplDist - scanDist) > PubVars.DvAllow) PubVars.ErrCode = ErrorCode.ExtraDiff;
                    // X is the bottom mark's X shift minus the left mark's; Y is the right mark's
                    // Y shift minus the left mark's. Example: left shifted by (2,3), bottom X by 5
                    // and right Y by 1 gives (3,-2).
                    Params.DiffSize = new Point(bo.X - pa.BottMark.X - (l.X - pa.LeftMark.X), r.Y - pa.RightMark.Y - (l.Y - pa.LeftMark.Y));
                }
            }
            // Must run last, as it needs b, Params, Dx and Dy set.
            CalculateMatrix();
        }

        /// <summary>
        /// Estimates a horizontal misplacement from the first and last columns of the field's
        /// matrix. Cells at or below -limited are counted and summed per side. One side must reach
        /// percentOfPos of the rows, or the result is 0. Example: 10 rows, percentOfPos 0.75, and 8
        /// first-column cells summing -4 against 1 last-column cell. Since 8 ≥ 7.5 and round(1/8) =
        /// 0, it goes on and r = 0.5. A first-column majority gives a positive r, a last-column
        /// majority a negative one.
        /// </summary>
        private int GetXDiff(Define.Objects.McField f)
        {
            float[][] matrix;
            matrix = (float[][])RelMatrix[f.FieldNum];
            if (matrix.Length == 1) return 0;//'de tiet kiem thoi gian tinh toan, va cung do bien toi 1 vach thi ko the co dc hien tuong dong - am nen dzay k bao h lam dc gia tri hop ly
            int numpositive = 0;
            int numnegative = 0;
            float rp = 0;
            float rn = 0;
            int i;
            for (i = 0; i < matrix.Length; i++)
            {
                if (matrix[i][0] <= -limited)
                {
                    numpositive++;
                    rp += matrix[i][0];
                }
                if (matrix[i][matrix[0].Length - 1] <= -limited)
                {
                    numnegative++;
                    rn += matrix[i][matrix[0].Length - 1];
                }
            }
            float r = 0;

            if (numpositive > 0 && numpositive >= percentOfPos * matrix.Length)
            {
                // When both sides have about the same count, the ratio rounds to 1 and no
                // direction can be chosen.
                if (System.Math.Round((float)numnegative / numpositive) == 1) return 0;
            }
            else if (numnegative > 0 && numnegative >= percentOfPos * matrix.Length)
            {
                if (System.Math.Round((float)numpositive / numnegative) == 1) return 0;
            }
            else return 0;
            //if center mean can not be determined - return 0

            if (numpositive > numnegative)
            {
                r = -rp / numpositive;
            }
            else
            {
                r = rn / numnegative;
            }
            // Integer division; a field narrower than its column count gives 0 and so no shift.
            int squareWidth = f.Width / matrix[0].Length;
            // The average edge value becomes a pixel shift by scaling it to one cell. With diffpow
            // 0 the shift is linear. Otherwise it is squared but keeps its sign. Example: r = 0.5
            // with cells 20 wide gives 10 when linear, or 5 when squared.
            if (diffpow == 0) return (int)(r * squareWidth);
            return (int)(r * System.Math.Abs(r) * squareWidth);
        }

        /// <summary>
        /// Same as GetXDiff but on the first and last rows, scaled by the cell height.
        /// </summary>
        private int GetYDiff(Define.Objects.McField f)
        {
            float[][] matrix;
            matrix = (float[][])RelMatrix[f.FieldNum];
            if (matrix.Length == 1) return 0;
            int numpositive = 0;
            int numnegative = 0;
            float rp = 0;
            float rn = 0;
            int i;
            for (i = 0; i < matrix[0].Length; i++)
            {
                if (matrix[0][i] <= -limited)
                {
                    numpositive++;
                    rp += matrix[0][i];
                }
                if (matrix[matrix.Length - 1][i] <= -limited)
                {
                    numnegative++;
                    rn += matrix[matrix.Length - 1][i];
                }
            }
            float r = 0;
            if (numpositive > 0 && numpositive >= percentOfPos * matrix[0].Length)
            {
                if (System.Math.Round((float)numnegative / numpositive) == 1) return 0;
            }
            else if (numnegative > 0 && numnegative >= percentOfPos * matrix[0].Length)
            {
                if (System.Math.Round((float)numpositive / numnegative) == 1) return 0;
            }
            else return 0;
            if (numpositive > numnegative)
            {
                r = -rp / numpositive;
            }
            else
            {
                r = rn / numnegative;
            }
            int squareHeight = f.Height / matrix.Length;
            if (diffpow == 0) return (int)(r * squareHeight);
            return (int)(r * System.Math.Abs(r) * squareHeight);
        }

        /// <summary>
        /// Fills RelMatrix for every field. With AutoShift on and fewer than all three marks, a
        /// field whose answer still has a blank or multiple mark is moved and read again. It
        /// retries at most 3 times, and only while the shift is at least 4 pixels on either axis.
        /// </summary>
        private void CalculateMatrix()
        {
            Define.Objects.McField f = null;
            int i;
            for (i = 0; i < Params.ListFields.Count; i++)
            {
                f = GetField(i);
                // Stored under the copy's FieldNum; ScanResult later reads this entry through the
                // template field's FieldNum.
                RelMatrix[f.FieldNum] = Helper.CountDark(b, f, f.StdDark);
                if (Program.Debug == "1" && Program.Debuging)
                {
                    ViewMatrix[f.FieldNum] = Helper.CountDark(b, f, 0f);
                }
                if (PubVars.AutoShift && Params.MarkType != Define.Objects.MarkPositions.Both)
                {
                    int xdf = GetXDiff(f);
                    int ydf = GetYDiff(f);
                    string answer = FieldResult(f);
                    bool unresolved = answer.IndexOf(PubVars.Blank) >= 0 || answer.IndexOf(PubVars.Multi) >= 0;
                    int run = 0;
                    while ((System.Math.Abs(ydf) >= 4 || System.Math.Abs(xdf) >= 4) && unresolved == true && run++ < 3)
                    {
                        // The shift is measured from the last read, so it is added to the field
                        // of the previous try: the tries accumulate.
                        f = Helper.CopyField(f, xdf, ydf);
                        RelMatrix[f.FieldNum] = Helper.CountDark(b, f, f.StdDark);
                        if (Program.Debug == "1" && Program.Debuging)
                        {
                            ViewMatrix[f.FieldNum] = Helper.CountDark(b, f, 0f);
                        }
                        answer = FieldResult(f);
                        unresolved = answer.IndexOf(PubVars.Blank) >= 0 || answer.IndexOf(PubVars.Multi) >= 0;
                        // The shift is recomputed only while still unresolved; once resolved, the
                        // loop condition ends the retries.
                        if (unresolved == true)
                        {
                            xdf = GetXDiff(f);
                            ydf = GetYDiff(f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one '0'/'1' string per question, with one character per option set to '1' when
        /// its ratio exceeds RatioDark. One entry is made per question, up to f.Number.
        /// </summary>
        private string[] CompResult(Define.Objects.McField f)
        {
            string[] t = new string[f.Number];
            string s = "";
            int optionCount;
            int questionCount;
            // For Hor, questions run along Y and options along X. For other directions the two
            // axes swap.
            if (f.Direction != Define.Objects.FieldDirection.Hor)
            {
                optionCount = f.GridSize.Y;
            }
            else
            {
                optionCount = f.GridSize.X;
            }
            if (f.Direction != Define.Objects.FieldDirection.Hor)
            {
                questionCount = f.GridSize.X;
            }
            else
            {
                questionCount = f.GridSize.Y;
            }
            float[][] r = (float[][])RelMatrix[f.FieldNum];
            for (int g = 0; g < questionCount; g++)
            {
                for (int i = 0; i < optionCount; i++)
                {
                    float m = 0;
                    if (f.Direction == Define.Objects.FieldDirection.Hor)
                    {
                        m = r[i][g];
                    }
                    else
                    {
                        m = r[g][i];
                    }
                    if (m > PubVars.RatioDark)
                        s += "1";
                    else
                        s += "0";
                }
                // With several options marked, the strongest (ms) and the second (sc) are found.
                // If ms/sc reaches rat, only the strongest is kept. Example: RatioDiff 2, ms 0.6
                // and sc 0.4 give rat 1.5 and a ratio of 1.5, so one mark remains. Otherwise the
                // string keeps several '1's and reads as Multi.
                if (s.IndexOf("1") != s.LastIndexOf("1"))
                {
                    float ms = 0;
                    float sc = 0;
                    float co = 0;
                    int p = 0;
                    for (int q = 0; q < s.Length; q++)
                    {
                        if (s[q] == '1')
                        {
                            if (f.Direction == Define.Objects.FieldDirection.Hor)
                            {
                                co = r[q][g];
                            }
                            else
                            {
                                co = r[g][q];
                            }
                            // A new maximum pushes the old maximum down to second place, so both
                            // of the top two are kept.
                            if (ms < co)
                            {
                                sc = ms;
                                ms = co;
                                p = q;
                            }
                            else if (sc < co)
                            {
                                sc = co;
                            }
                        }
                    }
                    float rat = PubVars.RatioDiff;
                    // For a medium-dark strongest mark the ratio needed is lowered: ×0.9 above
                    // 0.7, ×0.75 from 0.55 to 0.7.
                    if (ms > 0.55f && ms < 0.8)
                    {
                        rat = PubVars.RatioDiff * (ms > 0.7 ? 0.9f : 0.75f);//dinh vi chinh tinh
                    }
                    if (sc > 0 && ms / sc >= rat)
                    {
                        s = s.Replace("1", "0");
                        s = s.Substring(0, p) + "1" + s.Substring(p + 1);
                    }
                }
                t[g] = s;
                s = "";
            }
            return t;
        }

        /// <summary>
        /// Joins the symbol of every question of the field in order.
        /// </summary>
        private string FieldResult(Define.Objects.McField f)
        {
            string r = "";
            string[] t = CompResult(f);
            for (int s = 0; s < t.Length; s++)
            {
                r += CompResult(t[s], f);
            }
            return r;
        }

        /// <summary>
        /// Turns one question's bit string into its answer. YesNo returns the bits unchanged. A
        /// single '1' at index k gives the k-th letter for Alpha, a two-digit number for Number2 (7
        /// gives "07") or a digit otherwise. An index past the ten symbols gives "?".
        /// </summary>
        private string CompResult(string result, Define.Objects.McField f)
        {
            string r = "";
            if (f.Type == Define.Objects.TypeAnswer.YesNo) return result;
            string symbols;
            symbols = (f.Type == Define.Objects.TypeAnswer.Alpha ? "ABCDEFGHIJ" : "0123456789");
            int first = result.IndexOf('1');
            int last = result.LastIndexOf('1');
            if (first == last && first >= 0)
            {
                if (f.Type == Define.Objects.TypeAnswer.Number2)
                {
                    string padded = "0" + first.ToString();
                    return padded.Substring(padded.Length - 2, 2);
                }
                else
                {
                    if (first < symbols.Length)
                        return symbols[first].ToString();
                    else
                        return "?";
                }
            }
            else
            {
                // No '1' gives Blank; two or more give Multi.
                r = PubVars.Blank.ToString();
                if (first >= 0 && first < result.Length)
                    r = PubVars.Multi.ToString();
            }
            //lua so 2 so
            if (f.Type == Define.Objects.TypeAnswer.Number2) r += " ";
            return r;
        }

        /// <summary>
        /// Any error other than MarkNotFound gives spaces for the whole page length, and the row is
        /// left unwritten. Otherwise each field's answer, padded by BlankNumber spaces, goes into
        /// column "Field" plus (i + StartIndex); with StartIndex 1 the first field goes to Field1.
        /// </summary>
        public string CompResult(ref System.Data.DataRow result)
        {
            string r = "";
            if (PubVars.ErrCode != ErrorCode.None && PubVars.ErrCode != ErrorCode.MarkNotFound)
            {
                return "".PadLeft(Params.TotalFieldLength());
            }
            for (int i = 0; i < Params.ListFields.Count; i++)
            {
                // The template field is enough here: its layout and FieldNum are used with
                // matrices already measured in the constructor.
                Define.Objects.McField f = (Define.Objects.McField)Params.ListFields[i];
                string value = FieldResult(f) + "".PadRight(f.BlankNumber);
                r += value;
                result["Field" + (i + Params.StartIndex)] = value;
            }
            return r;
        }

        public string ScanResult(ref System.Data.DataRow dr)
        {
            return CompResult(ref dr);
        }
    }
}
