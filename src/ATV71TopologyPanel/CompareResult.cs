/*
 * A compare-results panel that, on each BuildLayout, binds the base view to the device's parameter
 * model and shows the parameter list of the active configuration. It finds the parameter-manager
 * port whose id matches the domain's model path, looks up and caches the device brick, and asks
 * that brick's parameters manager for the active configuration id. It then turns the id into the
 * data source name it selects and sets a difference filter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Windows.Forms;

using ParametersManager.Architecture;
using GUILibraryInterfaces.Common.PropertyModel;
using DD.SysDev.Architecture;
using Ps2ParametersManager;

namespace ATV71TopologyPanel
{
    public class CompareResult : GUIDeviceLibrary.Compare.CompareResult
    {
        /// <summary>
        /// Formatted with a configuration digit: '1' gives
        /// ParametersListDataSources.TVMenu.1AllParameters.
        /// </summary>
        private string PMDataSourceID = "ParametersListDataSources.TVMenu.{0}AllParameters";
        /// <summary>
        /// Starts at Conf0 and keeps its last value whenever the device brick or its Ps2 port
        /// cannot be found.
        /// </summary>
        private string activeConfID = "Conf0";
        private const string PMPortPath = "{0}#DEV#Drive#DeviceModule.CD.ParameterModel";
        public const string ATV71DeviceBrickId = "{0}#DEV#Drive#DeviceModule.DD.Device";
        private IContainer components = null;
        private IPs2ParametersManagerPort ps2ParameterManagerBrick = null;
        private DeviceBrick deviceBrick = null;
        
        public CompareResult()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompareResult));
            this.SuspendLayout();
            // 
            // CompareResult
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CompareResult";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(0));
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(0));
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(0));
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Update the filter(icons) on the basis of the Active 
        /// </summary>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            
            if (kernel != null)
            {
                IParametersManagerPort  localparameterManagerBrick = null;
                // If several bricks match the domain's model path, the last one wins; if none
                // match, null is passed to SetDataSourcePM.
                var parametersManagerBricks = kernel.ElementsProvider.GetElements<ParametersManagerBrick>();
                foreach (ParametersManagerBrick pmBrick in parametersManagerBricks)
                {
                    if (pmBrick.parameterManagerPort.PMId.Equals(string.Format(PMPortPath, kernel.DomainId)))
                        localparameterManagerBrick = pmBrick.parameterManagerPort;
                }
                // The device brick is fetched once and reused on later layouts.
                if (deviceBrick == null && kernel != null)
                {
                    deviceBrick = kernel.ElementsProvider.GetElement<DeviceBrick>(string.Format(ATV71DeviceBrickId, kernel.DomainId));
                }

                if (deviceBrick != null)
                {
                    //Need to check if Ps2parametermanagerBrick is assigned or not.
                    ps2ParameterManagerBrick = deviceBrick.parametersManager as IPs2ParametersManagerPort;

                    if (ps2ParameterManagerBrick != null)
                    {
                        activeConfID = ps2ParameterManagerBrick.GetActiveConfID();
                    }
                }

                SetDataSourcePM(localparameterManagerBrick, "DeviceParameters");
                string confId = "0";
                // Conf0, Conf1 and Conf2 map to their digit, and any other id falls back to '0'.
                switch (activeConfID)
                {
                    case "Conf0":
                        confId = "0";
                        break;
                    case "Conf1":
                        confId = "1";
                        break;
                    case "Conf2":
                        confId = "2";
                        break;
                }

                //Selecting the Default DataSource.
                SelectDisplayedData(string.Format(PMDataSourceID, confId));
                Dictionary<string, string> filterconditions = new Dictionary<string, string>();
                filterconditions.Add("IsDifferentFromValue", "True");
                // A single condition, IsDifferentFromValue = True, is passed to SetFilterData
                // after the data source is selected.
                SetFilterData(filterconditions);
            }
        }
    }
}
