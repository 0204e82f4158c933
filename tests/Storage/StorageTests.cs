/*
 * Saves a two-entry list with each AppStorageType and reads it back through a new AppStorage_Pcl
 * instance, so the data must come back from storage. The second test saves under InternalStorage
 * and restores under Persisted, showing that both kinds read the same file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Plugin.HPAppSettings;
using Plugin.HPAppSettings.Abstractions;
using Xunit;

namespace AlroTec.Tests.Storage
{
    public class StorageTests
    {
        [Fact]
        public async Task ListSavedUnderEveryStorageKindComesBackFromANewInstance()
        {
            Android.Runtime.HostData.DataFolder = TestData.NewFolder();
            // Every value of the enum is tried, so any new kind must also round-trip.
            foreach (AppStorageType kind in Enum.GetValues(typeof(AppStorageType)))
            {
                var saved = new List<Setting>
                {
                    new Setting { SettingName = "first", SettingValue = kind.ToString() },
                    new Setting { SettingName = "second", SettingValue = "2" }
                };
                // The failure message names the kind whose save returned false.
                Assert.True(await new AppStorage_Pcl("").SaveList("list", kind, saved), $"{kind} maps to no folder");

                var restored = await new AppStorage_Pcl("").Restore<Setting>("list", kind);
                Assert.Equal(new[] { "first", "second" }, restored.ConvertAll(s => s.SettingName));
                // The first value is the kind's name, which shows this entry was written for this
                // kind and not by an earlier pass.
                Assert.Equal(kind.ToString(), restored[0].SettingValue);
            }
        }

        [Fact]
        public async Task AppSettingsSavedAsInternalStorageAreReadBackAsPersisted()
        {
            Android.Runtime.HostData.DataFolder = TestData.NewFolder();
            var settings = new Setting { SettingName = "UploadUsingCellData", SettingValue = "True" };
            await new AppStorage_Pcl("").SaveList("AppSettings", AppStorageType.InternalStorage, new List<Setting> { settings });

            // The list is saved as InternalStorage but restored as Persisted.
            var restored = await new AppStorage_Pcl("").Restore<Setting>("AppSettings", AppStorageType.Persisted);

            Assert.Equal("True", Assert.Single(restored).SettingValue);
            // The file sits at LocalStorage/AppSettings under the data folder.
            Assert.True(File.Exists(Path.Combine(Android.Runtime.HostData.DataFolder, "LocalStorage", "AppSettings")));
        }
    }
}
