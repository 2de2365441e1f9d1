/*
 * Checks that the compare panel, built on the model loaded from HostModel.txt, lists by name only
 * those parameters of the active configuration whose value differs from their reference. Shown
 * rebuilds the layout before each read, so each assertion sees the rows for the model as it is at
 * that moment. The second test switches the active configuration through its attribute, then
 * removes the drive device's parameters manager port, and expects the previous configuration's
 * rows to stay.
 */
using System.Linq;
using System.Windows.Forms;
using DD.SysDev.Architecture;
using Xunit;
using static Host;

public class CompareResultTests
{
    const string ActiveConfiguration = "ATV61#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#Drive|CFG#States|ATB#ActiveConfiguration";

    /// <summary>
    /// Single fails the test unless exactly one grid sits directly in the panel.
    /// </summary>
    static string[] Shown(ATV71TopologyPanel.CompareResult compare)
    {
        compare.BuildLayout(null);
        DataGridView grid = compare.Controls.OfType<DataGridView>().Single();
        return grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["Name"].Value.ToString()).ToArray();
    }

    [Fact]
    public void ShowsTheDifferingParametersOfTheActiveConfiguration()
    {
        var kernel = NewKernel();
        var compare = new ATV71TopologyPanel.CompareResult { kernel = kernel };
        new Form().Controls.Add(compare);

        Assert.Equal(new[] { "Acceleration", "LowSpeed" }, Shown(compare));
    }

    [Fact]
    public void AnUnknownConfigurationShowsConf0AndWithoutPs2PortTheLastOneStays()
    {
        var kernel = NewKernel();
        var compare = new ATV71TopologyPanel.CompareResult { kernel = kernel };
        // The test object is named as the change's source, so every listener of the attribute is
        // told of the change.
        Attr(kernel, ActiveConfiguration).ChangeFromString(this, "Conf7");
        Assert.Equal(new[] { "HighSpeed" }, Shown(compare));

        Attr(kernel, ActiveConfiguration).ChangeFromString(this, "Conf2");
        Assert.Equal(new[] { "Deceleration" }, Shown(compare));

        kernel.ElementsProvider.GetElement<DeviceBrick>("ATV61#DEV#Drive#DeviceModule.DD.Device").parametersManager = null;
        Attr(kernel, ActiveConfiguration).ChangeFromString(this, "Conf1");
        Assert.Equal(new[] { "Deceleration" }, Shown(compare));
    }
}
