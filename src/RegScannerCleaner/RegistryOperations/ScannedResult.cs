/*
 * Holds one scan finding: its category labels, issue data and registry key, a display brush, a
 * selection flag, integer type codes, a path and a name. It has no behavior of its own.
 */
using System.Windows.Media;

namespace Reg_Tuner.RegScannerCleaner.RegistryOperations
{
    /// <summary>
    /// Class For Storing Scanned Results
    /// </summary>
    public class scannedResult
    {
        public bool check { get; set; }
        public string MainCategory { get; set; }
        public string issueCategory { get; set; }
        public string issueData { get; set; }
        public string issueRegistryKey { get; set; }
        public Brush backColor { get; set; }
        public int valueType { get; set; }
        public string validPath { get; set; }
        public int machineType { get; set; }
        public string name { get; set; }
    }
}
