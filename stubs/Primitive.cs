// Stand-in for Small Basic's library (Microsoft.SmallBasic.Library), own code on Windows Forms: not the real library.
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.SmallBasic.Library {
    public struct Primitive {
        private readonly object value;

        private Primitive(object value) {
            this.value = value;
        }

        /// <summary>
        /// Any text gives 0 here, even text made of digits, unlike Small Basic, which reads a
        /// numeric string as its number.
        /// </summary>
        internal decimal Number {
            get {
                return value is decimal number ? number : 0;
            }
        }

        public static implicit operator Primitive(int number) {
            return new Primitive((decimal)number);
        }

        public static implicit operator Primitive(double number) {
            return new Primitive((decimal)number);
        }

        public static implicit operator Primitive(string text) {
            return new Primitive(text);
        }

        /// <summary>
        /// Two strings of digits are joined here ("2" + "3" gives "23"), whereas Small Basic adds
        /// numeric strings and gives 5.
        /// </summary>
        public static Primitive operator +(Primitive left, Primitive right) {
            if (left.value is decimal && right.value is decimal) {
                return new Primitive(left.Number + right.Number);
            }
            return new Primitive(left.ToString() + right.ToString());
        }

        public static Primitive operator -(Primitive left, Primitive right) {
            return new Primitive(left.Number - right.Number);
        }

        public static bool operator ==(Primitive left, Primitive right) {
            return Compare(left, right) == 0;
        }

        public static bool operator !=(Primitive left, Primitive right) {
            return Compare(left, right) != 0;
        }

        public static bool operator <(Primitive left, Primitive right) {
            return Compare(left, right) < 0;
        }

        public static bool operator >(Primitive left, Primitive right) {
            return Compare(left, right) > 0;
        }

        public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index) {
            var items = array.value is Dictionary<string, Primitive> old ? new Dictionary<string, Primitive>(old) : new Dictionary<string, Primitive>();
            items[index.ToString()] = value;
            return new Primitive(items);
        }

        public static Primitive GetArrayValue(Primitive array, Primitive index) {
            Primitive value;
            var items = array.value as Dictionary<string, Primitive>;
            return items != null && items.TryGetValue(index.ToString(), out value) ? value : new Primitive();
        }

        public override string ToString() {
            return value is decimal number ? number.ToString(CultureInfo.InvariantCulture) : value as string ?? "";
        }

        private static int Compare(Primitive left, Primitive right) {
            if (left.value is decimal && right.value is decimal) {
                return left.Number.CompareTo(right.Number);
            }
            return string.CompareOrdinal(left.ToString(), right.ToString());
        }
    }
}
