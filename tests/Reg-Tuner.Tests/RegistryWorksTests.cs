using Microsoft.Win32;
using Reg_Tuner.StartupManager.Classes;
using Xunit;

namespace Reg_Tuner.Tests
{
    /// <summary>
    /// The Startup Manager's switch back on, in a Run key of the tests' own.
    /// </summary>
    public class RegistryWorksTests
    {
        [Fact]
        public void EnablingAnEntryForTheCurrentUserWritesItsRunValueThere()
        {
            const string testKey = @"Software\Reg-Tuner.Tests";
            try
            {
                Registry.CurrentUser.CreateSubKey(testKey + @"\Run").Dispose();
                new RegistryWorks().addinstartup(testKey + @"\Run", "For Current User", "Reg-Tuner", @"C:\Reg-Tuner\Reg-Tuner.exe");

                using (RegistryKey run = Registry.CurrentUser.OpenSubKey(testKey + @"\Run"))
                    Assert.Equal(@"C:\Reg-Tuner\Reg-Tuner.exe", run.GetValue("Reg-Tuner"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(testKey, false);
            }
        }
    }
}
