using Microsoft.Win32;
using System;
using System.Collections.Generic;
using Xunit;

namespace Reg_Tuner.Tests
{
    /// <summary>
    /// The settings store that every screen reads and writes. Each test starts without the
    /// settings key and puts back afterwards whatever was there before.
    /// </summary>
    public class RegistryFunctionsTests : IDisposable
    {
        const string SettingsKey = @"Software\Ralvabex\Reg-Tuner";
        readonly bool makerKeyExisted = Registry.CurrentUser.OpenSubKey(@"Software\Ralvabex") != null;
        readonly Dictionary<string, Tuple<object, RegistryValueKind>> saved;
        readonly RegistryFunctions.RegistryFunctions store = new RegistryFunctions.RegistryFunctions();

        public RegistryFunctionsTests()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey))
            {
                if (key != null)
                {
                    saved = new Dictionary<string, Tuple<object, RegistryValueKind>>();
                    foreach (string name in key.GetValueNames())
                        saved[name] = Tuple.Create(key.GetValue(name), key.GetValueKind(name));
                }
            }
            Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(makerKeyExisted ? SettingsKey : @"Software\Ralvabex", false);
            if (saved != null)
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
                    foreach (KeyValuePair<string, Tuple<object, RegistryValueKind>> value in saved)
                        key.SetValue(value.Key, value.Value.Item1, value.Value.Item2);
        }

        [Fact]
        public void IsFirstUntilTheFirstWrite()
        {
            Assert.True(store.isFirst());
            store.setValueInCurrentUser("rdFull", "true");
            Assert.False(store.isFirst());
            Assert.Equal("true", store.getValueFormCurrentUser("rdFull"));
        }

        [Fact]
        public void MissingValueReadsAsNull()
        {
            Assert.Null(store.getValueFormCurrentUser("lastScan"));
            store.setValueInCurrentUser("scanType", "Full Scan");
            Assert.Null(store.getValueFormCurrentUser("lastScan"));
        }

        [Fact]
        public void DeletingAMissingValueThrows()
        {
            store.setValueInCurrentUser("Run", "3+12:30");
            store.deleteFromCurrentUserValue("Run");
            Assert.Null(store.getValueFormCurrentUser("Run"));
            Assert.Throws<ArgumentException>(() => store.deleteFromCurrentUserValue("Run"));
        }
    }
}
