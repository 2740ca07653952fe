using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Reg_Tuner.RegScannerCleaner.RegistryOperations
{
    /// <summary>
    /// Finds registry entries whose file, folder or class is gone, backs them up as a .reg file and
    /// deletes them. machineType 0 is HKEY_LOCAL_MACHINE and 1 is HKEY_CURRENT_USER; valueType 0
    /// means the value named name is the issue, 1 that the whole key at validPath is.
    /// </summary>
    public class registryOperations
    {
        public List<scannedResult> listScannedResult = new List<scannedResult>();
        /// <summary>
        /// Every scan stops at its next entry once this turns false.
        /// </summary>
        public bool processRuning = false;
        public string currentRegStatus = "";
        public string currentRegistry = "";
        /// <summary>
        /// The text of the .reg backup that createBackupFile builds and writeBackup writes.
        /// </summary>
        public string message = "";
        int scannedCount = 0;
        static string windowsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Windows);

        #region Scans
        public void getMissingSharedDlls1()
        {
            missingFileValueNames(0, @"SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs", "Missing Shared DLLs", "Missing shared DLL", false);
        }

        /// <summary>
        /// The 32-bit programs' list, whose System32 paths stand for SysWOW64.
        /// </summary>
        public void getMissingSharedDlls2()
        {
            missingFileValueNames(0, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\SharedDLLs", "Missing Shared DLLs", "Missing shared DLL", false);
        }

        public void getUnusedExtensionsIssues1()
        {
            unusedExtensions(0, @"SOFTWARE\Classes");
        }

        public void getUnusedExtensionsIssues2()
        {
            unusedExtensions(1, @"Software\Classes");
        }

        public void getActiveXClassIssues()
        {
            string location = @"SOFTWARE\Classes\CLSID";
            foreach (string clsid in subKeyNames(0, location))
            {
                if (!processRuning)
                    return;
                foreach (string server in new string[] { "InprocServer32", "LocalServer32" })
                {
                    string path = programPath(readValue(0, location + "\\" + clsid + "\\" + server, ""));
                    if (isMissing(path))
                    {
                        addIssue("ActiveX and Class Issues", "Missing " + server + " file", path, 0, location + "\\" + clsid, "", 1);
                        break;
                    }
                }
            }
        }

        public void getApplicationIssues()
        {
            for (int machineType = 0; machineType < 2; machineType++)
            {
                string location = @"SOFTWARE\Classes\Applications";
                foreach (string application in subKeyNames(machineType, location))
                {
                    if (!processRuning)
                        return;
                    foreach (string verb in subKeyNames(machineType, location + "\\" + application + "\\shell"))
                    {
                        string path = programPath(readValue(machineType, location + "\\" + application + "\\shell\\" + verb + "\\command", ""));
                        if (isMissing(path))
                        {
                            addIssue("Applications", "Missing application", path, machineType, location + "\\" + application, "", 1);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Font files without a folder lie in the Fonts folder.
        /// </summary>
        public void getFontsIssues()
        {
            string location = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts";
            string fontsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            foreach (KeyValuePair<string, string> font in values(0, location))
            {
                if (!processRuning)
                    return;
                if (font.Value == "")
                    continue;
                string path = inFolder(fontsFolder, Environment.ExpandEnvironmentVariables(font.Value));
                if (isMissing(path))
                    addIssue("Fonts", "Missing font file", path, 0, location, font.Key, 0);
            }
        }

        public void getAppPathIssues()
        {
            for (int machineType = 0; machineType < 2; machineType++)
            {
                string location = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";
                foreach (string application in subKeyNames(machineType, location))
                {
                    if (!processRuning)
                        return;
                    string path = programPath(readValue(machineType, location + "\\" + application, ""));
                    if (isMissing(path))
                        addIssue("Application Paths", "Missing application path", path, machineType, location + "\\" + application, "", 1);
                }
            }
        }

        /// <summary>
        /// Each help value is named after its file and holds the folder it lies in.
        /// </summary>
        public void getHelpIssues()
        {
            foreach (string location in new string[] { @"SOFTWARE\Microsoft\Windows\Help", @"SOFTWARE\Microsoft\Windows\HTML Help" })
            {
                foreach (KeyValuePair<string, string> help in values(0, location))
                {
                    if (!processRuning)
                        return;
                    string folder = Environment.ExpandEnvironmentVariables(help.Value);
                    if (help.Key == "" || folder == "")
                        continue;
                    string path = inFolder(folder, help.Key);
                    if (isMissing(path))
                        addIssue("Help Files", "Missing help file", path, 0, location, help.Key, 0);
                }
            }
        }

        public void getInstallerIssues()
        {
            missingFileValueNames(0, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\Folders", "Installer", "Missing installer folder", false);
        }

        /// <summary>
        /// An uninstall entry is obsolete when its install folder or its uninstall program is gone.
        /// </summary>
        public void getObsoleteIssues()
        {
            for (int machineType = 0; machineType < 2; machineType++)
            {
                string location = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                foreach (string software in subKeyNames(machineType, location))
                {
                    if (!processRuning)
                        return;
                    string path = Environment.ExpandEnvironmentVariables(readValue(machineType, location + "\\" + software, "InstallLocation")).Trim('"', ' ');
                    if (!isMissing(path))
                        path = programPath(readValue(machineType, location + "\\" + software, "UninstallString"));
                    if (isMissing(path))
                        addIssue("Obsolete Software", "Obsolete software entry", path, machineType, location + "\\" + software, "", 1);
                }
            }
        }

        public void getStartUpIssues()
        {
            for (int machineType = 0; machineType < 2; machineType++)
            {
                foreach (string location in new string[] { @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce" })
                {
                    foreach (KeyValuePair<string, string> program in values(machineType, location))
                    {
                        if (!processRuning)
                            return;
                        string path = programPath(program.Value);
                        if (isMissing(path))
                            addIssue("Run At Startup", "Missing startup program", path, machineType, location, program.Key, 0);
                    }
                }
            }
        }

        /// <summary>
        /// The value names are program paths, some with a suffix such as ".FriendlyAppName".
        /// </summary>
        public void getMuiCacheIssues()
        {
            missingFileValueNames(1, @"Software\Classes\Local Settings\Software\Microsoft\Windows\Shell\MuiCache", "MUI Cache", "Missing program", true);
            missingFileValueNames(1, @"Software\Microsoft\Windows\ShellNoRoam\MUICache", "MUI Cache", "Missing program", true);
        }

        /// <summary>
        /// Sound files without a folder lie in the Windows Media folder.
        /// </summary>
        public void getSoundEventIssues()
        {
            string location = @"AppEvents\Schemes\Apps";
            foreach (string application in subKeyNames(1, location))
            {
                foreach (string soundEvent in subKeyNames(1, location + "\\" + application))
                {
                    if (!processRuning)
                        return;
                    string current = location + "\\" + application + "\\" + soundEvent + "\\.Current";
                    string file = Environment.ExpandEnvironmentVariables(readValue(1, current, "")).Trim('"', ' ');
                    if (file == "")
                        continue;
                    string path = inFolder(windowsFolder + @"\Media", file);
                    if (isMissing(path))
                        addIssue("Sound Events", "Missing sound file", path, 1, current, "", 0);
                }
            }
        }

        public void getWindowServicesIssues()
        {
            string location = @"SYSTEM\CurrentControlSet\Services";
            foreach (string service in subKeyNames(0, location))
            {
                if (!processRuning)
                    return;
                string path = programPath(readValue(0, location + "\\" + service, "ImagePath"));
                if (isMissing(path))
                    addIssue("Windows Services", "Missing service program", path, 0, location + "\\" + service, "", 1);
            }
        }
        #endregion

        #region Scan helpers
        /// <summary>
        /// For lists whose value names are the paths themselves.
        /// </summary>
        private void missingFileValueNames(int machineType, string location, string mainCategory, string issueCategory, bool hasSuffix)
        {
            bool wow64 = location.Contains("Wow6432Node");
            foreach (string name in valueNames(machineType, location))
            {
                if (!processRuning)
                    return;
                string path = name;
                if (hasSuffix)
                {
                    // "@C:\x.dll,-101" names C:\x.dll, and "C:\app.exe.FriendlyAppName" names
                    // C:\app.exe: a file extension is never that long.
                    if (path.StartsWith("@"))
                        path = path.Substring(1).Split(',')[0];
                    int dot = path.LastIndexOf('.');
                    if (dot > path.LastIndexOf('\\') && path.Length - dot > 5)
                        path = path.Substring(0, dot);
                }
                path = Environment.ExpandEnvironmentVariables(path);
                string wow64Path = wow64 ? path.ToLowerInvariant().Replace(Environment.SystemDirectory.ToLowerInvariant(), Environment.GetFolderPath(Environment.SpecialFolder.SystemX86)) : path;
                if (isMissing(path) && isMissing(wow64Path))
                    addIssue(mainCategory, issueCategory, path, machineType, location, name, 0);
            }
        }

        /// <summary>
        /// An extension whose ProgID has no class key, in the merged view of both hives.
        /// </summary>
        private void unusedExtensions(int machineType, string location)
        {
            foreach (string extension in subKeyNames(machineType, location))
            {
                if (!processRuning)
                    return;
                if (!extension.StartsWith("."))
                    continue;
                string progId = readValue(machineType, location + "\\" + extension, "");
                if (progId != "" && !hasKey(progId))
                    addIssue("Unused File Extentions", "Missing class " + progId, progId, machineType, location + "\\" + extension, "", 0);
            }
        }

        private static bool hasKey(string progId)
        {
            try
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(progId))
                    return key != null;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Reduces a command line to the path of the program it starts: environment variables are
        /// expanded, quotes and arguments dropped, and the forms of service image paths resolved.
        /// Gives "" when there is no full path in it, as for "MsiExec.exe /X{...}".
        /// </summary>
        private static string programPath(string commandLine)
        {
            string path = Environment.ExpandEnvironmentVariables(commandLine).Trim();
            if (path.StartsWith("\""))
            {
                int end = path.IndexOf('"', 1);
                path = end > 0 ? path.Substring(1, end - 1) : path.Substring(1);
            }
            else
            {
                Match program = Regex.Match(path, @"^(.*?\.(exe|dll|sys|com|scr|cpl|ocx|bat|cmd|msc))(\s|,|$)", RegexOptions.IgnoreCase);
                if (program.Success)
                    path = program.Groups[1].Value;
            }
            if (path.StartsWith(@"\??\"))
                path = path.Substring(4);
            if (path.StartsWith(@"\SystemRoot\", StringComparison.OrdinalIgnoreCase))
                path = windowsFolder + path.Substring(11);
            else if (path.StartsWith(@"System32\", StringComparison.OrdinalIgnoreCase))
                path = inFolder(windowsFolder, path);
            return isFullPath(path) ? path : "";
        }

        private static bool isFullPath(string path)
        {
            return path.Contains(@":\") || path.StartsWith(@"\\");
        }

        /// <summary>
        /// A file named without its folder lies in the given one.
        /// </summary>
        private static string inFolder(string folder, string file)
        {
            return isFullPath(file) ? file : folder.TrimEnd('\\') + "\\" + file;
        }

        private static bool isMissing(string path)
        {
            try
            {
                return path.IndexOfAny(Path.GetInvalidPathChars()) < 0 && isFullPath(path) && !File.Exists(path) && !Directory.Exists(path);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void addIssue(string mainCategory, string issueCategory, string issueData, int machineType, string validPath, string name, int valueType)
        {
            listScannedResult.Add(new scannedResult()
            {
                check = true,
                MainCategory = mainCategory,
                issueCategory = issueCategory,
                issueData = issueData,
                issueRegistryKey = rootName(machineType) + "\\" + validPath,
                machineType = machineType,
                validPath = validPath,
                name = name,
                valueType = valueType
            });
        }

        /// <summary>
        /// Opens a key for reading and counts it for the progress panel; null when it is missing
        /// or cannot be read.
        /// </summary>
        private RegistryKey openKey(int machineType, string location)
        {
            currentRegistry = rootName(machineType) + "\\" + location;
            currentRegStatus = (++scannedCount).ToString();
            try
            {
                return rootKey(machineType).OpenSubKey(location);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private string[] subKeyNames(int machineType, string location)
        {
            using (RegistryKey key = openKey(machineType, location))
                return key == null ? new string[0] : key.GetSubKeyNames();
        }

        private string[] valueNames(int machineType, string location)
        {
            using (RegistryKey key = openKey(machineType, location))
                return key == null ? new string[0] : key.GetValueNames();
        }

        /// <summary>
        /// Every value of a key, read with one opening: its data as text, without expanding it, or
        /// "" when it is no text.
        /// </summary>
        private Dictionary<string, string> values(int machineType, string location)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            using (RegistryKey key = openKey(machineType, location))
                if (key != null)
                    foreach (string name in key.GetValueNames())
                        data[name] = textOf(key, name);
            return data;
        }

        /// <summary>
        /// The value's data as text, without expanding it; "" when it is missing.
        /// </summary>
        private string readValue(int machineType, string location, string name)
        {
            using (RegistryKey key = openKey(machineType, location))
                return key == null ? "" : textOf(key, name);
        }

        private static string textOf(RegistryKey key, string name)
        {
            return key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames) as string ?? "";
        }

        private static RegistryKey rootKey(int machineType)
        {
            return machineType == 1 ? Registry.CurrentUser : Registry.LocalMachine;
        }

        private static string rootName(int machineType)
        {
            return machineType == 1 ? "HKEY_CURRENT_USER" : "HKEY_LOCAL_MACHINE";
        }
        #endregion

        #region Backup and clean
        /// <summary>
        /// Appends to message the .reg lines that restore the entry: the value under its key
        /// header, or the whole key with its values and subkeys.
        /// </summary>
        public void createBackupFile(int machineType, string validPath, string name, int valueType, string location)
        {
            try
            {
                using (RegistryKey key = rootKey(machineType).OpenSubKey(validPath))
                {
                    if (key == null)
                        return;
                    if (valueType == 1)
                        exportKey(key);
                    else if (Array.IndexOf(key.GetValueNames(), name) >= 0)
                        message += "[" + key.Name + "]" + Environment.NewLine + regLine(key, name) + Environment.NewLine + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                main.createLog(ex.Message);
            }
        }

        private void exportKey(RegistryKey key)
        {
            message += "[" + key.Name + "]" + Environment.NewLine;
            foreach (string name in key.GetValueNames())
                message += regLine(key, name) + Environment.NewLine;
            message += Environment.NewLine;
            foreach (string subKeyName in key.GetSubKeyNames())
            {
                using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                    if (subKey != null)
                        exportKey(subKey);
            }
        }

        /// <summary>
        /// One value in .reg syntax, such as "name"="text", "name"=dword:0000000a or
        /// "name"=hex(2):... for an expandable string.
        /// </summary>
        private static string regLine(RegistryKey key, string name)
        {
            string line = (name == "" ? "@" : "\"" + escape(name) + "\"") + "=";
            object value = key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            switch (key.GetValueKind(name))
            {
                case RegistryValueKind.String:
                    return line + "\"" + escape((string)value) + "\"";
                case RegistryValueKind.DWord:
                    return line + "dword:" + ((int)value).ToString("x8");
                case RegistryValueKind.QWord:
                    return line + "hex(b):" + hex(BitConverter.GetBytes((long)value));
                case RegistryValueKind.ExpandString:
                    return line + "hex(2):" + hex(Encoding.Unicode.GetBytes((string)value + "\0"));
                case RegistryValueKind.MultiString:
                    return line + "hex(7):" + hex(Encoding.Unicode.GetBytes(string.Join("\0", (string[])value) + "\0\0"));
                default:
                    return line + "hex:" + hex(value as byte[] ?? new byte[0]);
            }
        }

        private static string escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        private static string hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", ",").ToLowerInvariant();
        }

        /// <summary>
        /// Writes message as a new .reg file named with the date and time. When it cannot be
        /// written, processRuning turns false, so that nothing is deleted without its backup.
        /// </summary>
        public void writeBackup(string location, string message)
        {
            try
            {
                Directory.CreateDirectory(location);
                File.WriteAllText(Path.Combine(location, "Reg-Tuner Backup " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".reg"), message, Encoding.Unicode);
            }
            catch (Exception ex)
            {
                processRuning = false;
                main.createLog(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the value, or the whole key. A failure is logged, so the clean goes on with the
        /// next entry.
        /// </summary>
        public void cleanRegistryProcess(int valueType, string validPath, string name, int machineType, string MainCategory, string issueData)
        {
            try
            {
                if (valueType == 1)
                    rootKey(machineType).DeleteSubKeyTree(validPath, false);
                else
                    using (RegistryKey key = rootKey(machineType).OpenSubKey(validPath, true))
                        if (key != null)
                            key.DeleteValue(name, false);
            }
            catch (Exception ex)
            {
                main.createLog(MainCategory + " " + issueData + ": " + ex.Message);
            }
        }
        #endregion
    }
}
