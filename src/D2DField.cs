/*
 * Describes one column: its name, declared type, size and character size, precision and scale,
 * position and nullability. Every property is a plain get/set over its field with no checks, so
 * unset numbers stay 0 and unset strings stay null. Instances live in D2DTable.Fields and in the
 * Fields collection of each key.
 */
namespace Data2Data
{
    public class D2DField
    {
        #region Instance variables

        private string name;
        private string dataType;
        /// <summary>
        /// Size and CharSize are doubles, while Precision and Scale are ints.
        /// </summary>
        private double size;
        private int order;
        private double charSize;
        private int precision;
        private int scale;
        private bool nullable;

        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        public double Size
        {
            get { return size; }
            set { size = value; }
        }

        public int Order
        {
            get { return this.order; }
            set { this.order = value; }
        }

        public double CharSize
        {
            get { return charSize; }
            set { charSize = value; }
        }

        public int Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        public int Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public bool Nullable
        {
            get { return nullable; }
            set { nullable = value; }
        }

        #endregion
    }
}
