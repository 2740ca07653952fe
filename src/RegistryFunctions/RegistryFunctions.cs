/*
 * Reads and writes string settings as registry values, in one settings subkey under the current
 * user and local machine hives and in a second local machine subkey under the installer's product
 * data. Getters open the subkey with write access and return null when the subkey is absent.
 * Setters create the subkey if needed.
 */
using Microsoft.Win32;

namespace Reg_Tuner.RegistryFunctions
{
    /// <summary>
    /// Reads and writes string settings under fixed registry subkeys. The key field holds whichever
    /// key was opened last; the Current User and plain Local Machine functions close it when done.
    /// </summary>
    public class RegistryFunctions
    {
        RegistryKey key;

        #region Current User Functions
        /// <summary>
        /// CreateSubKey opens the subkey or creates it, so any call here makes isFirst return false
        /// from then on. Passing a string stores a string-typed value.
        /// </summary>
        public void setValueInCurrentUser(string name, string value)
        {
            using (key = Registry.CurrentUser.CreateSubKey(@"Software\Ralvabex\Reg-Tuner"))
                key.SetValue(name, value);
        }

        /// <summary>
        /// GetValue yields null when the value name is absent, so callers get null both for a
        /// missing key and for a missing value.
        /// </summary>
        public object getValueFormCurrentUser(string name)
        {
            using (key = Registry.CurrentUser.OpenSubKey(@"Software\Ralvabex\Reg-Tuner", true))
                if (key != null)
                    return key.GetValue(name);
                else
                    return null;
        }
        /// <summary>
        /// "First" only means the settings subkey does not exist yet; writing or deleting any value
        /// through this class creates it.
        /// </summary>
        public bool isFirst()
        {
            using (key = Registry.CurrentUser.OpenSubKey(@"Software\Ralvabex\Reg-Tuner", true))
                if (key != null)
                    return false;
                else return true;
        }
        #endregion

        #region Local Machine
        /// <summary>
        /// Creating or writing subkeys under the local machine hive normally requires
        /// administrative rights.
        /// </summary>
        public void setValueInLocalmachine(string name, string value)
        {
            using (key = Registry.LocalMachine.CreateSubKey(@"Software\Ralvabex\Reg-Tuner"))
                key.SetValue(name, value);
        }

        public object getValueFormLocalmachine(string name)
        {
            using (key = Registry.LocalMachine.OpenSubKey(@"Software\Ralvabex\Reg-Tuner", true))
                if (key != null)
                    return key.GetValue(name);
                else
                    return null;
        }

        /// <summary>
        /// Not wrapped in using, so the key field still refers to this open key after the method
        /// returns.
        /// </summary>
        public void setValueInLocalmachineInner(string name, string value)
        {
            key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\dml2ZWtTYXhlbmE=Reg-Tuner\InstallProperties");
            key.SetValue(name, value);
        }

        public object getValueFormLocalmachineInner(string name)
        {
            // Like the method above, the opened key is left open in the field.
            key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\dml2ZWtTYXhlbmE=Reg-Tuner\InstallProperties", true);
            if (key != null)
                return key.GetValue(name);
            else
                return null;
        }
        #endregion

        #region Common Functions
        public void deleteFromCurrentUserValue(string name)
        {
            // DeleteValue throws ArgumentException when the value does not exist. Because
            // CreateSubKey is used, the settings subkey is created even when the deletion then
            // fails.
            using (key = Registry.CurrentUser.CreateSubKey(@"Software\Ralvabex\Reg-Tuner"))
                key.DeleteValue(name);
        }
        #endregion
    }
}
