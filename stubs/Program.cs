// Stand-in for Small Basic's library (Microsoft.SmallBasic.Library), own code on Windows Forms: not the real library.
using System;
using System.Threading;

namespace Microsoft.SmallBasic.Library {
    public static class Program {
        internal static readonly object Turn = new object();

        public static void Delay(Primitive milliseconds) {
            Monitor.Exit(Turn);
            Thread.Sleep((int)milliseconds.Number);
            Monitor.Enter(Turn);
        }

        public static void End() {
            Environment.Exit(0);
        }
    }
}
