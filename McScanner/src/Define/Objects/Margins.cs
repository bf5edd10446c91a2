/*
 * Holds four float margins for the top, bottom, left and right edges, all zero after the
 * parameterless constructor. The edge properties read and write the fields directly, IsEmpty
 * reports whether every edge is zero, and Clone builds a new instance through the four-argument
 * constructor.
 */
namespace McScanner.Define.Objects {
    using System.ComponentModel;

    using McScanner.Tools;
    using McScanner.Tools.GraphicTools;

    [TypeConverter(typeof(UniTypeConverter))]
    public class Margins : Atom {
        private float bottom;
        private float left;
        private float right;
        private float top;

        public Margins()
            : base() {
        }


        /// <summary>
        /// Arguments come in top, bottom, left, right order, not clockwise; Clone passes them in
        /// the same order, so reordering the parameters here means changing Clone too.
        /// </summary>
        public Margins(float top, float bottom, float left, float right) {
            this.top = top;
            this.bottom = bottom;
            this.left = left;
            this.right = right;
        }

        #region Property(get set)

        [Stored(StoredModes.Value)]
        [TypeConverter(typeof(MeasuredFloatConverter))]
        public float Bottom {
            get { return bottom; }
            set { bottom = value; }
        }

        [Browsable(false)]
        public bool IsEmpty {
            // Uses float equality, so -0f counts as zero while NaN does not: Margins(0, -0f, 0, 0)
            // is empty, but a NaN on any edge makes it non-empty.
            get {
                if (top != 0f)
                    return false;
                if (bottom != 0f)
                    return false;
                if (left != 0f)
                    return false;
                if (right != 0f)
                    return false;

                return true;
            }
        }

        [Stored(StoredModes.Value)]
        [TypeConverter(typeof(MeasuredFloatConverter))]
        public float Left {
            get { return left; }
            set { left = value; }
        }

        [Stored(StoredModes.Value)]
        [TypeConverter(typeof(MeasuredFloatConverter))]
        public float Right {
            get { return right; }
            set { right = value; }
        }

        [Stored(StoredModes.Value)]
        [TypeConverter(typeof(MeasuredFloatConverter))]
        public float Top {
            get { return top; }
            set { top = value; }
        }

        #endregion Property(get set)

        public override object Clone() {
            return new Margins(Top, Bottom, Left, Right);
        }

        public override string ToString() {
            return "Margins";
        }
    }
}
