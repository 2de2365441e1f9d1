/*
 * Tests that drive the topology panel's WinForms controls through Host's static helpers. Each test
 * builds its own kernel and panel, picks combo-box entries by control name, and then checks the
 * resulting item lists, texts and device-model attributes. NarrowingTests cover how the reference,
 * voltage and power lists narrow one another. SlotTests cover the option-board slots and the
 * attributes they write. OkButtonTests cover what the OK button stores. EnvironmentTests cover
 * user level, locked parameters and the help request. Console redirection is the only global state
 * the tests touch, and it is always put back in a finally block.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static Host;

public class NarrowingTests
{
    [Fact]
    public void AReferenceSetsItsVoltageAndPowerAndAllRestoresTheFullLists()
    {
        var kernel = NewKernel();
        var panel = Open(kernel);
        var reference = Find<ComboBox>(panel, "comboBoxReference");
        var voltage = Find<ComboBox>(panel, "cmbVoltage");
        var power = Find<ComboBox>(panel, "cmbPower");

        // Picking one reference narrows the voltage list to "All.." plus that reference's voltage
        // and fills both texts: DRV150N4 gives 380-480V and 1.5kW.
        Choose(reference, "DRV150N4");
        Assert.Equal(new[] { "All..", "380-480V" }, Items(voltage));
        Assert.Equal("380-480V", voltage.Text);
        Assert.Equal("1.5kW", power.Text);
        Assert.True(Ok(kernel));

        // Going back to "All.." in power resets the reference and restores the full lists: five
        // reference entries ("All.." plus four references) and three powers.
        Choose(power, "All..");
        Assert.Equal("All..", reference.Text);
        Assert.Equal(5, reference.Items.Count);
        Assert.Equal(new[] { "All..", "0.75kW", "1.5kW", "2.2kW" }, Items(power));
        Assert.False(Ok(kernel));

        // The 200-240V voltage leaves two references and their two powers. Then 1.5kW matches only
        // DRV150M3, so that reference gets selected.
        Choose(voltage, "200-240V");
        Assert.Equal(new[] { "All..", "DRV075M3", "DRV150M3" }, Items(reference));
        Assert.Equal(new[] { "All..", "0.75kW", "1.5kW" }, Items(power));
        Choose(power, "1.5kW");
        Assert.Equal("DRV150M3", reference.Text);
        Assert.Equal("200-240V", voltage.Text);
        Assert.True(Ok(kernel));
    }

    [Fact]
    public void TheFusionVersionShowsItsInformation()
    {
        var panel = Open(NewKernel());
        // Visible reads false while the parent form is hidden, so the form must be shown or the
        // later true assertion could never pass.
        panel.FindForm().Show();
        Assert.False(Find<Label>(panel, "labelInformation").Visible);

        // V5.8IEXX both reveals the label with the "Fusion Information" text and cuts the
        // references down to the two that this version lists.
        Choose(Find<ComboBox>(panel, "comboBoxVersion"), "V5.8IEXX");
        Assert.True(Find<Label>(panel, "labelInformation").Visible);
        Assert.Equal("Fusion Information", Find<Label>(panel, "labelInformation").Text);
        Assert.Equal(new[] { "All..", "DRV150N4", "DRV220N4F" }, Items(Find<ComboBox>(panel, "comboBoxReference")));
        panel.FindForm().Close();
    }

    [Fact]
    public void AVersionKeepsTheChosenReferenceItListsBesideAListedVersionItIsPartOf()
    {
        // The folder is laid out as <random>/data/TopologyFiles so that taking the directory name
        // twice gives back the root that NewKernel expects.
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "data", "TopologyFiles")).FullName;
        // The copied configuration has V5.8IEXX.S387 added, pipe-separated, beside V1.8IEXX.S387.
        // Choosing V5.8IEXX must then keep DRV150N4 selected instead of resetting it.
        File.WriteAllText(Path.Combine(folder, "ReferenceFilterConfiguration.xml"), File.ReadAllText(Path.Combine(Folder, "data", "TopologyFiles", "ReferenceFilterConfiguration.xml"))
            .Replace(">V1.8IEXX.S387<", ">V1.8IEXX.S387|V5.8IEXX.S387<"));
        var panel = Open(NewKernel(Path.GetDirectoryName(Path.GetDirectoryName(folder))));
        var reference = Find<ComboBox>(panel, "comboBoxReference");

        Choose(reference, "DRV150N4");
        Choose(Find<ComboBox>(panel, "comboBoxVersion"), "V5.8IEXX");
        Assert.Equal("DRV150N4", reference.Text);
    }
}

public class SlotTests
{
    /// <summary>
    /// Model attribute paths are built by joining Host's prefix constants with '|'-separated
    /// segments.
    /// </summary>
    const string Slot1 = Topology + "CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|ATB#RsxOB1_Name";
    const string ProcessParameterModified = Host.Environment + "CFG#States|CFG#ApplicativeStates|ATB#ProcessParameterModified";

    [Fact]
    public void SlotsFollowTheVersionAndTheOtherSlotAndGoToTheModel()
    {
        var kernel = NewKernel();
        var panel = Open(kernel);
        var slot1 = Find<ComboBox>(panel, "comboBoxSlot1");
        var slot2 = Find<ComboBox>(panel, "comboBoxSlot2");

        // The slot choice is written to the model immediately, before any OK click. It also
        // removes Ethernet from slot 2's options, while other boards such as IO basic stay listed.
        Choose(slot1, "Profinet");
        Assert.Equal("Profinet", Attr(kernel, Slot1).AsString());
        Assert.DoesNotContain("Ethernet", Items(slot2));
        Assert.Contains("IO basic", Items(slot2));
        Assert.Equal("false", Attr(kernel, ProcessParameterModified).AsString());

        // The modified flag reads "false" after the first board choice and "true" once the board
        // is changed again.
        Choose(slot1, "Ethernet");
        Assert.Equal("true", Attr(kernel, ProcessParameterModified).AsString());

        // Under V1.1IEXX, slot 1 still offers Ethernet but none of the five boards checked below.
        Choose(Find<ComboBox>(panel, "comboBoxVersion"), "V1.1IEXX");
        Assert.Contains("Ethernet", Items(slot1));
        foreach (string board in new[] { "EtherCAT", "Profinet", "EthernetRSTP", "BACnet", "Ethernet/IP" })
        {
            Assert.DoesNotContain(board, Items(slot1));
        }
    }

    [Fact]
    public void WithModbusTcpOkNeedsAnEthernetBoard()
    {
        var kernel = NewKernel();
        // The protocol id is set before Open so that the panel is created with it already in the
        // model.
        Attr(kernel, Host.Environment + "CFG#States|CFG#ApplicativeStates|ATB#CurrentCommProtocol").ChangeFromString(null, "59629a41-285f-11db-a98b-0800200c9a66");
        var panel = Open(kernel);

        Choose(Find<ComboBox>(panel, "comboBoxReference"), "DRV150N4");
        Assert.False(Ok(kernel));
        Choose(Find<ComboBox>(panel, "comboBoxSlot1"), "Profinet");
        // Choosing Profinet in slot 1 leaves slot 2 at None, and that alone flips the result
        // compared with the check just before it.
        Assert.Equal("None", Find<ComboBox>(panel, "comboBoxSlot2").Text);
        Assert.True(Ok(kernel));
    }
}

public class OkButtonTests
{
    /// <summary>
    /// Each row gives a version, a reference it lists, the Drive attribute that this version's
    /// reference is stored in, and the power expected for that reference.
    /// </summary>
    [Theory]
    [InlineData("V2.3IEXX.Size5A", "DRV550N4A", "Reference_Size5A", "5.5kW")]
    [InlineData("V5.8IEXX", "DRV220N4F", "Reference_Fusion", "2.2kW")]
    [InlineData("V1.7IEXX.VHP", "DRV1100Y", "Reference_VHP", "110kW")]
    [InlineData("V2.5IEXX.WC", "DRV400N4W", "Reference_WC", "40kW")]
    [InlineData("V1.8IEXX.S387", "DRV400N4S", "Reference_S387", "4kW")]
    [InlineData("V6.6IEXX", "DRV1100N4R", "Reference_RSX", "11kW")]
    [InlineData("V1.1IEXX", "DRV075M3", "Reference", "0.75kW")]
    public void OkWritesTheReferenceWhereItsVersionKeepsIt(string version, string reference, string attribute, string power)
    {
        var kernel = NewKernel();
        var panel = Open(kernel);
        Choose(Find<ComboBox>(panel, "comboBoxVersion"), version);
        Choose(Find<ComboBox>(panel, "comboBoxReference"), reference);
        Click(panel, "psButtonOK");

        // After OK the reference appears both in its version's own attribute and in
        // DisplayedReference. The version appears in both Version and Product Version.
        Assert.Equal(reference, Attr(kernel, Drive + attribute).AsString());
        Assert.Equal(reference, Attr(kernel, Drive + "DisplayedReference").AsString());
        Assert.Equal(version, Attr(kernel, Drive + "Version").AsString());
        Assert.Equal(version, Attr(kernel, Drive + "Product Version").AsString());
        Assert.Equal(power, Attr(kernel, Drive + "Power").AsString());
        Assert.Equal("None", Attr(kernel, Topology + "CFG#RsxOB2_Temp|PRM#RsxOB2_Identification|ATB#RsxOB2_Name").AsString());
        // The device name comes back unchanged from the kernel's data, trailing space included, so
        // nothing on this path trims it.
        Assert.Equal("Conveyor line 4 ", Attr(kernel, Host.Environment + "CFG#ProjectInformation|ATB#DeviceName").AsString());
    }

    [Fact]
    public void OkDoesNotWriteAllValues()
    {
        var kernel = NewKernel();
        var panel = Open(kernel);
        Choose(Find<ComboBox>(panel, "comboBoxVersion"), "V2.3IEXX.Size5A");
        Choose(Find<ComboBox>(panel, "cmbVoltage"), "380-480V");
        Assert.Equal("All..", Find<ComboBox>(panel, "comboBoxReference").Text);
        // Voltage is cleared first, so the 380-480V read back below can only come from the OK
        // click.
        Attr(kernel, Drive + "Voltage").ChangeFromString(null, "");
        Click(panel, "psButtonOK");

        Assert.Equal("380-480V", Attr(kernel, Drive + "Voltage").AsString());
        // With the reference left at "All..", OK stores DRV750N4A and 7.5kW (the same values the
        // MODIFY tests show as the saved topology) rather than writing "All.." into the model.
        Assert.Equal("7.5kW", Attr(kernel, Drive + "Power").AsString());
        Assert.Equal("DRV750N4A", Attr(kernel, Drive + "Reference_Size5A").AsString());
        Assert.Equal("DRV750N4A", Attr(kernel, Drive + "DisplayedReference").AsString());
    }
}

public class EnvironmentTests
{
    [Fact]
    public void AnObserverCannotChangeTheDriveAndALockedNameCannotBeEdited()
    {
        var kernel = NewKernel();
        // Both environment values are set before Open. The observer level disables the drive group
        // box, and the DeviceName entry marked lockedForChanges disables the name box.
        Attr(kernel, Host.Environment + "CFG#ProjectInformation|PRM#UserInformation|ATB#UserLevel").ChangeFromString(null, "observer");
        Attr(kernel, Host.Environment + "CFG#States|CFG#ApplicativeStates|ATB#ControlParameters").ChangeFromString(null,
            "<ControlParameters><Group id=\"EthernetParameters\"><Parameter id=\"DeviceName\" lockedForChanges=\"True\" /></Group></ControlParameters>");
        var panel = Open(kernel);

        Assert.False(Find<GroupBox>(panel, "groupBoxDrive").Enabled);
        Assert.False(Find<TextBox>(panel, "textBoxDeviceName").Enabled);
    }

    [Fact]
    public void HelpAsksTheHostForThePanelsHelpId()
    {
        var panel = Open(NewKernel());
        var output = new StringWriter();
        TextWriter standardOutput = Console.Out;
        // Console output is captured to read the help request. It is restored in finally so that a
        // throwing click cannot leave later output going into this writer.
        Console.SetOut(output);
        try
        {
            Click(panel, "psButtonHelp");
        }
        finally
        {
            Console.SetOut(standardOutput);
        }
        // Trim strips the line break that follows the captured request.
        Assert.Equal("Help: HHID=DTMHelp::IDH_EDIT_TOPOLOGY;", output.ToString().Trim());
    }
}
