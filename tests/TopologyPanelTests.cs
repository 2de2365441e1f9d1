/*
 * Tests panel creation, MODIFY mode, the partial factory setting warning, and where the panel's
 * data folder comes from. Each test opens a panel on a fresh kernel, optionally pointed at a
 * temporary folder or zip. Reflection is used to reach a protected control method and a private
 * panel field that plain calls cannot reach.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Windows.Forms;
using ATV61TopologyPanel;
using GUIDeviceLibrary.TopologyPanel.TopologyControls;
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
        // The default version is V6.1IEXX, so the reference list is "All.." plus that version's
        // four references, with voltage and power both starting at "All..".
        Assert.Equal("V6.1IEXX", Find<ComboBox>(panel, "comboBoxVersion").SelectedItem);
        Assert.Equal(new[] { "All..", "DRV075M3", "DRV150M3", "DRV150N4", "DRV220N4" }, Items(Find<ComboBox>(panel, "comboBoxReference")));
        Assert.Equal("All..", Find<ComboBox>(panel, "comboBoxReference").Text);
        Assert.Equal("All..", Find<ComboBox>(panel, "cmbVoltage").Text);
        Assert.Equal("All..", Find<ComboBox>(panel, "cmbPower").Text);
        Assert.DoesNotContain("empty", Items(Find<ComboBox>(panel, "comboBoxSlot1")));
        Assert.Contains("Profinet", Items(Find<ComboBox>(panel, "comboBoxSlot1")));
        // Slot 2 holds only None until a slot 1 board is chosen, and the encoder slot has a fixed
        // list of four.
        Assert.Equal(new[] { "None" }, Items(Find<ComboBox>(panel, "comboBoxSlot2")));
        Assert.Equal(new[] { "None", "Resolver", "Universal", "Digital" }, Items(Find<ComboBox>(panel, "comboBoxEncoderSlot")));
        Assert.Equal("Conveyor line 4 ", Find<TextBox>(panel, "textBoxDeviceName").Text);
        Assert.True(Find<TextBox>(panel, "textBoxDeviceName").Enabled);
    }
}

public class ModifyTopologyTests
{
    [Fact]
    public void ModifyRestoresTheSavedTopologyWithOkOff()
    {
        var kernel = NewKernel();
        // MODIFY mode loads the saved topology with the version box disabled. None of these loaded
        // values counts as a change.
        var panel = Open(kernel, TopologyControl.TopologyEditionMode.MODIFY);

        Assert.Equal("V2.3IEXX.Size5A", Find<ComboBox>(panel, "comboBoxVersion").Text);
        Assert.False(Find<ComboBox>(panel, "comboBoxVersion").Enabled);
        Assert.Equal("DRV750N4A", Find<ComboBox>(panel, "comboBoxReference").Text);
        Assert.Equal("380-480V", Find<ComboBox>(panel, "cmbVoltage").Text);
        Assert.Equal("7.5kW", Find<ComboBox>(panel, "cmbPower").Text);
        Assert.Equal("IO extended", Find<ComboBox>(panel, "comboBoxSlot1").Text);
        Assert.Equal("Resolver", Find<ComboBox>(panel, "comboBoxEncoderSlot").Text);
        Assert.Equal("Pump drive 2", Find<TextBox>(panel, "textBoxDeviceName").Text);
        Assert.False(Ok(kernel));

        // OnKeyPress is protected on Control, so it is invoked through reflection to raise
        // KeyPress as typing would. The text itself is left as it was.
        typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Find<TextBox>(panel, "textBoxDeviceName"), new object[] { new KeyPressEventArgs('x') });
        Assert.True(Ok(kernel));
    }

    [Fact]
    public void ChangingTheReferenceAsksFirstAndCancelPutsTheOldOneBack()
    {
        var kernel = NewKernel();
        var panel = Open(kernel, TopologyControl.TopologyEditionMode.MODIFY);
        var reference = Find<ComboBox>(panel, "comboBoxReference");

        // Answer presses the named button on the dialog raised during the action and returns the
        // text it showed. It returns null when no dialog appears, as the encoder change further
        // down shows.
        string shown = Answer("btnCancel", () => Choose(reference, "DRV550N4A"));
        Assert.StartsWith("Partial factory settings are going to set the drive", shown);
        Assert.Equal("DRV750N4A", reference.Text);
        Assert.False(Ok(kernel));

        // Accepting the dialog keeps the new reference, and its power follows it (5.5kW).
        Assert.NotNull(Answer("btnOk", () => Choose(reference, "DRV550N4A")));
        Assert.Equal("DRV550N4A", reference.Text);
        Assert.Equal("5.5kW", Find<ComboBox>(panel, "cmbPower").Text);
        Assert.True(Ok(kernel));

        Assert.Null(Answer("btnOk", () => Choose(Find<ComboBox>(panel, "comboBoxEncoderSlot"), "Universal")));
    }

    [Fact]
    public void WithoutTheFunctionManagerTheWarningIsNotShown()
    {
        var kernel = NewKernel();
        // A plain object is registered under the user functions key. ShowModal then returns mrNone
        // both for that kernel and for a null kernel.
        kernel.ElementsProvider.Register("ATV61#FunctionModule#FunctionModule.DD.UserFunctions", new object());

        Assert.Equal(PartialFactorySettingSafetyWarning.ModalResult.mrNone, PartialFactorySettingSafetyWarning.ShowModal(kernel, new List<string> { "text" }));
        Assert.Equal(PartialFactorySettingSafetyWarning.ModalResult.mrNone, PartialFactorySettingSafetyWarning.ShowModal(null, new List<string> { "text" }));
    }
}

public class DataFolderTests
{
    [Fact]
    public void AMissingConfigurationIsReportedFatalAndThePanelStillOpens()
    {
        // The empty temp folder has no data/TopologyFiles, so the configuration cannot be found.
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        var errors = new StringWriter();
        TextWriter standardError = Console.Error;
        Console.SetError(errors);
        try
        {
            var panel = Open(NewKernel(folder));
            // The panel still gets created, only with no versions to offer.
            Assert.Empty(Find<ComboBox>(panel, "comboBoxVersion").Items);
        }
        finally
        {
            // Console.Error is restored before the assertion so that a failure message goes to the
            // real stream.
            Console.SetError(standardError);
        }
        Assert.Contains("FATAL: Reference configuration file is missing.", errors.ToString());
    }

    [Fact]
    public void AZippedDataFolderIsReadFromAnExtractedCopyThatDestroyLayoutDeletes()
    {
        string zip = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");
        using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
        {
            // The entry keeps the data/TopologyFiles path inside the archive so that the extracted
            // copy has the layout the panel looks for.
            archive.CreateEntryFromFile(Path.Combine(Folder, "data", "TopologyFiles", "ReferenceFilterConfiguration.xml"), "data/TopologyFiles/ReferenceFilterConfiguration.xml");
        }
        var panel = Open(NewKernel(zip));
        // The private tempFileInformation field holds the extracted copy's path as its first
        // element.
        var copy = (string[])typeof(ATV61TopologyPanel.ATV61TopologyPanel).GetField("tempFileInformation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);

        Assert.Equal("V6.1IEXX", Find<ComboBox>(panel, "comboBoxVersion").SelectedItem);
        Assert.True(File.Exists(copy[0]));
        panel.DestroyLayout();
        Assert.False(File.Exists(copy[0]));
        // A second DestroyLayout, after the file is gone, must still complete without throwing.
        panel.DestroyLayout();
    }
}
