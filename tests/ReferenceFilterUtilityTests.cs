/*
 * Tests ReferenceFilterUtility directly against the XML configuration under Host.Folder. Every
 * test first calls Loaded, which must succeed. Populating for a version then fills the reference,
 * power and voltage lists, each headed by "All..", and the later filter calls in the same test
 * work from that populated state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ATV61TopologyPanel;
using ATV71TopologyPanel;
using Xunit;

public class ReferenceFilterUtilityTests
{
    static readonly string Configuration = Path.Combine(Host.Folder, "data", "TopologyFiles", "ReferenceFilterConfiguration.xml");

    static ReferenceFilterUtility Loaded()
    {
        var utility = new ReferenceFilterUtility();
        // Asserting the load here makes a broken data file fail at this point rather than in
        // later, less clear assertions.
        Assert.True(utility.LoadReferenceDependancies(Configuration));
        return utility;
    }

    static List<ReferenceInfo> Populate(ReferenceFilterUtility utility, string version, out List<string> powers, out List<string> voltages)
    {
        // The lists go in as null by ref, so the utility has to create them itself.
        List<ReferenceInfo> references = null;
        powers = null;
        voltages = null;
        utility.PopulateReferenceDependancies(version, ref references, ref powers, ref voltages);
        return references;
    }

    static string[] References(List<ReferenceInfo> list)
    {
        return list.Select(info => info.Reference).ToArray();
    }

    [Fact]
    public void ListsVersionsReferencesAndTheVersionsOfReferences()
    {
        var utility = Loaded();
        var versions = new List<string>();
        utility.PoplulateFirmwareVersions(ref versions);
        // The expected order is not sorted (V2.3 comes before V1.7), so this array pins the exact
        // order in which the versions are produced.
        Assert.Equal(new[] { "All..", "V1.1IEXX", "V2.3IEXX.Size5A", "V1.7IEXX.VHP", "V2.5IEXX.WC", "V5.8IEXX", "V1.8IEXX.S387", "V6.3IEXX", "V6.6IEXX", "V6.1IEXX" }, versions);

        List<string> powers, voltages;
        var references = Populate(utility, "V6.6IEXX", out powers, out voltages);
        Assert.Equal(new[] { "All..", "DRV150N4", "DRV750N4R", "DRV1100N4R" }, References(references));
        Assert.Equal(new[] { "All..", "1.5kW", "7.5kW", "11kW" }, powers);
        Assert.Equal(new[] { "All..", "380-480V" }, voltages);

        // Index 1 is DRV150N4 because index 0 is "All..". Passing that single reference and
        // passing the whole list give the same six versions.
        Assert.Equal(new[] { "All..", "V1.1IEXX", "V5.8IEXX", "V6.3IEXX", "V6.6IEXX", "V6.1IEXX" }, utility.GetFirmWareListForReference(references[1]));
        Assert.Equal(new[] { "All..", "V1.1IEXX", "V5.8IEXX", "V6.3IEXX", "V6.6IEXX", "V6.1IEXX" }, utility.GetFirmWareListForReference(references));
    }

    [Fact]
    public void AnUnknownVersionOffersEveryReferenceOnce()
    {
        var utility = Loaded();
        List<string> powers, voltages;
        // Populating V6.1IEXX first means the unknown version starts from a filled state, which
        // checks that earlier entries are not carried over twice.
        Populate(utility, "V6.1IEXX", out powers, out voltages);
        var references = Populate(utility, "V9.9IEXX", out powers, out voltages);

        string[] names = References(references);
        Assert.Equal("All..", names[0]);
        Assert.Single(names, "All..");
        Assert.Equal(names.Distinct(), names);
        // Sixteen entries means "All.." plus fifteen distinct references. "V6.6" without a suffix
        // gets the same sixteen, not the four listed for V6.6IEXX.
        Assert.Equal(16, names.Length);
        Assert.Equal(16, Populate(utility, "V6.6", out powers, out voltages).Count);
    }

    [Fact]
    public void VoltageAndPowerFiltersKeepTheFullListWhenNothingMatches()
    {
        var utility = Loaded();
        List<string> powers, voltages;
        Populate(utility, "V6.1IEXX", out powers, out voltages);

        // These filters run on the V6.1IEXX lists. 380-480V with 1.5kW leaves only DRV150N4. With
        // 0.75kW nothing matches, so both 380-480V references come back.
        Assert.Equal(new[] { "All..", "DRV150N4" }, References(utility.GetFilteredReferenceForSelectedVoltage("380-480V", "1.5kW")));
        Assert.Equal(new[] { "All..", "DRV150N4", "DRV220N4" }, References(utility.GetFilteredReferenceForSelectedVoltage("380-480V", "0.75kW")));
        // The power filter behaves the same way: 200-240V narrows 1.5kW to DRV150M3, while
        // 500-690V matches nothing and "All.." matches everything, so both return the two 1.5kW
        // references.
        Assert.Equal(new[] { "All..", "DRV150M3" }, References(utility.GetFilteredReferenceForSelectedPower("1.5kW", "200-240V")));
        Assert.Equal(new[] { "All..", "DRV150M3", "DRV150N4" }, References(utility.GetFilteredReferenceForSelectedPower("1.5kW", "500-690V")));
        Assert.Equal(new[] { "All..", "DRV150M3", "DRV150N4" }, References(utility.GetFilteredReferenceForSelectedPower("1.5kW", "All..")));
    }

    [Fact]
    public void AMissingOrMalformedFileKeepsThePreviousMapping()
    {
        var utility = Loaded();
        var mapping = utility.FirmWareReferenceInfoMapping;
        string malformed = Path.GetTempFileName();
        // The file opens two elements and never closes them.
        File.WriteAllText(malformed, "<FirmwareReferenceInfoCollection><FirmWareReferenceInfoCollObj>");

        Assert.False(utility.LoadReferenceDependancies(Path.Combine(Host.Folder, "missing.xml")));
        // Assert.Same checks object identity, so a failed load must leave the very same mapping
        // instance in place, not a rebuilt one.
        Assert.Same(mapping, utility.FirmWareReferenceInfoMapping);
        Assert.False(utility.LoadReferenceDependancies(malformed));
        Assert.Same(mapping, utility.FirmWareReferenceInfoMapping);
        File.Delete(malformed);
    }
}
