/*
 * Lists, disables and re-enables Windows startup entries held in the registry. getStartUpIssues
 * reads each Run-style key under both HKCU and HKLM as enabled entries (check = true), then reads
 * the MsConfig startupreg store under HKLM as disabled entries (check = false), appending all of
 * them to listScannedResult. removeFromstartup moves an entry from its Run key into startupreg,
 * and addinstartup moves it back. The scope label "For Current User" selects HKCU in all three
 * methods; any other label means HKLM. The "key" value written when disabling becomes the path
 * read back when scanning, so an entry can be disabled and re-enabled in turn.
 */
namespace Reg_Tuner.StartupManager.Classes {
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;

    public class RegistryWorks {
        /// <summary>
        /// Each scan appends to this list; nothing in this class clears it.
        /// </summary>
        public List<ListClass> listScannedResult = new List<ListClass>();
        public void getStartUpIssues() {
            try {
                string[] locations = {
                    @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run",
                    @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce",
                    @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunServices",
                    @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunServicesOnce",
                    @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnceEx",
                    @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Run",
                    @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnce",
                    @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunServices",
                    @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunServicesOnce",
                    @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnceEx",
                };

                //Check for Current User
                foreach (string loc in locations) {
                    // Opened read-only; a location that does not exist gives null and is skipped.
                    RegistryKey userKey = Registry.CurrentUser.OpenSubKey(loc);
                    if (userKey != null) {
                        string[] names = userKey.GetValueNames();
                        //Check for Name
                        foreach (string name in names) {
                            //check for value
                            string value = userKey.GetValue(name).ToString();
                            // An empty name is the key's default value, so it is not listed as a
                            // program.
                            if (name != "" && value != "")
                                listScannedResult.Add(new ListClass {
                                    check = true,
                                    key = @"For Current User",
                                    program = name,
                                    file = value,
                                    path = loc
                                });
                        }
                        userKey.Close();
                    }
                    // Each location is checked under both hives, current user first, so one path
                    // can add entries for both scopes.
                    RegistryKey machineKey = Registry.LocalMachine.OpenSubKey(loc);
                    if (machineKey != null) {
                        string[] names = machineKey.GetValueNames();
                        foreach (string name in names) {
                            //check for value
                            string value = machineKey.GetValue(name).ToString();
                            if (name != "" && value != "")
                                listScannedResult.Add(new ListClass {
                                    check = true,
                                    key = @"For All User",
                                    program = name,
                                    file = value,
                                    path = loc
                                });
                        }
                        machineKey.Close();
                    }
                }
                // Each subkey here is one disabled program, named after the program and holding
                // its command, scope and original Run path.
                string CheckLocation = @"SOFTWARE\Microsoft\Shared Tools\MsConfig\startupreg";
                RegistryKey backupStore = Registry.LocalMachine.OpenSubKey(CheckLocation);
                if (backupStore != null) {
                    string[] names = backupStore.GetSubKeyNames();
                    //Check for Name
                    foreach (string name in names) {
                        // The "key" value read below is the location that removeFromstartup
                        // stored, so the entry keeps the path addinstartup needs to restore it.
                        RegistryKey key = backupStore.OpenSubKey(name);
                        string[] names2 = key.GetValueNames();
                        //check for value
                        string keyName = @"For All User";
                        // "hkey" decides the scope label; any value other than "HKCU", or none,
                        // counts as all users. A subkey without a command is not listed.
                        if (Convert.ToString(key.GetValue("hkey")) == "HKCU")
                            keyName = @"For Current User";
                        if (name != "" && Convert.ToString(key.GetValue("command")) != "")
                            listScannedResult.Add(new ListClass {
                                check = false,
                                key = keyName.ToString(),
                                program = name,
                                file = key.GetValue("command").ToString(),
                                path = key.GetValue("key")?.ToString()

                            });
                        key.Close();
                    }
                    backupStore.Close();
                }
            }
            catch (Exception ex) {
                // Any exception ends the whole scan; entries added before it stay in the list.
                main.createLog(ex.Message);
            }
        }
        public void removeFromstartup(string location, string key, string program, string file) {
            try {
                string loc = @"SOFTWARE\Microsoft\Shared Tools\MsConfig\startupreg";
                string MyKey = "HKLM";//For All User
                // This label is stored as "hkey", so a later scan gives the disabled entry the
                // same scope label it had while enabled.
                if (key == "For Current User") {
                    MyKey = "HKCU";
                }
                // Opens the subkey if it exists, or creates it. Disabling a second program with
                // the same name overwrites the earlier record.
                RegistryKey k = Registry.LocalMachine.CreateSubKey(loc + "\\" + program);
                k.SetValue("command", file);
                // Each time part comes from its own DateTime.Now call and is stored as a separate
                // DWord value.
                k.SetValue("DAY", DateTime.Now.Day, RegistryValueKind.DWord);
                k.SetValue("hkey", MyKey);
                k.SetValue("HOUR", DateTime.Now.Hour, RegistryValueKind.DWord);
                k.SetValue("inimapping", "0");
                k.SetValue("item", program);
                k.SetValue("key", location);
                k.SetValue("MINUTE", DateTime.Now.Minute, RegistryValueKind.DWord);
                k.SetValue("MONTH", DateTime.Now.Month, RegistryValueKind.DWord);
                k.SetValue("SECOND", DateTime.Now.Second, RegistryValueKind.DWord);
                k.SetValue("YEAR", DateTime.Now.Year, RegistryValueKind.DWord);
                k.Close();
                // The backup is written before this point, so if the Run key cannot be opened or
                // the value deleted, the record stays in startupreg and the entry stays enabled.
                if (key == "For Current User") {
                    k = Registry.CurrentUser.OpenSubKey(location, true);
                    k.DeleteValue(program);
                }
                else {
                    k = Registry.LocalMachine.OpenSubKey(location, true);
                    k.DeleteValue(program);
                }
                k.Close();
            }
            catch (Exception ex) {
                // Failures are reported to the user here and are not rethrown.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Takes the same location, label and program values that a scan reports for a disabled
        /// entry.
        /// </summary>
        public void addinstartup(string location, string key, string program, string file) {
            RegistryKey k;
            if (key == "For Current User")
                k = Registry.CurrentUser.OpenSubKey(location, true);
            else
                k = Registry.LocalMachine.OpenSubKey(location, true);
            // Recreates the Run value with the program as its name and the command as its data.
            k.SetValue(program, file);
            k.Close();

            string CheckLocation = @"SOFTWARE\Microsoft\Shared Tools\MsConfig\startupreg";
            k = Registry.LocalMachine.OpenSubKey(CheckLocation, true);
            // Passing false means no exception is thrown when no backup subkey exists for the
            // program.
            if (k != null)
                k.DeleteSubKey(program, false);
            k?.Close();
        }
    }
}
