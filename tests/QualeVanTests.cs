/*
 * Tests QualeVan's error-code decoder through its Form1. Each test opens a fresh form, picks a
 * model radio button, fills the firmware, 3-digit and two 4-digit hex boxes, clicks button1, and
 * reads textBoxResults. The cases cover model-dependent meanings of 3-digit codes, the firmware
 * check, the bit-by-bit listing of hex codes, Clear and Copy.
 */
using System.Windows.Forms;
using Xunit;

public class QualeVanTests
{
    static QualeVan.Form1 Open()
    {
        var form = new QualeVan.Form1();
        form.Show();
        return form;
    }

    /// <summary>
    /// Every box is set on each call, empty hex boxes included, so no earlier value leaks into the
    /// result.
    /// </summary>
    static string Decode(Form form, string model, string firmware, string code, string left = "", string right = "")
    {
        Ui.Find<RadioButton>(form, model).Checked = true;
        Ui.Find<TextBox>(form, "textBoxFirmwareVersion").Text = firmware;
        Ui.Find<TextBox>(form, "_3digitErrorCodeTextBox").Text = code;
        Ui.Find<TextBox>(form, "_4digitHexErrorCodeLeftTextBox").Text = left;
        Ui.Find<TextBox>(form, "_4digitHexErrorCodeRightTextBox").Text = right;
        Ui.Click(form, "button1");
        return Ui.Find<TextBox>(form, "textBoxResults").Text;
    }

    [Fact]
    public void Decode_shows_model_firmware_and_meaning()
    {
        using (var form = Open())
        {
            string result = Decode(form, "radBC7000", "2.05", "901");
            Assert.Contains("Model: BC7000", result);
            Assert.Contains("Firmware Version: 2.05", result);
            Assert.Contains("3 digit code:       901", result);
            Assert.Contains("ERRCODE_SNNOTSET", result);
        }
    }

    [Fact]
    public void Decode_without_firmware_shows_message_and_no_result()
    {
        using (var form = Open())
        {
            string result = null;
            // The missing firmware is reported in a message box, and the results box stays empty.
            var shown = Ui.CloseModals(() => result = Decode(form, "radBC6000", "", "110"));
            Assert.Equal(new[] { "Enter the unit's firmware version." }, shown);
            Assert.Equal("", result);
        }
    }

    /// <summary>
    /// Code 200 reads differently for BC6000 and BC9000. Code 901, which BC7000 knows, falls back
    /// to "Can't determine" on BC6000, as non-digits do.
    /// </summary>
    [Theory]
    [InlineData("radBC5000", "110", "ERRCODE_OPENTHERMISTER, OPEN THERMISTER")]
    [InlineData("radBC6000", "200", "ERRCODE_MBSLAVERESPTIMEOUT, LOAD BOARD IS NOT RESPONDING")]
    [InlineData("radBC9000", "200", "ERRCODE_MBSLAVERESPTIMEOUT, LOAD AND OR CHARGER BOARD IS NOT RESPONDING")]
    [InlineData("radBC8000", "500", "ERRCOCAL_VOLTS_AT_CONNECTOR_ERR")]
    [InlineData("radBC6000", "901", "Can't determine meaning of 3 digit error code.")]
    [InlineData("radBC5000", "abc", "Can't determine meaning of 3 digit error code.")]
    public void Three_digit_codes_follow_the_model(string model, string code, string expected)
    {
        using (var form = Open())
        {
            string result = Decode(form, model, "1.0", code);
            Assert.Contains(expected, result);
            // Exactly one meaning line is expected per decode. Splitting on '\n' leaves a trailing
            // '\r' on each line, which StartsWith ignores.
            Assert.Single(result.Split('\n'), line => line.StartsWith("ERR") || line.StartsWith("Can't"));
        }
    }

    [Theory]
    [InlineData("0014", "", new[] { "MBCHGSTAT1_OVERTEMP," })]
    [InlineData("0010", "", new string[0])]
    [InlineData("", "000C", new[] { "MBSTAT2_OVERCURRENTFAULT,", "MBSTAT2_SHORTCIRCUIT," })]
    public void Charger_hex_codes_list_each_set_bit(string left, string right, string[] expected)
    {
        using (var form = Open())
        {
            string result = Decode(form, "radBC8000", "1.0", "", left, right);
            var lines = System.Array.FindAll(result.Split(new[] { "\r\n" }, System.StringSplitOptions.None), l => l.StartsWith("MB"));
            // Only each name up to and including its first comma is compared, so the descriptions
            // after it can change freely.
            Assert.Equal(expected, System.Array.ConvertAll(lines, l => l.Substring(0, l.IndexOf(',') + 1)));
        }
    }

    [Fact]
    public void Clear_empties_codes_and_result()
    {
        using (var form = Open())
        {
            // All code boxes are filled first so that Clear has something to empty.
            Decode(form, "radBC8000", "1.0", "110", "0014", "0001");
            Ui.Click(form, "btnClear");
            Assert.Equal("", Ui.Find<TextBox>(form, "textBoxResults").Text);
            Assert.Equal("", Ui.Find<TextBox>(form, "_3digitErrorCodeTextBox").Text);
            Assert.Equal("", Ui.Find<TextBox>(form, "_4digitHexErrorCodeLeftTextBox").Text);
        }
    }

    [Fact]
    public void Copy_puts_the_result_on_the_clipboard()
    {
        using (var form = Open())
        {
            string result = Decode(form, "radBC6000", "1.0", "2");
            Ui.Click(form, "button2");
            // The clipboard must hold exactly the decoded text, with nothing added.
            Assert.Equal(result, Clipboard.GetText());
        }
    }
}
