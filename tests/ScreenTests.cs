/*
 * Opens apiForm and addressFrm directly and checks what they list, save and show. apiForm gets its
 * platform list from the getSupportTerrace reply and its grid from config/api_config.xml in the
 * working folder, so both are prepared before the form opens. Message boxes are caught by
 * Ui.MessageBoxTexts, which closes each MessageBoxForm and returns its text. The key file stays in
 * the shared working folder between tests, so tests that depend on it rewrite it first.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using EvmeVo;
using Xunit;
using ZXing;

namespace Tests
{
    /// <summary>
    /// The API key screen and the robot address screen.
    /// </summary>
    public class ScreenTests
    {
        /// <summary>
        /// The order of terrace_name entries is the order the platform combo is expected to list
        /// them in.
        /// </summary>
        const string Terraces = "{'status':0,'objData':[{'terrace_name':'OKEx'},{'terrace_name':'OKEX (永续合约)'},{'terrace_name':'HuoBi'},{'terrace_name':'BitMEX'}]}";

        /// <summary>
        /// The key file and the reply must be in place before the form is shown, since OpenApiForm
        /// shows it and pumps events at once.
        /// </summary>
        static apiForm OpenWithOneSavedRow()
        {
            Remote.SaveKeys("okex");
            Remote.Replies("GET /api/Public/getSupportTerrace", Terraces);
            return Ui.OpenApiForm();
        }

        static void Fill(apiForm form, string platform, string apikey, string secret)
        {
            // SelectedItem must equal one of the listed terrace names.
            Ui.Get<ComboBox>(form, "cbPlatform").SelectedItem = platform;
            Ui.Get<TextBox>(form, "txtApiKey").Text = apikey;
            Ui.Get<TextBox>(form, "txtSecretKey").Text = secret;
        }

        [Fact]
        public void Api_screen_lists_platforms_and_saved_rows_and_a_row_click_fills_the_fields()
        {
            using (var form = OpenWithOneSavedRow())
            {
                Assert.Equal(new object[] { "OKEx", "OKEX (永续合约)", "HuoBi", "BitMEX" }, Ui.Get<ComboBox>(form, "cbPlatform").Items.Cast<object>());
                var grid = Ui.Get<DataGridView>(form, "apidbgrid");
                Assert.Equal(1, grid.Rows.Count);
                // Cell (0, 0) lies in the one saved row.
                Ui.Call(form, "apidbgrid_CellClick", form, new DataGridViewCellEventArgs(0, 0));
                // Compared ignoring case, since the saved row holds "okex" while the combo lists
                // "OKEx".
                Assert.Equal("okex", Ui.Get<ComboBox>(form, "cbPlatform").Text, true);
                // Expected values follow the saved columns in order, so maket fills txtMaker and
                // tradpwd fills txtTradePwd.
                Assert.Equal(new[] { "APIKEY", "SECRET", "0.1", "0.2", "PASS" }, new[] { "txtApiKey", "txtSecretKey", "txtMaker", "txtTaker", "txtTradePwd" }.Select(n => Ui.Get<TextBox>(form, n).Text));
            }
        }

        [Fact]
        public void Api_screen_adds_a_new_platform_and_updates_one_in_other_case()
        {
            using (var form = OpenWithOneSavedRow())
            {
                Fill(form, "HuoBi", "HKEY", "HSECRET");
                // HuoBi has no saved row, so this save is expected to add one.
                Assert.Equal(new[] { "保存api文件成功!" }, Ui.MessageBoxTexts(() => Ui.Call(form, "btnConfig_Click")));
                Fill(form, "OKEx", "NEWKEY", "NEWSECRET");
                // OKEx matches the saved "okex" row ignoring case; the check below expects that
                // row updated in place, keeping its lower-case name.
                Ui.MessageBoxTexts(() => Ui.Call(form, "btnConfig_Click"));
            }
            // A new form reads the file again, so the rows below show what reached disk.
            using (var reopened = Ui.OpenApiForm())
            {
                var rows = ((DataTable)Ui.Get<DataGridView>(reopened, "apidbgrid").DataSource).Rows.Cast<DataRow>();
                // The updated okex row stays first and the new HuoBi row follows it.
                Assert.Equal(new[] { "okex|NEWKEY|NEWSECRET", "HuoBi|HKEY|HSECRET" }, rows.Select(r => r["platform"] + "|" + r["apikey"] + "|" + r["secretkey"]));
            }
        }

        [Fact]
        public void Api_screen_names_the_empty_field_in_the_set_language()
        {
            using (var form = OpenWithOneSavedRow())
            {
                Fill(form, "HuoBi", "", "HSECRET");
                Assert.Equal(new[] { "平台Api_key不允许为空!" }, Ui.MessageBoxTexts(() => Ui.Call(form, "btnConfig_Click")));
                // Program.lang is static, so the finally block restores "zh" for later tests.
                Program.lang = "en";
                try
                {
                    Assert.Equal(new[] { "Please enter the platform Api_key!" }, Ui.MessageBoxTexts(() => Ui.Call(form, "btnConfig_Click")));
                }
                finally { Program.lang = "zh"; }
            }
        }

        [Fact]
        public void Api_screen_says_when_the_key_file_is_unreadable_and_does_not_overwrite_it()
        {
            Remote.Replies("GET /api/Public/getSupportTerrace", Terraces);
            // The relative folder resolves inside the working folder Remote set up.
            string path = Path.Combine(Directory.CreateDirectory("config").FullName, "api_config.xml");
            File.WriteAllText(path, "<DocumentElement><list>");
            try
            {
                apiForm form = null;
                // The form is assigned inside the action because the error box appears while the
                // form is opening.
                Assert.StartsWith("读取api文件错误!", Ui.MessageBoxTexts(() => form = Ui.OpenApiForm()).Single());
                using (form)
                {
                    Fill(form, "HuoBi", "HKEY", "HSECRET");
                    // Pressing the real button shows no message here, and the check below expects
                    // the broken file left unchanged.
                    Assert.Empty(Ui.MessageBoxTexts(() => Ui.Get<Button>(form, "btnConfig").PerformClick()));
                }
                Assert.Equal("<DocumentElement><list>", File.ReadAllText(path));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void Address_screen_shows_the_address_as_qr_code_and_copies_it()
        {
            // Clears any replies and requests left by earlier tests.
            Remote.Replies();
            using (var form = new addressFrm())
            {
                form.Show();
                // Pumping events lets the form's start-up handlers run before the image is read.
                Application.DoEvents();
                var picture = (Bitmap)Ui.Get<PictureBox>(form, "pb2barcode").Image;
                // ZXing decodes the QR bitmap, which must give back coinAddress from the program's
                // config.
                Assert.Equal(Program.coinAddress, new BarcodeReader().Decode(picture).Text);
                Assert.Equal(Program.coinAddress, Ui.Get<LinkLabel>(form, "lkbarcode").Text);
                Ui.Call(form, "lkcopy_LinkClicked", form, new LinkLabelLinkClickedEventArgs(null));
                Assert.Equal(Program.coinAddress, Clipboard.GetText());
            }
        }
    }
}
