/*
 * Tests write settings through SystemConfig, read them back and check the raw config.ini text.
 * They also read other sections through INI_VALUE and read a layout back from an XMLManager file.
 * WithConfigFile sets the running module type and snapshots the file, then restores both even when
 * an assertion fails. The CoreProcessState collection keeps these tests from running in parallel
 * with others in that collection, because the model type and the file are shared by the whole
 * process.
 */
using System.IO;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Xunit;

namespace SSM.Tests.CoreLib
{
    /// <summary>
    /// SystemConfig / INI_VALUE keep settings in config.ini of the module's install folder (from the
    /// registry; the program's folder when none is registered), in the section of the running
    /// module type. The file is put back as it was after each test.
    /// </summary>
    [Collection("CoreProcessState")]
    public class ConfigTests
    {
        static void WithConfigFile(System.Action<string> body)
        {
            MODEL_TYPE oldType = CommUtil.GetModelType();
            // MEDIA_SERVER selects the [MEDIASERVER] section that the first test looks for in the
            // file.
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_SERVER);
            string path = Path.Combine(CommUtil.GetInstPathRegValue(), "config.ini");
            string old = File.Exists(path) ? File.ReadAllText(path) : null;
            try { body(path); }
            finally
            {
                // A file that did not exist before the test is deleted rather than left behind,
                // and the model type is put back last.
                if (old == null) File.Delete(path); else File.WriteAllText(path, old);
                CommUtil.SetModelType(oldType);
            }
        }

        [Fact]
        public void SettingWrittenIsReadBackFromTheModuleSection()
        {
            WithConfigFile(path =>
            {
                // A nonzero result is expected from a successful write.
                Assert.NotEqual(0L, SystemConfig.SetValue("CORE_TEST_PORT", 8554));
                SystemConfig.SetValue("CORE_TEST_NAME", "gateway-1");
                // Writing the same key again replaces its value: the file keeps one CORE_TEST_PORT
                // line, holding 8555.
                SystemConfig.SetValue("CORE_TEST_PORT", 8555);

                Assert.Equal(8555, SystemConfig.GetValue("CORE_TEST_PORT", 0));
                Assert.Equal("gateway-1", SystemConfig.GetValue("CORE_TEST_NAME", ""));
                string text = File.ReadAllText(path);
                Assert.Contains("[MEDIASERVER]", text);
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(text, "CORE_TEST_PORT="));
            });
        }

        [Fact]
        public void MissingKeyGivesDefaultButTextGivesZero()
        {
            WithConfigFile(path =>
            {
                SystemConfig.SetValue("CORE_TEST_TEXT", "abc");

                Assert.Equal(5, SystemConfig.GetValue("CORE_TEST_MISSING", 5));
                Assert.Equal("dflt", SystemConfig.GetValue("CORE_TEST_MISSING", "dflt"));
                // A key whose text is not a number reads as 0, not as the default: "abc" with
                // default 5 gives 0.
                Assert.Equal(0, SystemConfig.GetValue("CORE_TEST_TEXT", 5));
            });
        }

        [Fact]
        public void ReadIniConfigReadsOtherSections()
        {
            WithConfigFile(path =>
            {
                // The appended lines check that spaces around the equals sign are accepted and
                // that Y reads as true.
                File.AppendAllText(path, "\n[CONSOLE]\nMAX_BUFFERING_COUNT = 7\n[SDK]\nUSE_WAN_FIRST=Y\n");

                INI_VALUE.ReadIniConfig();

                Assert.Equal(7, INI_VALUE.MAX_BUFFERING_COUNT);
                Assert.True(INI_VALUE.USE_WAN_FIRST);
            });
        }

        [Fact]
        public void LayoutSavedInTheXmlSettingsIsFoundWithItsCameras()
        {
            // A unique file in the temp folder keeps this test apart from config.ini and from
            // other runs. It is deleted in finally.
            string path = Path.Combine(Path.GetTempPath(), "ssm-layout-" + System.Guid.NewGuid() + ".xml");
            try
            {
                XMLManager xml = new XMLManager(path);
                Layout layout = new Layout { Uuid = System.Guid.NewGuid(), m_nScreenMode = SCREEN_MODE.MAP };
                layout.m_lstCamGUID[0] = System.Guid.NewGuid();
                // InsertLayout is expected to return 0 when the layout is stored.
                Assert.Equal(0, xml.InsertLayout(layout));

                Layout back = xml.SelectLayout(layout.Uuid);

                Assert.NotNull(back);
                Assert.Equal(layout.m_lstCamGUID[0], back.m_lstCamGUID[0]);
                // A camera slot that was never set reads back as Guid.Empty.
                Assert.Equal(System.Guid.Empty, back.m_lstCamGUID[1]);
            }
            finally { File.Delete(path); }
        }
    }
}
