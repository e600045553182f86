// Stand-in for the DigitalRune engine's licensing (not served): records serial numbers and accepts none.
using System.Collections.Generic;

namespace DigitalRune
{
    /// <summary>
    /// Records the serial numbers the application registers. No number is held as valid, and
    /// nothing in the stand-ins depends on one.
    /// </summary>
    public static class Licensing
    {
        private static readonly List<string> SerialNumbers = new List<string>();

        /// <summary>
        /// Records a serial number. It is not checked and unlocks nothing.
        /// </summary>
        public static void AddSerialNumber(string serialNumber)
        {
            lock (SerialNumbers)
            {
                SerialNumbers.Add(serialNumber);
            }
        }
    }
}
