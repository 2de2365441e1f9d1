using System.Windows.Forms;
using Xunit;
using static Host;

public class TopologyPanelTests
{
    [Fact]
    public void CreateFillsTheChoicesFromTheDeviceModelAndTheConfiguration()
    {
        var kernel = NewKernel();
        var panel = Open(kernel);

        Assert.False(Ok(kernel));
        Assert.Equal("V6.1IEXX", Find<ComboBox>(panel, "comboBoxVersion").SelectedItem);
        Assert.Equal(new[] { "All..", "DRV075M3", "DRV150N4", "DRV220N4" }, Items(Find<ComboBox>(panel, "comboBoxReference")));
        Assert.Equal("All..", Find<ComboBox>(panel, "comboBoxReference").Text);
        Assert.Equal("All..", Find<ComboBox>(panel, "cmbVoltage").Text);
        Assert.Equal("All..", Find<ComboBox>(panel, "cmbPower").Text);
        Assert.DoesNotContain("empty", Items(Find<ComboBox>(panel, "comboBoxSlot1")));
        Assert.Contains("Profinet", Items(Find<ComboBox>(panel, "comboBoxSlot1")));
        Assert.Equal(new[] { "None" }, Items(Find<ComboBox>(panel, "comboBoxSlot2")));
        Assert.Equal(new[] { "None", "Resolver", "Universal", "Digital" }, Items(Find<ComboBox>(panel, "comboBoxEncoderSlot")));
        Assert.Equal("Conveyor line 4 ", Find<TextBox>(panel, "textBoxDeviceName").Text);
        Assert.True(Find<TextBox>(panel, "textBoxDeviceName").Enabled);
    }
}
