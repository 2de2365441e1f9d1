using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using GUIDeviceLibrary.TopologyPanel.TopologyControls;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Joins the panels to the stand-in host as the example does, and reaches their controls.
/// </summary>
static class Host
{
    public const string Topology = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|";
    public const string Drive = Topology + "CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_";
    public const string Environment = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel|MDL#Environment|";
    public const string OkState = Environment + "CFG#ApplicativeStates|PRM#Topology_OK_Button_State|ATB#value";
    public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

    public static Kernel NewKernel(string dataFolder = null)
    {
        return new Kernel("ATV61", dataFolder ?? Folder, Path.Combine(Folder, "HostModel.txt"));
    }

    public static ATV61TopologyPanel.ATV61TopologyPanel Open(Kernel kernel, TopologyControl.TopologyEditionMode mode = TopologyControl.TopologyEditionMode.CREATE)
    {
        ATV61TopologyPanel.ATV61TopologyPanel panel = new ATV61TopologyPanel.ATV61TopologyPanel();
        panel.kernel = kernel;
        panel.EditionMode = mode;
        new Form().Controls.Add(panel);
        panel.BuildLayout(null);
        return panel;
    }

    public static T Find<T>(Control root, string name) where T : Control
    {
        return (T)root.Controls.Find(name, true).Single();
    }

    public static IAttribute Attr(Kernel kernel, string path)
    {
        return ElementPath.GetExistingAttribute(path, kernel);
    }

    public static bool Ok(Kernel kernel)
    {
        return Convert.ToBoolean(Attr(kernel, OkState).AsObject());
    }

    /// <summary>
    /// Items as the combo shows them.
    /// </summary>
    public static string[] Items(ComboBox combo)
    {
        return combo.Items.Cast<object>().Select(combo.GetItemText).ToArray();
    }

    /// <summary>
    /// Clicks a button of a panel whose window is not shown.
    /// </summary>
    public static void Click(Control panel, string button)
    {
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<Button>(panel, button), new object[] { EventArgs.Empty });
    }

    /// <summary>
    /// Runs action and presses the named button of the warning dialog it opens; returns the
    /// dialog's text, or null when no dialog opened.
    /// </summary>
    public static string Answer(string button, Action action)
    {
        string shown = null;
        Timer timer = new Timer();
        timer.Interval = 100;
        timer.Tick += (sender, e) =>
        {
            foreach (Form window in Application.OpenForms.Cast<Form>().ToArray())
            {
                Control dialog = window.Controls.OfType<ATV61TopologyPanel.PartialFactorySettingSafetyWarning>().FirstOrDefault();
                if (dialog != null)
                {
                    timer.Stop();
                    shown = Find<Label>(dialog, "confirmationLabel").Text;
                    Find<Button>(dialog, button).PerformClick();
                }
            }
        };
        timer.Start();
        action();
        timer.Dispose();
        return shown;
    }

    /// <summary>
    /// Selects the item shown as text and raises SelectionChangeCommitted, as a click does.
    /// </summary>
    public static void Choose(ComboBox combo, string text)
    {
        combo.SelectedIndex = Array.IndexOf(Items(combo), text);
        typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
    }
}
