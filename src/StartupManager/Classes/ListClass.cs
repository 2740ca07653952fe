/*
 * Holds one startup entry's data: whether it is enabled, its scope label, its name, publisher,
 * command and registry path.
 */
namespace Reg_Tuner.StartupManager.Classes {
    public class ListClass {
        public bool check { get; set; }
        public string key { get; set; } //Registry
        public string program { get; set; }
        public string publisher { get; set; }
        public string file { get; set; }
        public string path { get; set; }
    }

}
