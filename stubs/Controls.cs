// Stand-in for Small Basic's library (Microsoft.SmallBasic.Library), own code on Windows Forms: not the real library.
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library {
    public delegate void SmallBasicCallback();

    public static class Controls {
        private static int buttons;

        public static event SmallBasicCallback ButtonClicked;

        public static Primitive LastClickedButton { get; private set; }

        public static Primitive AddButton(Primitive caption, Primitive left, Primitive top) {
            Primitive name = "Button" + ++buttons;
            var button = new Button { Text = caption.ToString() };
            button.Click += (sender, e) => {
                lock (Program.Turn) {
                    LastClickedButton = name;
                    ButtonClicked?.Invoke();
                }
            };
            GraphicsWindow.Add(button, name, left, top);
            return name;
        }

        public static void SetSize(Primitive name, Primitive width, Primitive height) {
            GraphicsWindow.Run(() => GraphicsWindow.Find(name).Size = GraphicsWindow.Measure(width, height));
        }
    }
}
