// Stand-in for Small Basic's library (Microsoft.SmallBasic.Library), own code on Windows Forms: not the real library.
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library {
    public static class Shapes {
        private static int texts;

        public static Primitive AddText(Primitive text) {
            Primitive name = "Text" + ++texts;
            GraphicsWindow.Add(new Label { AutoSize = true, Text = text.ToString(), ForeColor = GraphicsWindow.Brush }, name, 0, 0);
            return name;
        }

        public static void Move(Primitive name, Primitive x, Primitive y) {
            GraphicsWindow.Run(() => GraphicsWindow.Find(name).Location = GraphicsWindow.At(x, y));
        }

        public static void SetText(Primitive name, Primitive text) {
            GraphicsWindow.Run(() => GraphicsWindow.Find(name).Text = text.ToString());
        }
    }
}
