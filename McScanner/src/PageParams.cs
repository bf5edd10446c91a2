using System.Collections;
using System.Drawing;
using McScanner.Define.Objects;

namespace McScanner
{
    /// <summary>
    /// What PrepareExec needs of one template page: its fields in page order, where its result
    /// columns start, its identification marks, and the stretch found between them (DiffSize).
    /// </summary>
    public class PageParams
    {
        public ArrayList ListFields = new ArrayList();
        public int StartIndex;
        public Point LeftMark;
        public Point RightMark;
        public Point BottMark;
        public MarkPositions MarkType;
        public Point DiffSize = Point.Empty;

        public PageParams(McTemplate template, int page)
        {
            McPage pg = template.Pages[page];
            foreach (McField f in pg.Controls)
                ListFields.Add(f);
            StartIndex = new ScannerUtils(template).GetStartFieldIdx(page);
            LeftMark = pg.LeftMark;
            RightMark = pg.RightMark;
            BottMark = pg.BottMark;
            MarkType = (MarkPositions)pg.MarkType;
        }

        /// <summary>
        /// Characters PrepareExec writes for one answer of the field: Options for YesNo (one per
        /// option), 2 for Number2, 1 otherwise.
        /// </summary>
        public static int AnswerLength(McField f)
        {
            if (f.Type == TypeAnswer.YesNo) return f.Options;
            return f.Type == TypeAnswer.Number2 ? 2 : 1;
        }

        /// <summary>
        /// Width of the page's answers in a result line: each field's answers, then its BlankNumber
        /// spaces.
        /// </summary>
        public int TotalFieldLength()
        {
            int len = 0;
            foreach (McField f in ListFields)
                len += f.Number * AnswerLength(f) + f.BlankNumber;
            return len;
        }
    }
}
