// Stand-in for Small Basic's library (Microsoft.SmallBasic.Library), own code on Windows Forms: not the real library.
using System.Threading;

namespace Microsoft.SmallBasic.Library.Internal {
    public static class SmallBasicApplication {
        public static void BeginProgram() {
            Monitor.Enter(Program.Turn);
            GraphicsWindow.Open();
        }
    }
}
