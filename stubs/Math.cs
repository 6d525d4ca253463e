// Stand-in for Small Basic's library (Microsoft.SmallBasic.Library), own code on Windows Forms: not the real library.
using System;

namespace Microsoft.SmallBasic.Library {
    public static class Math {
        private static readonly Random random = new Random();

        public static Primitive GetRandomNumber(Primitive maxNumber) {
            return random.Next(1, (int)maxNumber.Number + 1);
        }
    }
}
