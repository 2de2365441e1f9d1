// The start: plays the host frame application's part for the panels, on the stand-in in stubs/.
// Usage: Example.exe create|modify|compare [data folder or .zip of one]
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using GUIDeviceLibrary.TopologyPanel.TopologyControls;
using ParametersManager.Architecture;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        // With no arguments the mode is create; any other word than compare or modify also gives
        // CREATE mode below, because only those two words are tested.
        string mode = args.Length > 0 ? args[0] : "create";
        string programFolder = AppDomain.CurrentDomain.BaseDirectory;
        // A relative data folder is made absolute against the current directory. Without one, the
        // program's own folder is the data folder, while the model file below is always read from
        // the program folder.
        string dataFolder = args.Length > 1 ? Path.GetFullPath(args[1]) : programFolder;
        Kernel kernel = new Kernel("ATV61", dataFolder, Path.Combine(programFolder, "HostModel.txt"));

        // Every value the panel writes into the topology or the device name, in order of path.
        SortedDictionary<string, object> written = new SortedDictionary<string, object>();
        // Listeners are attached before any panel is built, so values written while a layout is
        // built are caught too. The dictionary itself is the listener key, and a change reaches
        // every listener except the one named as its source.
        foreach (ParametersManagerBrick brick in kernel.ElementsProvider.GetElements<ParametersManagerBrick>())
        {
            foreach (string path in brick.Paths)
            {
                // Keys take the brick id, a bar and the path, the same form as the full paths the
                // panels link to; brick id B with path MDL#Topology|X gives B|MDL#Topology|X.
                string fullPath = brick.parameterManagerPort.PMId + "|" + path;
                if (path.StartsWith("MDL#Topology|") || path.EndsWith("ATB#DeviceName"))
                {
                    brick.Find(path).Listen(written, value => written[fullPath] = value);
                }
            }
        }

        Form window = new Form();
        window.AutoSize = true;
        // Compare mode only shows the window and returns; it prints nothing of what was captured.
        if (mode == "compare")
        {
            ATV71TopologyPanel.CompareResult compare = new ATV71TopologyPanel.CompareResult();
            compare.kernel = kernel;
            window.Text = "Compare with the reference";
            window.Controls.Add(compare);
            compare.BuildLayout(null);
            Application.Run(window);
            return 0;
        }

        ATV61TopologyPanel.ATV61TopologyPanel panel = new ATV61TopologyPanel.ATV61TopologyPanel();
        panel.kernel = kernel;
        panel.EditionMode = mode == "modify" ? TopologyControl.TopologyEditionMode.MODIFY : TopologyControl.TopologyEditionMode.CREATE;
        window.Text = "Drive topology";
        window.Controls.Add(panel);
        panel.BuildLayout(null);
        Application.Run(window);
        // After the window closes, the OK button stops listening to the model's OK state, so later
        // changes no longer reach the button.
        panel.DestroyLayout();
        // Only a close through OK prints. Cancel, or closing the window any other way, prints
        // nothing. A path written several times prints once, with its last value, and the paths
        // come out in sorted order.
        if (window.DialogResult == DialogResult.OK)
        {
            foreach (KeyValuePair<string, object> value in written)
            {
                Console.WriteLine(value.Key + " = " + value.Value);
            }
        }
        return 0;
    }
}
