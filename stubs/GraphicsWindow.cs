// Stand-in for Small Basic's library (Microsoft.SmallBasic.Library), own code on Windows Forms: not the real library.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library {
    public static class GraphicsWindow {
        private static readonly List<Action<Graphics>> drawings = new List<Action<Graphics>>();

        private static readonly ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();

        private static Form window;

        private static Color pen = Color.Black;

        internal static Color Brush { get; private set; } = Color.Black;

        /// <summary>
        /// The stub's Title, Width, Height, Top and Left can only be set, whereas Small Basic's
        /// GraphicsWindow lets a program read them as well.
        /// </summary>
        public static Primitive Title {
            set {
                Run(() => window.Text = value.ToString());
            }
        }

        public static Primitive Width {
            set {
                Run(() => window.ClientSize = new Size((int)value.Number, window.ClientSize.Height));
            }
        }

        public static Primitive Height {
            set {
                Run(() => window.ClientSize = new Size(window.ClientSize.Width, (int)value.Number));
            }
        }

        public static Primitive Top {
            set {
                Run(() => window.Top = (int)value.Number);
            }
        }

        public static Primitive Left {
            set {
                Run(() => window.Left = (int)value.Number);
            }
        }

        /// <summary>
        /// BrushColor and PenColor are also write-only here, while Small Basic lets a program read
        /// them back.
        /// </summary>
        public static Primitive BrushColor {
            set {
                Brush = ColorTranslator.FromHtml(value.ToString());
            }
        }

        public static Primitive PenColor {
            set {
                pen = ColorTranslator.FromHtml(value.ToString());
            }
        }

        public static void FillRectangle(Primitive x, Primitive y, Primitive width, Primitive height) {
            var color = Brush;
            Draw(graphics => graphics.FillRectangle(new SolidBrush(color), new Rectangle(At(x, y), Measure(width, height))));
        }

        public static void DrawRectangle(Primitive x, Primitive y, Primitive width, Primitive height) {
            var color = pen;
            Draw(graphics => graphics.DrawRectangle(new Pen(color), new Rectangle(At(x, y), Measure(width, height))));
        }

        internal static void Open() {
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() => {
                window = new Form { BackColor = Color.White, StartPosition = FormStartPosition.Manual };
                window.Paint += (sender, e) => drawings.ForEach(drawing => drawing(e.Graphics));
                window.FormClosed += (sender, e) => Program.End();
                window.Shown += (sender, e) => ready.Set();
                Application.Run(window);
            });
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
        }

        internal static void Run(Action action) {
            actions.Enqueue(action);
            window.BeginInvoke(new Action(Perform));
        }

        private static void Perform() {
            Action action;
            while (actions.TryDequeue(out action)) {
                action();
            }
        }

        internal static void Add(Control control, Primitive name, Primitive left, Primitive top) {
            Run(() => {
                control.Name = name.ToString();
                control.Location = At(left, top);
                window.Controls.Add(control);
            });
        }

        internal static Control Find(Primitive name) {
            return window.Controls[name.ToString()];
        }

        internal static Point At(Primitive x, Primitive y) {
            return new Point((int)x.Number, (int)y.Number);
        }

        internal static Size Measure(Primitive width, Primitive height) {
            return new Size((int)width.Number, (int)height.Number);
        }

        private static void Draw(Action<Graphics> drawing) {
            Run(() => {
                drawings.Add(drawing);
                window.Invalidate();
            });
        }
    }
}
