/*
 * Edits a drive topology: the user picks a firmware version, a reference, a voltage, a power, two
 * option-board slots and an encoder slot, and the choices are written into the parameter model.
 * Version, reference, voltage and power narrow one another through a ReferenceFilterUtility loaded
 * from an XML file. The three slot combos are tied to model attributes through Linker and rebuilt
 * from board lists read at layout time. BuildLayout must run first: it reads the board lists,
 * links the slots, loads the reference file and, in MODIFY mode, restores and snapshots the saved
 * selections. After that, every change recomputes a validity flag written to the topologyBtnState
 * attribute, and in MODIFY mode a change that differs from the snapshot asks the user to confirm
 * partial factory settings. ClickingButtonOK writes the selections and device name back, and
 * DestroyLayout unlinks the combos and removes the extracted temporary file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.IsolatedStorage;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using GUIDeviceLibrary.TopologyPanel;
using GUIDeviceLibrary.TopologyPanel.TopologyControls;
using GUILibraryInterfaces.BasicControls;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using Linker;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ATV71TopologyPanel;
using DD.FM.Architecture;
using FilesManager;

namespace ATV61TopologyPanel
{
    /// <summary>
    /// Class ATV61TopologyPanel
    /// </summary>
    public class ATV61TopologyPanel : TopologyPanel
    {
      /// <summary>
      /// Key that pairs a combo with the property it is linked by, IDENTIFIER_COMBO_ITEMS or
      /// IDENTIFIER_COMBO_SELECTED_ITEM. LinksComboBox registers it with Linker, and
      /// NotificationLinkedDataHasChanged receives it back as objectId. Callers build a new
      /// instance each time rather than keeping the registered one. Because it is a struct, it gets
      /// the default value equality, so two instances with the same control and name compare equal
      /// under Equals.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct Identifier
        {
            /// <summary>
            /// Both fields are set only here and are exposed only through getters, so an Identifier
            /// cannot change after it is built.
            /// </summary>
            public Identifier(Control control, string propertyName)
            {
                this.control = control;
                this.propertyName = propertyName;
            }
            public Control Control
            {
                get { return control; }
            }
            public string PropertyName
            {
                get { return propertyName; }
            }
            private Control control;
            private string propertyName;
        }

        /// <summary>
        /// Placeholder entry that model lists can carry. It is stripped from every board list
        /// before display and skipped when items are added to a combo. List.Remove drops only its
        /// first occurrence, so removal is repeated on each rebuild.
        /// </summary>
        private const string INVARIANT_EMPTY_ITEM = "empty";
        /// <summary>
        /// Environment parameters brick found in BuildLayout under kernel.DomainId plus
        /// _ExtraDataPath. The device name, control parameters, protocol, OK-state and
        /// process-parameter attributes are all read through it, so it is null until BuildLayout
        /// has run.
        /// </summary>
        ParametersManagerBrick envPm;

      
        /// <summary>
        /// Board names as they appear in the slot lists. UpdateOptionBoardSlotList adds or removes
        /// the protocol boards among them depending on the selected firmware version.
        /// </summary>
        private const string WARTER_SOLUTION_ITEM = "Water Solution";
        private const string RESOLVER_ITEM = "Resolver";
        private const string UNIVERSAL_ITEM = "Universal";
        private const string ETHERCAT_ITEM = "EtherCAT";
        private const string RSTP_ITEM = "EthernetRSTP";
        private const string PROFINET_ITEM = "Profinet";
        private const string MULTI_PUMP_ITEM = "Multi Pump";
        private const string ETHERNET_IP_ITEM = "Ethernet/IP";
        private const string BACNET_IP_ITEM = "BACnet";
        private const string APOGEE_FLN_P1_IP_ITEM = "Apogee FLN P1";
        private const string METASYS_N2_IP_ITEM = "MetaSys N2";

        /// <summary>
        /// Attribute holding the panel's verdict on whether the current selections form a complete
        /// topology. BuildLayout starts it at false. SetNotifierImages, OnTopologySettingsModified,
        /// CheckForPartialFactorySetting and the device-name handlers rewrite it.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.IAttribute topologyBtnState;

        private const string TOPOLOGY_PROVIDER_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|";

        // for drive model
        private const string PATH_TMP_DRIVE = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|";
        private const string PATH_TMP_DRIVE_IDENTIFICATION = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|";

        // for OB1 model
        private const string PATH_TMP_DRIVE_OB1_IDENTIFICATION = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|";

        // for OB2 model
        private const string PATH_TMP_DRIVE_OB2_IDENTIFICATION = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB2_Temp|PRM#RsxOB2_Identification|";

        // for EB
        private const string PATH_TMP_DRIVE_EB_IDENTIFICATION = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxEB_Temp|PRM#RsxEB_Identification|";


        // correspond to the URl and the content of the combo reference
        private const string REFERENCE_ITEMS_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference|PPT#SupportedValues";
        private const string REFERENCE_ITEMS_PATH_VHP = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference_VHP|PPT#SupportedValues";
        private const string REFERENCE_ITEMS_PATH_WATERC = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference_WC|PPT#SupportedValues";
        private const string REFERENCE_ITEMS_PATH_SIZE5A = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference_Size5A|PPT#SupportedValues";
        private const string REFERENCE_ITEMS_PATH_AFE = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference_AFE|PPT#SupportedValues";

        // correspond to the URL of the selected item in the combo reference
        private const string REFERENCE_SELECTED_ITEM_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference";
        /// <summary>
        /// Each of these variants holds the drive reference for one firmware family.
        /// InitializeModifyTopology reads, and SetUserSelectedValueToModel writes, the one picked
        /// by the same chain on the version string: VERSION_SIZE5A, VERSION_FUSION, VERSION_VHP,
        /// VERSION_WATER_COOLED, Version_S387, VERSION_RSX, else REFERENCE_SELECTED_ITEM_PATH. A
        /// new family must be added to both chains, or the reference is read from a different
        /// attribute than the one it was saved to.
        /// </summary>
        private const string REFERENCE_SELECTED_ITEM_PATH_VHP = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference_VHP";
        private const string REFERENCE_SELECTED_ITEM_PATH_WATERC = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference_WC";
        private const string REFERENCE_SELECTED_ITEM_PATH_SIZE5A = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference_Size5A";
        private const string REFERENCE_SELECTED_ITEM_PATH_AFE = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference_AFE";
        private const string REFERENCE_SELECTED_ITEM_PATH_FUSION = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference_Fusion";
        private const string REFERENCE_SELECTED_ITEM_PATH_S387 = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference_S387";
        private const string REFERENCE_SELECTED_ITEM_PATH_RSX = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference_RSX";
        // correspond to the URL of the displayed selected item in the combo reference
        private const string DISPLAYED_REFERENCE_SELECTED_ITEM_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_DisplayedReference";

        // correspond to the URL and the content of the combo Version
        private const string FIRMWARE_VERSION_ITEMS_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Version|PPT#SupportedValues";

        // correspond to the URL of the selected item in the combo Version
        private const string FIRMWARE_VERSION_SELECTED_ITEM_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Version";
        // correspond to the URL of the displayed selected item in the combo Version
        private const string DISPLAYED_FIRMWARE_VERSION_SELECTED_ITEM_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Product Version";


        // correspond to the URL and the content of the combo Slot1
        private const string SLOT_OB_NAME_ITEMS_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|ATB#RsxOB1_Name|PPT#SupportedValues";
        // correspond to the URL and the content of the combo Slot1
        private readonly string[] SLOT_OB_GROUPS_ITEMS_PATH = new string[]{
            "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|ATB#RsxOB1_Communication Board|PPT#SupportedValues",
            "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|ATB#RsxOB1_Applicative Board|PPT#SupportedValues",
            "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|ATB#RsxOB1_Basic I/O Board|PPT#SupportedValues",
            "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|ATB#RsxOB1_Extended I/O Board|PPT#SupportedValues"};
        /// <summary>
        /// Option-board groups in the order of SLOT_OB_GROUPS_ITEMS_PATH, filled in BuildLayout
        /// after placeholder and duplicate removal. Index 0 comes from the communication-board
        /// path, and it is the list UpdateOptionBoardSlotList tests when it adds or removes
        /// protocol boards.
        /// </summary>
        private List<List<string>> OB_ListOfgroupDeviceList = new List<List<string>>();
        /// <summary>
        /// Boards outside every group. Both slot combos list these first on each rebuild, whatever
        /// the other slot shows.
        /// </summary>
        private List<string> OB_NotClassifiedDeviceList = new List<string>();
        /// <summary>
        /// Ungrouped boards for the encoder slot. NotificationLinkedDataHasChanged puts them ahead
        /// of the items the model sends for that combo.
        /// </summary>
        private List<string> EB_NotClassifiedDeviceList = new List<string>();

        // correspond to the URL of the selected item in the combo Slot1
        private const string SLOT1_OB_NAME_SELECTED_ITEM_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|ATB#RsxOB1_Name";

        // correspond to the URL of the selected item in the combo Slot2
        private const string SLOT2_OB_NAME_SELECTED_ITEM_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB2_Temp|PRM#RsxOB2_Identification|ATB#RsxOB2_Name";

        // correspond to the URL and the content of the combo Slot1
        private const string SLOT_OB_NOTCLASSIFIED_BOARD_ITEMS_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|ATB#RsxOB1_Not Classified Board|PPT#SupportedValues";
        // correspond to the URL and the content of the combo Slot1
        private const string SLOT_OB_COMMUNICATION_BOARD_ITEMS_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|ATB#RsxOB1_Communication Board|PPT#SupportedValues";
        // correspond to the URL and the content of the combo Slot1
        private const string SLOT_OB_APPLICATIVE_BOARD_ITEMS_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|ATB#RsxOB1_Applicative Board|PPT#SupportedValues";
        // correspond to the URL and the content of the combo Slot1
        private const string SLOT_OB_BASICIO_BOARD_ITEMS_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|ATB#RsxOB1_Basic I/O Board|PPT#SupportedValues";
        // correspond to the URL and the content of the combo Slot1
        private const string SLOT_OB_EXTENDEDIO_BOARD_ITEMS_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxOB1_Temp|PRM#RsxOB1_Identification|ATB#RsxOB1_Extended I/O Board|PPT#SupportedValues";

        // correspond to the URL and the content of the combo Slot3
        private const string SLOT_EB_NAME_ITEMS_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxEB_Temp|PRM#RsxEB_Identification|ATB#RsxEB_Name|PPT#SupportedValues";

        // correspond to the URL of the selected item in the combo Slot3
        private const string SLOT_EB_NAME_SELECTED_ITEM_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxEB_Temp|PRM#RsxEB_Identification|ATB#RsxEB_Name";

        // correspond to the URL and the content of the combo Slot3
        private const string SLOT_EB_NOTCLASSIFIED_BOARD_ITEMS_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#RsxEB_Temp|PRM#RsxEB_Identification|ATB#RsxEB_Not Classified Board|PPT#SupportedValues";

        // correspond to the URL of the selected item in the combo Voltage
        private const string SUPPLY_SELECTED_ITEM_VOLTAGE_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Voltage";

        // correspond to the URL of the selected item in the combo Power
        private const string POWER_SELECTED_ITEM_PATH = "ATV61#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Power";

        // correspond to the value of the identifier of the combo. It can be :
        // - IDENTIFIER_COMBO_ITEMS 
        // - IDENTIFIER_COMBO_SELECTED_ITEM
        private const string IDENTIFIER_COMBO_ITEMS = "Items";
        private const string IDENTIFIER_COMBO_SELECTED_ITEM = "SelectedItem";


        /// <summary>
        /// Relative path turned absolute by kernel.GetFullAbsoluteDataPath. When the data folder is
        /// zipped, the file is first extracted to isolated storage and read from there.
        /// </summary>
        private const string _ReferenceFilterConfigurationFilePath = @"data\TopologyFiles\ReferenceFilterConfiguration.xml";
        private const string VERSION_2_1 = "V2.1IEXX";

        /// <summary>
        /// Version strings compared exactly, with ==, to decide which reference attribute stores
        /// the drive reference. A version with extra text or a different case falls through to the
        /// default path.
        /// </summary>
        private const string VERSION_SIZE5A = "V2.3IEXX.Size5A";
        private const string VERSION_VHP = "V1.7IEXX.VHP";
        private const string VERSION_WATER_COOLED = "V2.5IEXX.WC";
        /// <summary>
        /// Unfiltered entry offered in the version, reference, voltage and power combos. While any
        /// of those four shows it, SetNotifierImages paints that combo's arrow red and reports the
        /// topology invalid. Choosing it in voltage, power or reference undoes the filtering
        /// through ReInitializeComboBoxs; in the version combo it also reloads the full version
        /// list first.
        /// </summary>
        private const string DEFAULT_ALL = "All..";
        /// <summary>
        /// Besides selecting the Fusion reference attribute, this version makes
        /// SetFilterForFirmwareVersion show labelInformation with the FUSION_INFORMATION text.
        /// </summary>
        private const string VERSION_FUSION = "V5.8IEXX";
        /// <summary>
        /// Any of these versions stores its reference under REFERENCE_SELECTED_ITEM_PATH_S387;
        /// membership is an exact list match.
        /// </summary>
        private List<string> Version_S387 = new List<string> { "V1.5IEXX.S387", "V1.8IEXX.S387", "V2.1IEXX.S387", "V5.8IEXX.S387" };
        /// <summary>
        /// Versions whose reference is stored under REFERENCE_SELECTED_ITEM_PATH_RSX, matched
        /// exactly.
        /// </summary>
        private List<string> VERSION_RSX = new List<string> { "V6.3IEXX", "V6.6IEXX" };
        /// <summary>
        /// Path relative to envPm, not a full element path like the constants above. BuildLayout
        /// resolves it into topologyBtnState.
        /// </summary>
        private string topology_btn_Ok_State = "MDL#Environment|CFG#ApplicativeStates|PRM#Topology_OK_Button_State|ATB#value";

        //DisplayMemory value
        string cFunctionManagerBrickPath = "ATV61#FunctionModule#FunctionModule.DD.UserFunctions";
        /// <summary>
        /// Replaced by a new instance every time LinkATV61TopologyInterface(true) runs, and then
        /// loaded from the XML file. Its FirmWareReferenceInfoMapping stays null if loading found
        /// no mapping, and SetUserSelectedValueToModel then skips the version and reference writes.
        /// </summary>
        ReferenceFilterUtility referenceFilterUtility;
        /// <summary>
        /// Filled by reference in PopulateReferenceDependancies and bound as the voltage and power
        /// data sources. SetFilterForSelectedReference declares locals with the same names that
        /// hide these fields.
        /// </summary>
        private List<string> voltageList;
        private List<string> powerList;
        /// <summary>
        /// True once the user has accepted the partial factory warning, which stops further prompts
        /// in Modify_Topology and Referece_Filter. PopulateReferenceDependancies sets it back to
        /// false, so repopulating the dependent combos re-arms the prompt.
        /// </summary>
        bool isPartialFactoryMsgShown = false;
        /// <summary>
        /// Guard that is set while UpdateOptionBoardSlotsList rebuilds the two slot lists.
        /// </summary>
        bool updatingSlotLists = false;

        /// <summary>
        /// Set by Referece_Filter when a MODIFY-mode check ends without acceptance.
        /// SetNotifierImages reads it once, reports the topology invalid and clears it.
        /// </summary>
        private bool partialFCSCancelled = false;

        /// <summary>
        /// Firmware versions on which the matching board is taken out of the option-board groups.
        /// On any other version, UpdateOptionBoardSlotList puts the board back and re-sorts the
        /// group.
        /// </summary>
        private List<string> ExcludeBacnet_VersionList = new List<string>
         {"V1.1IEXX"
          };
        private List<string> ExcludeMetasys_VersionList = new List<string> { "V1.1IEXX" };
        private List<string> ExcludeEthernetIP_VersionList = new List<string> { "V1.1IEXX", "V1.2IEXX", "V1.4IEXX" };
        private List<string> ExcludeApogeeFLNP1_VersionList = new List<string> { "V1.1IEXX", "V1.2IEXX", "V1.4IEXX", "V1.5IEXX" };
        /// <summary>
        /// Versions on which ETHERCAT_ITEM, RSTP_ITEM and PROFINET_ITEM are removed. Every other
        /// version, including an empty selection, gets all three added.
        /// </summary>
        private List<string> Versio_OLD_Version = new List<string> {"V1.1IEXX", "V1.2IEXX", "V1.4IEXX", "V1.5IEXX", "V1.6IEXX", "V1.8IEXX", "V2.1IEXX", "V2.3IEXX.Size5A", "V1.7IEXX.VHP", "V2.5IEXX.WC"};
        private string activeProtocolIDPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CurrentCommProtocol";
        /// <summary>
        /// Current communication protocol identifier read from envPm. OnTopologySettingsModified
        /// compares its string form with MODBUS_TCP_ID and EtherNet_ID, and does nothing when the
        /// attribute is missing.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.IAttribute activeProtocolID;

        /// <summary>
        /// Under MODBUS_TCP_ID or EtherNet_ID, the topology is accepted only in two cases: Slot1 is
        /// in MODBUSTCPSupported and Slot2 is in either list, or Slot1 is in COMMONLYSupported and
        /// Slot2 is in MODBUSTCPSupported. Example: Slot1 "None" with Slot2 "Ethernet" passes,
        /// "None" with "None" fails, and a Slot1 board in neither list always fails.
        /// </summary>
        private List<string> MODBUSTCPSupported = new List<string> { "Ethernet", "Ethernet/IP", "EthernetRSTP", "EtherCAT", "Profinet" };
        private List<string> COMMONLYSupported = new List<string> { "None", "ATV IMC","ATV IMC(G)","Controller Inside", "IO basic", "IO extended", "Multi Pump", "Water Solution" };
        /// <summary>
        /// Result of extracting the reference file. Element 0 is the path that is read, and element
        /// 1 is the isolated-storage file that DestroyLayout deletes before setting the array to
        /// null.
        /// </summary>
        private string[] tempFileInformation = new string[2];
        /// <summary>
        /// Selecting any of these boards in Slot1 or Slot2 writes "true" to the
        /// ProcessParameterModified attribute.
        /// </summary>
        private List<string> ProcessChannelSupportedList = new List<string> { "Ethernet", "Ethernet/IP","EthernetRSTP"};
        /// <summary>
        /// Protocol identifiers, compared as exact strings with activeProtocolID.
        /// </summary>
        private const string MODBUS_TCP_ID = "59629a41-285f-11db-a98b-0800200c9a66";
        private const string MODBUS_SL_ID = "59629a40-285f-11db-a98b-0800200c9a66";
        private const string CANOPEN_ID = "5acf9421-8950-4d76-845d-0dba019a4944";
        private const string EtherNet_ID = "6cd80f51-019d-4e60-aeac-b10144943b4b";
        /// <summary>
        /// These paths are relative to envPm and are resolved through envPm.GetElement.
        /// </summary>
        const string deviceNamePATH = "MDL#Environment|CFG#ProjectInformation|ATB#DeviceName";
        const string dtmTagPATH = "MDL#Environment|CFG#ProjectInformation|ATB#DtmTag";
        const string procParamModifiedAttributePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ProcessParameterModified";
        const string controlParametersPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ControlParameters";

        /// <summary>
        /// Device name as it was loaded into the text box. The MouseDown handler compares the
        /// current text with it to tell whether the name was edited.
        /// </summary>
        string textDeviceName = string.Empty;

       /// <summary>
       /// Compared with the user-level attribute by string.Equals, which is ordinal and
       /// case-sensitive.
       /// </summary>
       const string observerUserLevel = "observer"; 
       /// <summary>
       /// Starts with a separator because IsUserObserver appends it to kernel.DomainId plus
       /// _ExtraDataPath.
       /// </summary>
       const string USER_LEVEL_ATT_PATH = "|MDL#Environment|CFG#ProjectInformation|PRM#UserInformation|ATB#UserLevel";

       #region DataValues 
        const string _ExtraDataPath = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
        /// <summary>
        /// Snapshot of the MODIFY-mode selections, taken by SetInforamtionForModifyTopology.
        /// CheckForPartialFactorySetting compares new choices against it and restores from it when
        /// the user cancels.
        /// </summary>
        string currentSlot1Value = string.Empty;
        string currentSlot2Value = string.Empty;
        string currentEncoderValue = string.Empty;
        string currentPowerValue = string.Empty;
        string currentVoltageValue = string.Empty;
        string currentVersionValue = string.Empty;

        /// <summary>
        /// In CheckForPartialFactorySetting this is compared by its Reference string, not by object
        /// identity.
        /// </summary>
        private ReferenceInfo currentReferenceValue;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ATV61TopologyPanel"/> class.
        /// </summary>
        public ATV61TopologyPanel() : base()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Add any constructor code after InitializeComponent call
            this.labelInformation.Visible = false;

            // UpdateOptionBoardSlotList casts DataSource back to List<string> and refills that
            // same list through its CurrencyManager, so both slot combos need a list bound from
            // the start. Without one, the cast yields null and the rebuild fails.
            this.comboBoxSlot1.DataSource = new List<String>();
            this.comboBoxSlot2.DataSource = new List<String>();

        }

        /// <summary>
        /// Removes repeats in place, keeping each first occurrence in its original order. It works
        /// in place because the caller's list object is the one kept in OB_ListOfgroupDeviceList.
        /// Example: A, B, A, C becomes A, B, C.
        /// </summary>
        private void RemoveDuplicateItemsFromOBCLDeviceList(List<string> groupDeviceList)
        {
            List<string> tempGroupList = new List<string>();
            foreach (string item in groupDeviceList)
            {
                if (!tempGroupList.Contains(item))
                {
                    tempGroupList.Add(item);
                }
            }
            groupDeviceList.Clear();
            foreach (string item in tempGroupList)  
            {
                groupDeviceList.Add(item);
            }
        }

        /// <summary>
        /// Reads the user level under the domain's extra-data model. Returns false when kernel is
        /// null, when the attribute is missing, or when its value is anything other than exactly
        /// observerUserLevel.
        /// </summary>
        private bool IsUserObserver() 
        {
            bool isUserObserver = false;
            if (null != kernel)
            {
                string fullPath = kernel.DomainId + _ExtraDataPath + USER_LEVEL_ATT_PATH;
                IAttribute attr = ElementPath.GetAttribute(fullPath, kernel);
                if (attr != null && string.Equals(attr.AsString() , observerUserLevel))
                {
                    isUserObserver = true;
                }
            }
            return isUserObserver;
        }
        /// <summary>
        /// Constructs the panel.
        /// </summary>
        /// <param name="context">Context of the topology panel.</param>
        public override void BuildLayout(string context)
        {
            // envPm has to be resolved first, because the protocol and OK-state attributes, the
            // device name and the process-parameter flag are all read through it.
            string env_pp = kernel.DomainId + _ExtraDataPath;
            envPm = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(env_pp);
            activeProtocolID = (ParametersManager.Valorizations.Attributes.IAttribute)envPm.GetElement(activeProtocolIDPath);
            topologyBtnState = (ParametersManager.Valorizations.Attributes.IAttribute)envPm.GetElement(this.topology_btn_Ok_State);
            if (topologyBtnState != null)
            {
                // Every layout starts with the topology reported invalid until SetNotifierImages
                // evaluates the selections.
                topologyBtnState.ChangeFrom(this, false);
            }
            if (IsUserObserver())
            {
                // Observers still see the loaded values, but every combo and the device name box
                // sit inside groupBoxDrive, so none of them can be edited.
                this.groupBoxDrive.Enabled = false;
            }
            // The board lists must be filled before LinkATV61TopologyInterface runs. In CREATE
            // mode it selects index 0 in each slot combo, which raises SelectedIndexChanged, and
            // that handler rebuilds the slot lists from these fields.
            IAttribute attr = ElementPath.GetExistingAttribute(SLOT_OB_NOTCLASSIFIED_BOARD_ITEMS_PATH, kernel);
            OB_ListOfgroupDeviceList.Clear();
            OB_NotClassifiedDeviceList = (List<string>)attr.AsObject();
            // List.Remove takes out only the first placeholder; UpdateOptionBoardSlotList removes
            // another one on each rebuild.
            OB_NotClassifiedDeviceList.Remove(INVARIANT_EMPTY_ITEM); 
            // The groups are appended in the order of SLOT_OB_GROUPS_ITEMS_PATH, so index 0 is
            // always the communication-board group.
            foreach (string attrPath in this.SLOT_OB_GROUPS_ITEMS_PATH)
            {
                attr = ElementPath.GetExistingAttribute(attrPath, kernel);
                List<string> groupDeviceList = (List<string>)attr.AsObject();
                groupDeviceList.Remove(INVARIANT_EMPTY_ITEM); 
                // Duplicates are dropped once here at load, and UpdateOptionBoardSlotList drops
                // any that its own additions create.
                RemoveDuplicateItemsFromOBCLDeviceList(groupDeviceList);
                OB_ListOfgroupDeviceList.Add(groupDeviceList);
            }
            
            attr = ElementPath.GetExistingAttribute(SLOT_EB_NOTCLASSIFIED_BOARD_ITEMS_PATH, kernel);
            EB_NotClassifiedDeviceList = (List<string>)attr.AsObject();
            EB_NotClassifiedDeviceList.Remove(INVARIANT_EMPTY_ITEM);
            base.BuildLayout(context);

            // Links the slot combos to their model attributes and loads the reference file, which
            // fills the version, reference, voltage and power combos with their defaults.
            this.LinkATV61TopologyInterface(true);

            // The order matters. The saved firmware is selected first so the reference list
            // matches it. InitializeModifyTopology then picks the saved reference, voltage and
            // power, and only after that are the selections snapshotted for the partial factory
            // check. Taking the snapshot earlier would compare later changes against the defaults.
            if (currentTopologyMode == TopologyControl.TopologyEditionMode.MODIFY)
            {
                    this.SetFirmwareForModifyTopology();
                    this.InitializeModifyTopology();
                    SetInforamtionForModifyTopology();
                    UpdateDeviceNameFromAttribute();
            }
            // A new topology takes its name from the DTM tag rather than from the saved device
            // name.
            if (currentTopologyMode == TopologyControl.TopologyEditionMode.CREATE)
            {
                UpdateDeviceNameFromDTMTag();
            }
            // Puts the keyboard focus on the version combo when the panel opens.
            this.comboBoxVersion.Focus();
            this.comboBoxVersion.Select();
        }
        /// <summary>
        /// Shows the saved device name and records it as the baseline for edit detection. When
        /// control parameters are present, it locks the text box if they mark the name locked. A
        /// missing device-name attribute leaves both the text box and the baseline unchanged.
        /// </summary>
        private void UpdateDeviceNameFromAttribute()
        {
            IAttribute envAttr = (IAttribute)this.envPm.GetElement(deviceNamePATH);
            IAttribute controlParamAttrib = (IAttribute)this.envPm.GetElement(controlParametersPath);
            if (envAttr != null)
            {                
                this.textBoxDeviceName.Text = envAttr.AsString();
                textDeviceName = textBoxDeviceName.Text;

                // An empty control-parameters string leaves the text box's Enabled state as it
                // was.
                if (!string.IsNullOrEmpty(controlParamAttrib.AsString()))
                {
                    UpdateDeviceNameControlState(controlParamAttrib);
                }
            }

            

        }

        /// <summary>
        /// Disables the name box when the parsed DeviceName entry reads "true". Convert.ToBoolean
        /// returns false for a null string, so an entry without a lockedForChanges attribute leaves
        /// the box enabled. A value other than true or false makes it throw FormatException.
        /// </summary>
        private void UpdateDeviceNameControlState(IAttribute controlParamAttrib)
        {
            Dictionary<string, string> lockStatusForEthernetParameters = new Dictionary<string, string>();
            ReadLockedForChanges(controlParamAttrib.AsString(), out lockStatusForEthernetParameters);
            if (lockStatusForEthernetParameters.ContainsKey("DeviceName"))
            {
                this.textBoxDeviceName.Enabled = !(Convert.ToBoolean(lockStatusForEthernetParameters["DeviceName"]));
            }
        }

        /// <summary>
        /// Parses control-parameter XML. Each child of the root element carries an id, and the
        /// child whose id is EthernetParameters holds entries with id and lockedForChanges
        /// attributes. Only the DeviceName entry is kept. Example: a DeviceName entry with
        /// lockedForChanges="true" yields a dictionary with the single pair DeviceName to "true".
        /// Only attributes are checked; element names are not.
        /// </summary>
        private void ReadLockedForChanges(string controlParameters, out Dictionary<string, string> lockStatusForEthernetParameters)
        {
            lockStatusForEthernetParameters = new Dictionary<string, string>();
            XmlDocument doc = new XmlDocument();
            // With no resolver set, LoadXml fetches no external DTDs or entities.
            doc.XmlResolver = null;
            doc.LoadXml(controlParameters);
            if (doc.DocumentElement.ChildNodes.Count > 0)
            {
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    string id = node.Attributes["id"].Value;
                    if (id == "EthernetParameters")
                    {
                        XmlNodeList childNodes = node.ChildNodes;
                        if (childNodes.Count > 0)
                        {
                            for (int i = 0; i < childNodes.Count; i++)
                            {
                                string sName = null;
                                string sValue = null;
                                XmlNode node1 = childNodes[i];
                                foreach(XmlAttribute attr in node1.Attributes)
                                {
                                    if (attr.Name == "id")
                                    {
                                        sName = attr.Value;
                                    }
                                    else if (attr.Name == "lockedForChanges")
                                    {
                                        sValue = attr.Value;
                                    }
                                }
                                // A second DeviceName entry would make Dictionary.Add throw
                                // ArgumentException for the duplicate key.
                                if (sName.Equals("DeviceName"))
                                {
                                    lockStatusForEthernetParameters.Add(sName, sValue);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used for a new topology. The name comes from the DTM tag, cut to its first 16
        /// characters; for example, a 20-character tag keeps characters 0 to 15. The lock from
        /// control parameters is applied only when the tag is non-empty, and the text shown becomes
        /// the edit-detection baseline.
        /// </summary>
        private void UpdateDeviceNameFromDTMTag()
        {
            IAttribute envAttr = (IAttribute)this.envPm.GetElement(dtmTagPATH);
            IAttribute controlParamAttrib = (IAttribute)this.envPm.GetElement(controlParametersPath);
            if (envAttr != null)
            {
                if (string.IsNullOrEmpty(envAttr.AsString()))
                {
                    this.textBoxDeviceName.Text = string.Empty;
                }
                else
                {
                    this.textBoxDeviceName.Text = (envAttr.AsString().Length <= 16) ? envAttr.AsString() : envAttr.AsString().Substring(0, 16);
                    if (!string.IsNullOrEmpty(controlParamAttrib.AsString()))
                    {
                        UpdateDeviceNameControlState(controlParamAttrib);
                    }      
                    
                }

                textDeviceName = textBoxDeviceName.Text;
            }


        }

        /// <summary>
        /// Tears down in reverse order. The base layout goes first, then the extracted reference
        /// file is deleted when the data folder is zipped, then the slot combos are unhooked from
        /// their handler and from Linker. Setting tempFileInformation to null makes a repeated call
        /// skip the deletion.
        /// </summary>
        public override void DestroyLayout()
        {
            base.DestroyLayout();
            if (kernel != null)
            {
                if (kernel.FilesManager.DataFolderZipped && tempFileInformation != null && tempFileInformation.Length > 0)
                {
                    kernel.FilesManager.DeleteIsolatedStorageFile(tempFileInformation[1]);
                    tempFileInformation = null;
                }
            }
            this.LinkATV61TopologyInterface(false);
        }      

        /// <summary>
        /// Selects the saved firmware only when the loaded version list contains it, then refills
        /// reference, voltage and power for that version. Setting SelectedItem in code does not
        /// raise SelectionChangeCommitted, so Referece_Filter does not run and the refill has to be
        /// called here.
        /// </summary>
        private void SetFirmwareForModifyTopology()
        {
            IAttribute firmwareVersion = (IAttribute)ElementPath.GetAttribute(FIRMWARE_VERSION_SELECTED_ITEM_PATH, kernel);
            if (firmwareVersion != null && comboBoxVersion.Items.Contains(firmwareVersion.AsObject()))
            {
                comboBoxVersion.SelectedItem = firmwareVersion.AsObject();
                this.PopulateReferenceDependancies(comboBoxVersion.SelectedItem.ToString());                
            }            
        }


        /// <summary>
        /// Copies each combo's current selection into the current* fields; a combo with no
        /// selection keeps its previous snapshot value. It is called after the saved topology is
        /// restored, and again after the user accepts a partial factory change.
        /// </summary>
        private void SetInforamtionForModifyTopology()
        {
               if (comboBoxReference.SelectedItem != null)
                {
                    ReferenceInfo info = comboBoxReference.SelectedItem as ReferenceInfo;
                    if (info != null)
                    {
                        this.currentReferenceValue = info;
                    }
                }
                if (comboBoxSlot1.SelectedItem != null)
                {
                    this.currentSlot1Value = comboBoxSlot1.SelectedItem.ToString();
                }
                if (comboBoxSlot2.SelectedItem != null)
                {
                    this.currentSlot2Value = comboBoxSlot2.SelectedItem.ToString();
                }
                if (comboBoxEncoderSlot.SelectedItem != null)
                {
                    this.currentEncoderValue = comboBoxEncoderSlot.SelectedItem.ToString();
                }
                if (cmbPower.SelectedItem != null)
                {
                    this.currentPowerValue = cmbPower.SelectedItem.ToString();
                }
                if (cmbVoltage.SelectedItem != null)
                {
                    this.currentVoltageValue = cmbVoltage.SelectedItem.ToString();
                }
                if (comboBoxVersion.SelectedItem != null)
                {
                    this.currentVersionValue = comboBoxVersion.SelectedItem.ToString();
                }
        }


        /// <summary>
        /// Loads the reference filter configuration, fills the version combo, and fills the
        /// reference, voltage and power combos for the default firmware. Any exception is reported
        /// as a FATAL error with its message, and the combos keep whatever was filled before the
        /// failure.
        /// </summary>
        private void LoadReferenceInforamtion()
        {
            try
            {
                string xmlConfigFilePath = kernel.GetFullAbsoluteDataPath(null, _ReferenceFilterConfigurationFilePath);
                if (kernel != null && kernel.FilesManager.DataFolderZipped)
                {
                    // Zipped data cannot be read directly, so the file is extracted and element 0
                    // of the result becomes the path to read.
                    tempFileInformation = kernel.FilesManager.ExtractFileToIsoLatedStorage(xmlConfigFilePath);
                    xmlConfigFilePath = tempFileInformation[0];
                }
                Trace.WriteLine("TOPO LOADING: xmlConfigFilePath: " + xmlConfigFilePath);
                // A missing or unreadable configuration file is reported as FATAL, and no firmware
                // or reference lists are loaded.
                if (File.Exists(xmlConfigFilePath))
                {
                    referenceFilterUtility.LoadReferenceDependancies(xmlConfigFilePath);
                    // A file that loads but yields no mapping is reported with the same
                    // missing-file message.
                    if(referenceFilterUtility.FirmWareReferenceInfoMapping != null)
                    {
                        this.PoplulateFirmwareVersions();
                        this.PopulateReferenceDependancies(referenceFilterUtility.FirmWareReferenceInfoMapping.DefaultSelectedFirmWare);
                    }
                    else
                        kernel.ServicesManager.NotifyError(ErrorLevel.FATAL, Properties.Resources.REF_CONFIG_FILE_MISSING);
                    // The information label is hidden after the file loads, whether or not a
                    // mapping was found.
                    labelInformation.Visible = false;
                }
                else                
                    kernel.ServicesManager.NotifyError(ErrorLevel.FATAL, Properties.Resources.REF_CONFIG_FILE_MISSING);                
            }
            catch (Exception ex)
            {
                kernel.ServicesManager.NotifyError(ErrorLevel.FATAL, ex.Message);
            }
        }

        /// <summary>
        /// Asks the filter utility for the firmware list and binds it; an empty list leaves the
        /// combo unchanged. The mapping's default firmware is selected when it is listed, otherwise
        /// the first entry.
        /// </summary>
        private void PoplulateFirmwareVersions()
        {
            List<string> firmwareVersionList = new List<string>();
            referenceFilterUtility.PoplulateFirmwareVersions(ref firmwareVersionList);
            if (firmwareVersionList.Count > 0)
            {
                // Unbinding first makes the combo drop the old list before it binds the new one.
                this.comboBoxVersion.DataSource = null;
                this.comboBoxVersion.DataSource = firmwareVersionList;
                if (comboBoxVersion.Items.Contains(referenceFilterUtility.FirmWareReferenceInfoMapping.DefaultSelectedFirmWare))
                {
                    this.comboBoxVersion.SelectedItem = referenceFilterUtility.FirmWareReferenceInfoMapping.DefaultSelectedFirmWare;
                }
                else
                {
                    this.comboBoxVersion.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Refills reference, power and voltage for one firmware through the filter utility.
        /// powerList and voltageList are passed by ref, so afterwards the fields hold the lists now
        /// bound. Each combo starts at index 0, the notifier arrows are recomputed, and
        /// isPartialFactoryMsgShown is cleared so the next MODIFY-mode change prompts again.
        /// </summary>
        private void PopulateReferenceDependancies(string selectedFirmware)
        {
            List<ReferenceInfo> refInfoList = null;
            referenceFilterUtility.PopulateReferenceDependancies(selectedFirmware, ref refInfoList, ref powerList, ref voltageList);
            if (refInfoList != null)
            {
                // DisplayMember names the ReferenceInfo property to show, so items render as their
                // Reference string while SelectedItem remains the ReferenceInfo object.
                this.comboBoxReference.DataSource = refInfoList;
                this.comboBoxReference.DisplayMember = "Reference";
                this.comboBoxReference.SelectedIndex = 0;
            }
            if (powerList != null)
            {
                this.cmbPower.DataSource = null;
                cmbPower.DataSource = powerList;
                if (powerList.Count >= 0)
                {
                    this.cmbPower.SelectedIndex = 0;
                }

            }
            if (voltageList != null)
            {
                this.cmbVoltage.DataSource = null;
                cmbVoltage.DataSource = voltageList;
                if (voltageList.Count >= 0)
                {
                    this.cmbVoltage.SelectedIndex = 0;
                }
            }

            SetNotifierImages();
            isPartialFactoryMsgShown = false;
        }

        /// <summary>
        /// Checks power, voltage, reference and version in turn. A combo showing DEFAULT_ALL gets a
        /// red arrow and makes the topology invalid; otherwise it gets a green arrow. A combo with
        /// no selection keeps its image and does not affect validity. A pending cancel forces one
        /// invalid result. The result goes to topologyBtnState, and only a valid result continues
        /// to the protocol check in OnTopologySettingsModified, which may set it back to false.
        /// Example: voltage showing "All.." gives false and skips that check.
        /// </summary>
        private void SetNotifierImages()
        {
            bool isTopologyValid = true;
            if (cmbPower.SelectedItem != null)
            {
                if (cmbPower.SelectedItem.ToString() == DEFAULT_ALL)
                {
                    picBoxPowerNotifier.Image = (global::ATV61TopologyPanel.Properties.Resources.Dropdown_Arrow_red_3d);
                    isTopologyValid = false;
                }
                else
                {
                    picBoxPowerNotifier.Image = (global::ATV61TopologyPanel.Properties.Resources.Dropdown_Arrow_green_3d);
                }
            }
            if (cmbVoltage.SelectedItem != null)
            {
                if (cmbVoltage.SelectedItem.ToString() == DEFAULT_ALL)
                {
                    picBoxVoltageNotifier.Image = (global::ATV61TopologyPanel.Properties.Resources.Dropdown_Arrow_red_3d);
                    isTopologyValid = false;
                }
                else
                {
                    picBoxVoltageNotifier.Image = (global::ATV61TopologyPanel.Properties.Resources.Dropdown_Arrow_green_3d);
                }
            }
            if (comboBoxReference.SelectedItem != null)
            {
                ReferenceInfo referenceInfo = comboBoxReference.SelectedItem as ReferenceInfo;

                if (referenceInfo.Reference == DEFAULT_ALL)
                {
                    picBoxReferenceNotifier.Image = (global::ATV61TopologyPanel.Properties.Resources.Dropdown_Arrow_red_3d);
                    isTopologyValid = false;
                }
                else
                {
                    picBoxReferenceNotifier.Image = (global::ATV61TopologyPanel.Properties.Resources.Dropdown_Arrow_green_3d);
                }
            }
            if (comboBoxVersion.SelectedItem != null)
            {
                string firmwareVersion = comboBoxVersion.SelectedItem.ToString();

                if (firmwareVersion == DEFAULT_ALL)
                {
                    picBoxFirmwareVersion.Image = (global::ATV61TopologyPanel.Properties.Resources.Dropdown_Arrow_red_3d);
                    isTopologyValid = false;
                }
                else
                {
                    picBoxFirmwareVersion.Image = (global::ATV61TopologyPanel.Properties.Resources.Dropdown_Arrow_green_3d);
                }
            }
            if (partialFCSCancelled == true)
            {
                isTopologyValid = false;
                partialFCSCancelled = false;                
            }
            topologyBtnState.ChangeFrom(this, isTopologyValid);
            if (isTopologyValid == true)
            {
                OnTopologySettingsModified(null, null);
            }
        }

        /// <summary>
        /// Links or unlinks Slot1, Slot2 and the encoder slot. Slot1 and Slot2 share the same items
        /// path but write their selections to separate attributes. Linking also creates a new
        /// filter utility and reloads the reference file, so each BuildLayout starts from the
        /// file's defaults.
        /// </summary>
        private void LinkATV61TopologyInterface(bool linkState)
        {
            LinksComboBox(linkState, this.comboBoxSlot1, SLOT_OB_NAME_ITEMS_PATH, SLOT1_OB_NAME_SELECTED_ITEM_PATH);
            LinksComboBox(linkState, this.comboBoxSlot2, SLOT_OB_NAME_ITEMS_PATH, SLOT2_OB_NAME_SELECTED_ITEM_PATH);
            LinksComboBox(linkState, this.comboBoxEncoderSlot, SLOT_EB_NAME_ITEMS_PATH, SLOT_EB_NAME_SELECTED_ITEM_PATH);

            if (linkState == true)
            {
                referenceFilterUtility = new ReferenceFilterUtility();
                LoadReferenceInforamtion();
            }
        }

        /// <summary>
        /// Linking subscribes the selection handler, registers the Items link when an items path is
        /// given, and always registers the SelectedItem link. In CREATE mode the first item is then
        /// selected, which raises SelectedIndexChanged and sends that value to the model through
        /// OnComboSelectedIndexChanged. Unlinking removes the handler: a new delegate for the same
        /// method on the same target equals the subscribed one, so -= detaches it.
        /// </summary>
        private void LinksComboBox(bool linkState, ComboBox comboBox, string itemsToLink, string selectedItemToLink)
        {
            Identifier identifierItem = new Identifier(comboBox, IDENTIFIER_COMBO_ITEMS);
            Identifier identifierSelectedItem = new Identifier(comboBox, IDENTIFIER_COMBO_SELECTED_ITEM);

            if (linkState)
            {
                comboBox.SelectedIndexChanged += new EventHandler(this.OnComboSelectedIndexChanged);

                if (itemsToLink != string.Empty) 
                {
                    Linker.RegisterLink(identifierItem, itemsToLink);
                }
                Linker.RegisterLink(identifierSelectedItem, selectedItemToLink);

                if (EditionMode == TopologyControl.TopologyEditionMode.CREATE)
                {
                    if (comboBox.Items.Count > 0)
                    {
                        comboBox.SelectedIndex = 0;
                    }
                }
            }
            else
            {
                comboBox.SelectedIndexChanged -= new EventHandler(this.OnComboSelectedIndexChanged);

                // Only the unlink path checks Linker for null.
                if (Linker != null)
                {
                    Linker.UnRegisterLink(identifierItem);
                    Linker.UnRegisterLink(identifierSelectedItem);
                }
            }
        }

        private void UpdateOptionBoardSlotsList()
        {
            // Slot2 is rebuilt first, against Slot1's current selection. Slot1 is then rebuilt
            // against the text Slot2 was restored to. Each slot filters on the other's Text, so
            // swapping these calls changes which groups survive.
            // Mono's CurrencyManager.Refresh raises SelectedIndexChanged, whose handler comes back
            // here; the rebuild already under way is not started again.
            if (updatingSlotLists)
            {
                return;
            }
            updatingSlotLists = true;
            UpdateOptionBoardSlotList(this.comboBoxSlot2);
            UpdateOptionBoardSlotList(this.comboBoxSlot1);
            updatingSlotLists = false;
        }

        /// <summary>
        /// Rebuilds one slot's item list in place from the cached board lists, filtered by the
        /// selected firmware and by what the other slot shows. It then restores the previous
        /// selection if that text is still offered.
        /// </summary>
        private void UpdateOptionBoardSlotList(ComboBox comboBox)
        {
            ComboBox otherComboBox = (comboBox == this.comboBoxSlot1) ? this.comboBoxSlot2 : this.comboBoxSlot1;
            // Saved before the list is cleared, so the same board can be reselected afterwards.
            string previousText = comboBox.Text;


            List<string> newItems = (List<string>)comboBox.DataSource;
            // The CurrencyManager bound to the data source list; the combo sees the refilled list
            // only after this manager's Refresh.
            CurrencyManager cm = (CurrencyManager)comboBox.BindingContext[newItems];
            
            // Clears data source and then add all groups
            newItems.Clear();
            if (OB_NotClassifiedDeviceList.Contains(INVARIANT_EMPTY_ITEM))
            {
                OB_NotClassifiedDeviceList.Remove(INVARIANT_EMPTY_ITEM); 
            }
            // Ungrouped boards always head the list, ahead of any group.
            newItems.AddRange(OB_NotClassifiedDeviceList.ToArray());
            
            string selectedTopology = string.Empty;
            if (comboBoxVersion.SelectedItem != null)
            {
                selectedTopology = comboBoxVersion.SelectedItem.ToString();
            }
            // Slot1 always receives the groups, but Slot2 receives them only when Slot1 is not at
            // index 0. Example: with Slot1 on its first item, which is the first ungrouped board
            // when there is one, Slot2 offers ungrouped boards only.
            if (comboBox != this.comboBoxSlot2 || comboBoxSlot1.SelectedIndex != 0)
            {
                foreach (List<string> groupDeviceList in OB_ListOfgroupDeviceList)
                {
                     if (groupDeviceList.Contains(INVARIANT_EMPTY_ITEM))
                    {
                        groupDeviceList.Remove(INVARIANT_EMPTY_ITEM); 
                    }

                    // Each membership test reads group 0, while the add or remove acts on the
                    // group being visited. Group 0 is visited first, so it is edited on that pass
                    // and the test then fails for later groups; in effect only group 0 gains or
                    // loses these boards. Example: on V1.1IEXX with Ethernet/IP in group 0, pass 0
                    // removes it and groups 1 to 3 stay untouched. These edits persist, so a later
                    // version switch adds the boards back.
                    if (ExcludeEthernetIP_VersionList.Contains(selectedTopology))
                    {
                        if (OB_ListOfgroupDeviceList[0].Contains(ETHERNET_IP_ITEM))
                        {
                            groupDeviceList.Remove(ETHERNET_IP_ITEM);
                        }
                    } 
                    else if(!OB_ListOfgroupDeviceList[0].Contains(ETHERNET_IP_ITEM))
                    {
                        groupDeviceList.Add(ETHERNET_IP_ITEM);
                        groupDeviceList.Sort();
                    }

                    // Example for V1.4IEXX: it is in the Ethernet/IP and Apogee exclusion lists
                    // but not in the BACnet or MetaSys ones. Those first two boards are removed,
                    // while BACnet and MetaSys are added if missing.
                    if (ExcludeBacnet_VersionList.Contains(selectedTopology))
                    {
                        if (OB_ListOfgroupDeviceList[0].Contains(BACNET_IP_ITEM))
                        {
                            groupDeviceList.Remove(BACNET_IP_ITEM);
                        }
                    }
                    else if (!OB_ListOfgroupDeviceList[0].Contains(BACNET_IP_ITEM))
                    {
                        groupDeviceList.Add(BACNET_IP_ITEM);
                        groupDeviceList.Sort();
                    }
                    if (ExcludeApogeeFLNP1_VersionList.Contains(selectedTopology))
                    {
                        if (OB_ListOfgroupDeviceList[0].Contains(APOGEE_FLN_P1_IP_ITEM))
                        {
                            groupDeviceList.Remove(APOGEE_FLN_P1_IP_ITEM);
                        }
                    }
                    else if (!OB_ListOfgroupDeviceList[0].Contains(APOGEE_FLN_P1_IP_ITEM))
                    {
                        groupDeviceList.Add(APOGEE_FLN_P1_IP_ITEM);
                        groupDeviceList.Sort();
                    }
                    if (ExcludeMetasys_VersionList.Contains(selectedTopology))
                    {
                        if (OB_ListOfgroupDeviceList[0].Contains(METASYS_N2_IP_ITEM))
                        {
                            groupDeviceList.Remove(METASYS_N2_IP_ITEM);
                        }
                    }
                    else if(!OB_ListOfgroupDeviceList[0].Contains(METASYS_N2_IP_ITEM))
                    {
                        groupDeviceList.Add(METASYS_N2_IP_ITEM);
                        groupDeviceList.Sort();
                    }

                    // Supporting for V5.8 EtherCAT, EthernetRSTP, Profinet
                    if (Versio_OLD_Version.Contains(selectedTopology))
                    {

                        // Older versions lose all three boards, and removal needs no re-sort.
                        if (OB_ListOfgroupDeviceList[0].Contains(ETHERCAT_ITEM))
                        {
                            groupDeviceList.Remove(ETHERCAT_ITEM);
                        }
                        if (OB_ListOfgroupDeviceList[0].Contains(RSTP_ITEM))
                        {
                            groupDeviceList.Remove(RSTP_ITEM);
                        }
                        if (OB_ListOfgroupDeviceList[0].Contains(PROFINET_ITEM))
                        {
                            groupDeviceList.Remove(PROFINET_ITEM);
                        }
                    }
                    else
                    {
                        // Any version not listed as old, including V5.8IEXX or an empty selection,
                        // gets all three boards and then one sort.
                        if (!OB_ListOfgroupDeviceList[0].Contains(ETHERCAT_ITEM))
                        {
                            groupDeviceList.Add(ETHERCAT_ITEM);
                        }
                        if (!OB_ListOfgroupDeviceList[0].Contains(RSTP_ITEM))
                        {
                            groupDeviceList.Add(RSTP_ITEM);
                        }
                        if (!OB_ListOfgroupDeviceList[0].Contains(PROFINET_ITEM))
                        {
                            groupDeviceList.Add(PROFINET_ITEM);
                        }
                        groupDeviceList.Sort();
                    }

                    // Adding boards may have created repeats, so they are removed before the group
                    // is offered.
                    RemoveDuplicateItemsFromOBCLDeviceList(groupDeviceList);
                    // A whole group is left out when the other slot's current text belongs to it,
                    // so neither slot offers the group holding the board the other slot shows.
                    // Example: if Slot1 shows a communication board, Slot2 has no communication
                    // group.
                    if (!groupDeviceList.Contains(otherComboBox.Text))
                    {
                        newItems.AddRange(groupDeviceList.ToArray());
                    }
                }
            }
                // Refresh publishes the refilled list. IndexOf gives -1 when the previous text is
                // no longer offered.
                cm.Refresh();
                cm.Position = newItems.IndexOf(previousText);
                // Mono's Refresh leaves the combo without a selection even where the position stays.
                comboBox.SelectedIndex = cm.Position;
        }


        /// <summary>
        /// Writes the string "true" to the ProcessParameterModified attribute; nothing in this
        /// class sets it back.
        /// </summary>
        private void updateProcessChannelAttribute()
        {
            if(null!=envPm)
            {
                IAttribute attr = (IAttribute)envPm.GetElement(procParamModifiedAttributePath);
                if (null != attr)
                {
                    attr.ChangeFrom(this, "true");
                }
            }
        }

        #region Handling of call back

        /// <summary>
        /// Handling of call back when a combo selection is changed.
        /// </summary>
        private void OnComboSelectedIndexChanged(object sender, EventArgs e)
        {
            // Handles the three Linker-bound slot combos, both for user changes and for selections
            // set in code.
            ComboBox comboBox = (ComboBox)sender;

            if (comboBox == this.comboBoxSlot1 || comboBox == this.comboBoxSlot2)
            {
                // A process-channel board chosen in either option slot marks the process
                // parameters as modified.
                if (comboBox.SelectedItem != null && ProcessChannelSupportedList.Contains(comboBox.SelectedItem.ToString()))
                {
                    updateProcessChannelAttribute();
                }

                // Re-filters both slot lists against the new selection; the guard inside stops the
                // nested calls that this rebuild raises.
                this.UpdateOptionBoardSlotsList();
            }

            Identifier identifierSelectedItem = new Identifier(comboBox, IDENTIFIER_COMBO_SELECTED_ITEM);
            // The selected item's text is pushed to the model under the SelectedItem identifier;
            // this is how the Slot1, Slot2 and encoder selections reach the model.
            string newItem = comboBox.Items[comboBox.SelectedIndex].ToString();

            Linker.ChangeModelData<string>(identifierSelectedItem, newItem);
            // Re-evaluates validity after every slot change.
            SetNotifierImages();            
        }

        /// <summary>
        /// Handling of change notification concerning the drive model linked data
        /// </summary>
        /// <param name="objectId">Identifier of the linked data.</param>
        /// <param name="newValue">New value of the linked data.</param>
        public override void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
            // A Label key copies the new value straight into the label's text.
            if (objectId is Label)
            {
                (objectId as Label).Text = newValue.ToString();
            }

            if (objectId is Identifier)
            {                
                Identifier identifier = (Identifier)objectId;

                if (identifier.Control is ComboBox)
                {
                    ComboBox comboBox = (ComboBox)identifier.Control;

                    // An Items change for Slot1 or Slot2 ignores newValue and rebuilds both slots
                    // from the lists cached in BuildLayout; any other combo is refilled from
                    // newValue.
                    if (identifier.PropertyName == IDENTIFIER_COMBO_ITEMS)
                    {
                        if (comboBox == this.comboBoxSlot1 || comboBox == this.comboBoxSlot2)
                        {
                            this.UpdateOptionBoardSlotsList();
                        }
                        else
                        {
                            // The ArrayList is a copy, so replacing its entries below does not
                            // write into the model's list.
                            ArrayList list = new ArrayList((IList)newValue);

                            // Empty the Combo
                            comboBox.Items.Clear();
                            // The encoder slot lists its ungrouped boards first, then the model's
                            // items.
                            if (comboBox == this.comboBoxEncoderSlot)
                            {
                                comboBox.Items.AddRange(EB_NotClassifiedDeviceList.ToArray());
                                comboBox.Items.Remove(INVARIANT_EMPTY_ITEM); 
                            }
                            for (int i = 0; i < list.Count; i++)
                            {
                                list[i] = this.CustomizeComboItem(false, comboBox, list[i].ToString());
                            }

                            // Add the items to the Combo
                            foreach (object item in list)
                            {
                                // Skips the placeholder and any item already present, so each name
                                // appears once, at its first position.
                                if (item.ToString() != INVARIANT_EMPTY_ITEM && !comboBox.Items.Contains(item))
                                {
                                    comboBox.Items.Add(item.ToString());
                                }
                            }
                        }
                    }
                    else if (identifier.PropertyName == IDENTIFIER_COMBO_SELECTED_ITEM)
                    {
                        // Selects the model value. CustomizeComboItem returns it unchanged, and
                        // setting SelectedItem in code does not raise SelectionChangeCommitted.
                        comboBox.SelectedItem = this.CustomizeComboItem(false, comboBox, newValue.ToString());
                       
                        //Update the DisplayMemory for Displaying in DD 
                        if (comboBox == comboBoxReference)
                        {
                            IAttribute attr = (IAttribute)ElementPath.GetAttribute(DISPLAYED_REFERENCE_SELECTED_ITEM_PATH, kernel);
                            if (attr != null)
                            {
                                attr.ChangeFrom(this, newValue);
                            }
                        }
                        else if (comboBox == comboBoxVersion)
                        {
                            IAttribute attr = (IAttribute)ElementPath.GetAttribute(DISPLAYED_FIRMWARE_VERSION_SELECTED_ITEM_PATH, kernel);
                            if (attr != null)
                            {
                                attr.ChangeFrom(this, newValue);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns item as given; reset and comboBox do not affect the result.
        /// </summary>
        private string CustomizeComboItem(bool reset, ComboBox comboBox, string item)
        {
            string res = item;
            return res;
        }

        #region Xml settings file management


        /// <summary>
        /// Handling of call back when TOPOLOGY SETTINGS are modified
        /// </summary>
        private void OnTopologySettingsModified(object sender, EventArgs e)
        {
            // Called only from SetNotifierImages, after it found all four drive combos set.
            // Outside CREATE mode this locks the version combo, and nothing in this class enables
            // it again.
            if (currentTopologyMode != TopologyControl.TopologyEditionMode.CREATE)
            {
                this.comboBoxVersion.Enabled = false;
            }
            // When there is no protocol attribute, the value set by SetNotifierImages (true)
            // stays.
            if (activeProtocolID != null)
            {
                // Only these two protocols restrict the slot pairs. Both slots' SelectedItem is
                // read here, so both must hold a selection.
                if ((activeProtocolID.AsString() == MODBUS_TCP_ID) || (activeProtocolID.AsString() == EtherNet_ID))
                {
                    if (MODBUSTCPSupported.Contains(comboBoxSlot1.SelectedItem.ToString()))
                    {
                        if (MODBUSTCPSupported.Contains(comboBoxSlot2.SelectedItem.ToString()) || COMMONLYSupported.Contains(comboBoxSlot2.SelectedItem.ToString()))
                        {
                            topologyBtnState.ChangeFrom(this, true);
                        }
                        else
                        {
                            topologyBtnState.ChangeFrom(this, false);
                        }
                    }
                    else if (COMMONLYSupported.Contains(comboBoxSlot1.SelectedItem.ToString()))
                    {
                        if (MODBUSTCPSupported.Contains(comboBoxSlot2.SelectedItem.ToString()))
                        {
                            topologyBtnState.ChangeFrom(this, true);
                        }
                        else
                        {
                            topologyBtnState.ChangeFrom(this, false);
                        }
                    }
                    else
                    {
                        topologyBtnState.ChangeFrom(this, false);
                    }
                }
                else
                {
                    // for all non-modbus communication protocols - not impacted by modbus TCP support issues
                    topologyBtnState.ChangeFrom(this, true);
                }
            }
            
        }
        #endregion

        /// <summary>
        /// Initialize the Model and the values in the combos, the text box
        /// </summary>
        private void InitializeModifyTopology()
        {
            // Restores a saved topology into the combos; it does nothing when no firmware
            // attribute exists.
            IAttribute firmwareAttr = (IAttribute)ElementPath.GetAttribute(FIRMWARE_VERSION_SELECTED_ITEM_PATH, kernel);
            IAttribute topoOfDriveAttr;
            string topoOfDrive = string.Empty;
            ReferenceInfo selectedReferenceInfo = null;

            if (firmwareAttr != null)
            {
                // Slot lists are rebuilt first so they reflect the version just restored.
                this.UpdateOptionBoardSlotsList();
                // This is the same version-to-attribute chain as in SetUserSelectedValueToModel,
                // so the reference is read from where it was saved.
                if (firmwareAttr.AsString() == VERSION_SIZE5A)
                {
                    topoOfDriveAttr = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH_SIZE5A, kernel);
                }
                else if (firmwareAttr.AsString() == VERSION_FUSION)
                {
                    topoOfDriveAttr = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH_FUSION, kernel);
                }
                else
                if (firmwareAttr.AsString() == VERSION_VHP)
                {
                    topoOfDriveAttr = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH_VHP, kernel);
                }
                else if (firmwareAttr.AsString() == VERSION_WATER_COOLED)
                {
                    topoOfDriveAttr = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH_WATERC, kernel);
                }
                else if (Version_S387.Contains(firmwareAttr.AsString()))
                {
                    topoOfDriveAttr = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH_S387, kernel);
                }
                else if (VERSION_RSX.Contains(firmwareAttr.AsString()))
                {
                    topoOfDriveAttr = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH_RSX, kernel);
                }
                else
                {
                    topoOfDriveAttr = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH, kernel);
                }

                if (topoOfDriveAttr != null)
                {
                    topoOfDrive = topoOfDriveAttr.AsString();
                }
                // Finds the saved reference among the items by its Reference string. A missing
                // attribute leaves topoOfDrive empty, and then no item matches unless one has an
                // empty Reference.
                foreach (object obj in comboBoxReference.Items)
                {
                    ReferenceInfo info = obj as ReferenceInfo;
                    if (info.Reference == topoOfDrive)
                    {
                        selectedReferenceInfo = info;
                        break;
                    }
                }

                // Once the reference is found, voltage and power are narrowed to that reference's
                // two-entry lists, DEFAULT_ALL plus its value, so both land on index 1. Example: a
                // reference with Voltage V gives the voltage items "All.." and V, with V selected.
                if(selectedReferenceInfo != null)
                {
                    comboBoxReference.SelectedItem = selectedReferenceInfo;
                    List<List<string>> lstFilteredList = this.SetFilterForSelectedReference(selectedReferenceInfo);
                    cmbVoltage.DataSource = null;
                    cmbVoltage.DataSource = lstFilteredList[0];
                    if (cmbVoltage.Items.Count > 2)
                    {
                        cmbVoltage.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbVoltage.SelectedIndex = 1;
                    }

                    this.cmbPower.DataSource = null;
                    cmbPower.DataSource = lstFilteredList[1];

                    if (cmbPower.Items.Count > 2)
                    {
                        cmbPower.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbPower.SelectedIndex = 1;
                    }
                    // A third list exists only when the version combo shows DEFAULT_ALL or shows a
                    // version the reference does not support. The version combo is then rebound to
                    // that list, and voltage and power are set to index 1 again.
                    if (lstFilteredList.Count > 2)
                    {
                        this.comboBoxVersion.DataSource = null;
                        comboBoxVersion.DataSource = lstFilteredList[2];
                        cmbVoltage.SelectedIndex = 1;
                        cmbPower.SelectedIndex = 1;
                        if (comboBoxVersion.Items.Count > 2)
                        {
                            comboBoxVersion.SelectedIndex = 0;
                        }
                        else
                        {
                            comboBoxVersion.SelectedIndex = 1;
                        }
                    }
                }
                 // SetNotifierImages may report the restored topology valid, but false is written
                 // right after it. A freshly opened MODIFY panel therefore keeps topologyBtnState
                 // false until an edit sets it.
                 SetNotifierImages();
                 topologyBtnState.ChangeFrom(this, false);
            }
        }
        #endregion
                       
        #endregion
                    
        /// <summary>
        /// Method to check whether the new setting from user is a partial factory setting or not.
        /// </summary>
        /// <param name="cmbBox"></param>
        private void CheckForPartialFactorySetting(ComboBox cmbBox)
        {
            // Compares a combo's new selection with that combo's snapshot, found by its Name
            // string as set in InitializeComponent; renaming a control breaks this lookup. On a
            // difference it shows the partial factory warning. Cancel restores the snapshot value,
            // and accept takes a new snapshot.
            object curVal = null;
            ReferenceInfo newRefInfoVal = null;
            bool isPartialFactorySetting = false;
            if (cmbBox.Name == "comboBoxReference")
            {
                curVal = this.currentReferenceValue;
                if (cmbBox.SelectedItem != null)
                {
                    newRefInfoVal = cmbBox.SelectedItem as ReferenceInfo;
                }      
            }
            else if (cmbBox.Name == "comboBoxSlot1")
            {
                curVal = this.currentSlot1Value;
            }
            else if (cmbBox.Name == "comboBoxSlot2")
            {
                curVal = this.currentSlot2Value;
            }
            else if (cmbBox.Name == "comboBoxEncoderSlot")
            {
                curVal = this.currentEncoderValue;
            }
            else if (cmbBox.Name == "cmbPower")
            {
                curVal = this.currentPowerValue;
            }
            else if (cmbBox.Name == "cmbVoltage")
            {
                curVal = this.currentVoltageValue;
            }
            else if (cmbBox.Name == "comboBoxVersion")
            {
                curVal = this.currentVersionValue;
            }
            //Do the data comparison here.
            if (cmbBox.SelectedItem != null)
            {
                // The reference combo is compared by its Reference string and the others by the
                // text of their items. Example: a power snapshot "X" and a new choice "Y" differ,
                // so the warning is shown; reselecting "X" shows none.
                ReferenceInfo oldRefInfoVal = curVal as ReferenceInfo;
                if (newRefInfoVal != null && newRefInfoVal.Reference != oldRefInfoVal.Reference)
                {
                    isPartialFactorySetting = true;
                }
                else if (cmbBox.SelectedItem.ToString() != curVal.ToString())
                {
                    isPartialFactorySetting = true;
                }
            }            
            if (isPartialFactorySetting == true)
            {
                kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(cFunctionManagerBrickPath);
                //Collect the Inforamtion form the model for display.
                IList<string> args = new List<string>();

                string windowMsg = string.Empty;
                if (comboBoxVersion.SelectedItem != null && comboBoxVersion.SelectedItem.ToString().CompareTo(VERSION_FUSION) == 0)
                {
                    windowMsg = Properties.Resources.PARTIAL_FACTORY_SETTINGS + "\r\n\r\n" + Properties.Resources.PARTIAL_FACTORY_SETTINGS_QES;
                }
                else
                {
                    windowMsg = Properties.Resources.PARTIAL_FACTORY_SETTINGS + "\r\n\r\n" + Properties.Resources.PARTIAL_FACTORY_SETTINGS_QES;
                }

                args.Add(windowMsg);
                // The modal dialog blocks until the user answers; its message is passed as the
                // single entry of args.
                PartialFactorySettingSafetyWarning.ModalResult res = PartialFactorySettingSafetyWarning.ShowModal(this.kernel, (object)args);
                if (res == PartialFactorySettingSafetyWarning.ModalResult.mrCancel)
                {
                    // Cancel puts the snapshot value back, which for the reference combo is the
                    // snapshot ReferenceInfo object. isPartialFactoryMsgShown stays false, so the
                    // next change prompts again.
                    cmbBox.SelectedItem = curVal;
                    isPartialFactoryMsgShown = false;
                }
                else
                {
                    // Accepting makes the new selections the snapshot, stops further prompts, and
                    // marks the topology valid.
                    SetInforamtionForModifyTopology();
                    isPartialFactoryMsgShown = true;
                    topologyBtnState.ChangeFrom(this, true);
                }
            }
        }

        /// <summary>
        /// After modifying the topology from DD, the OK button should be enabled,
        /// if the change is partial factor setting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Modify_Topology(Object sender, EventArgs e)
        {
            // Handles user changes on Slot1, Slot2 and the encoder slot. In MODIFY mode it only
            // runs the partial factory check, because these combos are filtered and written
            // through Linker and OnComboSelectedIndexChanged.
            ComboBox cmbBox = sender as ComboBox;
            if (currentTopologyMode == TopologyControl.TopologyEditionMode.MODIFY)
            {
                if (isPartialFactoryMsgShown == false)
                {
                    this.CheckForPartialFactorySetting(cmbBox);
                }
            }
        }

        /// <summary>
        /// Handle the Filtering of the Firmware and Reference and power when the firmware version
        /// is selected by the user 
        /// </summary>
        private void Referece_Filter(Object sender, EventArgs e)
        {
            // Handles user changes on version, reference, voltage and power. In MODIFY mode a
            // check runs first; then, unless it was cancelled, the matching filter is applied and
            // the notifier arrows are redrawn.
            ComboBox cmbBox = sender as ComboBox;
            if (currentTopologyMode == TopologyControl.TopologyEditionMode.MODIFY)
            {
                if (isPartialFactoryMsgShown == false)
                {
                    this.CheckForPartialFactorySetting(cmbBox);                    
                    // Whenever the check leaves isPartialFactoryMsgShown false, whether the user
                    // cancelled or no difference was found, the filtering below is skipped.
                    // partialFCSCancelled then stays set until SetNotifierImages next runs and
                    // reports the topology invalid once, or until a later change is accepted.
                    partialFCSCancelled = isPartialFactoryMsgShown.Equals(false);
                }
            }

            // When the check did not end in acceptance, nothing is filtered and the arrows are not
            // redrawn here.
            if (!partialFCSCancelled)
            {
                // The version branch stands apart from the chain below, whose combo names it never
                // matches.
                if (cmbBox.Name == "comboBoxVersion" && cmbBox.SelectedItem != null)
                {
                    SetFilterForFirmwareVersion(cmbBox.SelectedItem.ToString());
                }
                if (cmbBox.Name == "comboBoxReference")
                {
                    ReferenceInfo referenceInfo = cmbBox.SelectedItem as ReferenceInfo;

                    if (referenceInfo != null)
                    {
                        SetFilterForReference(referenceInfo);
                    }
                }
                else if (cmbBox.Name == "cmbVoltage")
                {
                    if (cmbBox.SelectedItem != null)
                    {
                        string voltageText = cmbBox.SelectedItem.ToString();
                        if (voltageText != DEFAULT_ALL)
                        {
                            SetFilterForVoltage(voltageText);
                        }
                        else
                        {
                            ReInitializeComboBoxs();
                        }
                    }
                }
                else if (cmbBox.Name == "cmbPower" && cmbBox.SelectedItem != null)
                {
                    string powerText = cmbBox.SelectedItem.ToString();
                    if (powerText != DEFAULT_ALL)
                    {
                        SetFilterForPower(powerText);
                    }
                    else
                    {
                        ReInitializeComboBoxs();
                    }
                }
                SetNotifierImages();
            }
            

        }

        /// <summary>
        /// A concrete reference narrows voltage and power to its own values; a two-entry list
        /// selects index 1, its single concrete value. A version list is rebound only when
        /// SetFilterForSelectedReference returned one. Choosing DEFAULT_ALL resets all the
        /// dependent combos.
        /// </summary>
        private void SetFilterForReference(ReferenceInfo referenceInfo)
        {
            if (referenceInfo.Reference != DEFAULT_ALL)
            {
                List<List<string>> lstFilteredList = this.SetFilterForSelectedReference(referenceInfo);
                cmbVoltage.DataSource = null;
                cmbVoltage.DataSource = lstFilteredList[0];
                if (cmbVoltage.Items.Count == 2)
                {
                    cmbVoltage.SelectedIndex = 1;
                }
                else
                {
                    cmbVoltage.SelectedIndex = 0;
                }
                cmbPower.DataSource = null;
                cmbPower.DataSource = lstFilteredList[1];

                if (cmbPower.Items.Count == 2)
                {
                    cmbPower.SelectedIndex = 1;
                }
                else
                {
                    cmbPower.SelectedIndex = 0;
                }
                if (lstFilteredList.Count > 2)
                {
                    this.comboBoxVersion.DataSource = null;
                    comboBoxVersion.DataSource = lstFilteredList[2];

                    if (comboBoxVersion.Items.Count > 2)
                    {
                        comboBoxVersion.SelectedIndex = 0;
                    }
                    else
                    {
                        comboBoxVersion.SelectedIndex = 1;
                    }
                }
            }
            else
            {
                ReInitializeComboBoxs();
            }

        }

        /// <summary>
        /// DEFAULT_ALL reloads every version and resets the other combos. Any other version shows
        /// or hides the Fusion note. It keeps the current reference when the mapping lists it for
        /// that version, and otherwise repopulates from the version. The slot lists are rebuilt in
        /// every case.
        /// </summary>
        private void SetFilterForFirmwareVersion(string selectedFirmWareVersion)
        {
            if (selectedFirmWareVersion == DEFAULT_ALL)
            {
                //To Enable All in Reference, Power and Voltage combobox
                PoplulateFirmwareVersions();
                ReInitializeComboBoxs();
            }
            else
            {
                /*V5.8 0.5 - information note label is hidden for ATV61 at initial stage because in
                ATV71 both ATV71 and ATV91 are sharing same topology panel. 
                In ATV71 "Old label control will be used to show information note." In ATV61, ATV61 supports only V5.8
                NO version change support as of now.
                */
                if (selectedFirmWareVersion == VERSION_FUSION)
                {
                    labelInformation.Visible = true;
                    labelInformation.Text = Properties.Resources.FUSION_INFORMATION;
                }
                else
                {
                    labelInformation.Visible = false;
                }

                if (comboBoxReference.SelectedItem != null)
                {
                    ReferenceInfo referenceInfo = comboBoxReference.SelectedItem as ReferenceInfo;

                    // With no reference chosen yet, the reference list is simply rebuilt for the
                    // version.
                    if (referenceInfo.Reference == DEFAULT_ALL)
                    {
                        //Populate the Reference Depencencies from the fireware list.
                        this.PopulateReferenceDependancies(selectedFirmWareVersion);
                    }
                    else
                    {
                        //Filter based on the selected reference version.
                        foreach (FirmWareReferenceInfo fwRefInfo in referenceFilterUtility.FirmWareReferenceInfoMapping.FirmWareReferenceInfoCollObj)
                        {
                            // Make Firmware based compare nly if FW and REF are not matched.
                            if (fwRefInfo.FirmWareVersion == selectedFirmWareVersion)
                            {
                                // An exact-version entry that contains the reference moves on to
                                // the next entry instead of stopping. A later entry for the same
                                // version that lacks the reference can therefore still trigger a
                                // repopulate.
                                if (fwRefInfo.ReferenceInfoCollection.Contains(referenceInfo))
                                {
                                    continue;
                                }
                                else
                                {
                                    this.PopulateReferenceDependancies(selectedFirmWareVersion);
                                    break;
                                }
                            }
                            else if (fwRefInfo.FirmWareVersion.Contains("|"))
                            {
                                //for ATV71/ATV91
                                if (Array.IndexOf(fwRefInfo.FirmWareVersion.Split('|'), selectedFirmWareVersion) >= 0)
                                {
                                    // An entry whose version field holds several versions
                                    // separated by | matches when any part equals the selection
                                    // exactly. A match that contains the reference ends the scan
                                    // and keeps the reference.
                                    if (fwRefInfo.ReferenceInfoCollection.Contains(referenceInfo))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        this.PopulateReferenceDependancies(selectedFirmWareVersion);
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            // Protocol boards depend on the version, so both slot lists are re-filtered each time.
            this.UpdateOptionBoardSlotsList();
            
        }



        /// <summary>
        /// Narrows the references to those matching the chosen power and the current voltage, then
        /// adjusts version and voltage to match. Nothing happens when no voltage is selected.
        /// </summary>
        private void SetFilterForPower(string selectedPower)
        {
            if (cmbVoltage.SelectedItem != null)
            {
                string selectedVoltage = cmbVoltage.SelectedItem.ToString();
                List<ReferenceInfo> filteredReferenceList = this.referenceFilterUtility.GetFilteredReferenceForSelectedPower(selectedPower,selectedVoltage);
                List<string> firmWareVersion = null;

                comboBoxReference.DataSource = null;
                comboBoxReference.DataSource = filteredReferenceList;
                comboBoxReference.DisplayMember = "Reference";
                // A two-entry result is treated as a single concrete choice: index 1 is selected
                // and the firmware list is taken for that reference alone. Otherwise index 0 is
                // selected and the firmware list covers every filtered reference.
                if (comboBoxReference.Items.Count == 2)
                {
                    comboBoxReference.SelectedIndex = 1;
                    if (comboBoxReference.SelectedItem != null)
                    {
                        ReferenceInfo referenceInfo = comboBoxReference.SelectedItem as ReferenceInfo;
                        firmWareVersion = this.referenceFilterUtility.GetFirmWareListForReference(referenceInfo);
                    }
                }
                else
                {
                    comboBoxReference.SelectedIndex = 0;
                    firmWareVersion = this.referenceFilterUtility.GetFirmWareListForReference(filteredReferenceList);
                }
                // The version combo is rebound only when it shows DEFAULT_ALL or a version the
                // filtered references do not support; a supported version stays selected.
                if (firmWareVersion != null)
                {
                    if (comboBoxVersion.SelectedItem.ToString() != DEFAULT_ALL)
                    {
                        if (!firmWareVersion.Contains(comboBoxVersion.SelectedItem.ToString()))
                        {
                            comboBoxVersion.DataSource = null;
                            comboBoxVersion.DataSource = firmWareVersion;                            
                            if (comboBoxVersion.Items.Count == 2)
                            {
                                comboBoxVersion.SelectedIndex = 1;
                            }
                            else
                            {
                                comboBoxVersion.SelectedIndex = 0;
                            }
                        }
                    }
                    else
                    {
                        comboBoxVersion.DataSource = null;
                        comboBoxVersion.DataSource = firmWareVersion;
                        if (comboBoxVersion.Items.Count == 2)
                        {
                            comboBoxVersion.SelectedIndex = 1;
                        } 
                        else
                        {
                            comboBoxVersion.SelectedIndex = 0;
                        }
                    }
                }
                
                // Items cannot be edited while a data source is bound, so the binding is dropped
                // first. The voltage list is then rebuilt from the filtered references' Voltage
                // values, each listed once, in order of first appearance.
                cmbVoltage.DataSource = null;
                cmbVoltage.Items.Clear();
                foreach (ReferenceInfo refInfo in filteredReferenceList)
                {
                    if (!cmbVoltage.Items.Contains(refInfo.Voltage))
                    {
                        cmbVoltage.Items.Add(refInfo.Voltage);
                    }

                }
                if (cmbVoltage.Items.Count == 2)
                {
                    cmbVoltage.SelectedIndex = 1;
                }
                else
                {
                    cmbVoltage.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Mirrors SetFilterForPower with voltage and power swapped: references are filtered by the
        /// chosen voltage and the current power, and the power list is rebuilt from them.
        /// </summary>
        private void SetFilterForVoltage(string selectedVoltage)
        {
            if (cmbPower.SelectedItem != null)
            {
                string selectedPower = cmbPower.SelectedItem.ToString();
                List<ReferenceInfo> filteredReferenceList = this.referenceFilterUtility.GetFilteredReferenceForSelectedVoltage(selectedVoltage, selectedPower);
                List<string> firmWareVersion = null;


                comboBoxReference.DataSource = null;
                comboBoxReference.DataSource = filteredReferenceList;
                comboBoxReference.DisplayMember = "Reference";
                if (comboBoxReference.Items.Count == 2)
                {
                    comboBoxReference.SelectedIndex = 1;
                    if (comboBoxReference.SelectedItem != null)
                    {
                        ReferenceInfo referenceInfo = comboBoxReference.SelectedItem as ReferenceInfo;
                        firmWareVersion = this.referenceFilterUtility.GetFirmWareListForReference(referenceInfo);                        
                    }
                }
                else
                {
                    comboBoxReference.SelectedIndex = 0;
                    firmWareVersion = this.referenceFilterUtility.GetFirmWareListForReference(filteredReferenceList);
                }
                if (firmWareVersion != null)
                {
                    if (comboBoxVersion.SelectedItem.ToString() != DEFAULT_ALL)
                    {
                        if (!firmWareVersion.Contains(comboBoxVersion.SelectedItem.ToString()))
                        {
                            comboBoxVersion.DataSource = null;
                            comboBoxVersion.DataSource = firmWareVersion;
                            if (comboBoxVersion.Items.Count == 2)
                            {
                                comboBoxVersion.SelectedIndex = 1;
                            }
                            else
                            {
                                comboBoxVersion.SelectedIndex = 0;
                            }
                        }
                    }
                    else
                    {
                        comboBoxVersion.DataSource = null;
                        comboBoxVersion.DataSource = firmWareVersion;
                        if (comboBoxVersion.Items.Count == 2)
                        {
                            comboBoxVersion.SelectedIndex = 1;
                        }
                        else
                        {
                            comboBoxVersion.SelectedIndex = 0;
                        }
                    }
                }

                // Each power value appears once, in order of first appearance among the filtered
                // references.
                cmbPower.DataSource = null;
                cmbPower.Items.Clear();
                foreach (ReferenceInfo refInfo in filteredReferenceList)
                {
                    if (!cmbPower.Items.Contains(refInfo.Power))
                    {
                        cmbPower.Items.Add(refInfo.Power);
                    }                   
                }
                if (cmbPower.Items.Count == 2)
                {
                    cmbPower.SelectedIndex = 1;
                }
                else
                {
                    cmbPower.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Rebuilds the slot lists for the version now shown, then repopulates reference, voltage
        /// and power for it.
        /// </summary>
        private void comboBoxVersion_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (comboBoxVersion.SelectedItem != null)
            {
                UpdateOptionBoardSlotsList();
                string selectedTopo = comboBoxVersion.SelectedItem.ToString();
                String.Compare(selectedTopo, VERSION_2_1);
                this.PopulateReferenceDependancies(selectedTopo);
                
            }               
        }
        
        /// <summary>
        /// Writes the panel's choices to the model: the version to both version attributes, the
        /// reference to the version's attribute and to the display attribute, and Slot2's board.
        /// Voltage and power are written unless they show DEFAULT_ALL. Without a loaded mapping,
        /// only voltage and power are written.
        /// </summary>
        private void SetUserSelectedValueToModel()
        {
            if (referenceFilterUtility.FirmWareReferenceInfoMapping != null)
            {
                IAttribute attrVersion = (IAttribute)ElementPath.GetAttribute(DISPLAYED_FIRMWARE_VERSION_SELECTED_ITEM_PATH, kernel);
                IAttribute attrVersion_1 = (IAttribute)ElementPath.GetAttribute(FIRMWARE_VERSION_SELECTED_ITEM_PATH, kernel);
                IAttribute attrReference;
                string selectedVersion = string.Empty;
                if (comboBoxVersion.SelectedItem != null)
                {
                    selectedVersion = comboBoxVersion.SelectedItem.ToString();
                }
                if (attrVersion_1 != null && comboBoxVersion.SelectedItem != null)
                {
                    attrVersion_1.ChangeFrom(this, selectedVersion);
                }

                if (attrVersion != null && comboBoxVersion.SelectedItem != null)
                {
                    attrVersion.ChangeFrom(this, selectedVersion);
                }
                ReferenceInfo info = comboBoxReference.SelectedItem as ReferenceInfo;
                // A DEFAULT_ALL reference leaves every reference attribute as it was.
                if (info.Reference != DEFAULT_ALL)
                {
                    if (selectedVersion == VERSION_SIZE5A)
                    {
                        attrReference = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH_SIZE5A, kernel);
                        if (attrReference != null)
                        {
                            attrReference.ChangeFrom(this, info.Reference);
                        }
                    }
                    else if (selectedVersion == VERSION_FUSION)
                    {
                        attrReference = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH_FUSION, kernel);
                        if (attrReference != null)
                        {
                            attrReference.ChangeFrom(this, info.Reference);
                        }
                    }
                    else if (selectedVersion == VERSION_VHP)
                    {
                        attrReference = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH_VHP, kernel);
                        if (attrReference != null)
                        {
                            attrReference.ChangeFrom(this, info.Reference);
                        }
                    }
                    else if (selectedVersion == VERSION_WATER_COOLED)
                    {
                        attrReference = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH_WATERC, kernel);
                        if (attrReference != null)
                        {
                            attrReference.ChangeFrom(this, info.Reference);
                        }
                    }
                    else if (Version_S387.Contains(selectedVersion))
                    {
                        attrReference = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH_S387, kernel);
                        if (attrReference != null)
                        {
                            attrReference.ChangeFrom(this, info.Reference);
                        }
                    }
                    else if (VERSION_RSX.Contains(selectedVersion))
                    {
                        attrReference = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH_RSX, kernel);
                        if (attrReference != null)
                        {
                            attrReference.ChangeFrom(this, info.Reference);
                        }
                    }
                    else
                    {
                        attrReference = (IAttribute)ElementPath.GetAttribute(REFERENCE_SELECTED_ITEM_PATH, kernel);
                        if (attrReference != null)
                        {
                            attrReference.ChangeFrom(this, info.Reference);
                        }
                    }
                    IAttribute dispRefAttribute = (IAttribute)ElementPath.GetAttribute(DISPLAYED_REFERENCE_SELECTED_ITEM_PATH, kernel);
                    if (dispRefAttribute != null)
                    {
                        dispRefAttribute.ChangeFrom(this, info.Reference);
                    }
                }
                // Slot2's selection is written directly here, in addition to the write through
                // Linker.
                if (comboBoxSlot2.SelectedItem != null)
                {
                    IAttribute slot2Attribute = (IAttribute)ElementPath.GetAttribute(SLOT2_OB_NAME_SELECTED_ITEM_PATH, kernel);
                    if (slot2Attribute != null)
                    {                        
                        slot2Attribute.ChangeFrom(this, comboBoxSlot2.SelectedItem.ToString());
                    }
                }


            }
            // Voltage and power read SelectedItem without a null test, so both combos need a
            // selection when OK is clicked.
            if (cmbVoltage.SelectedItem.ToString() != DEFAULT_ALL)
            {
                IAttribute attrVoltage = (IAttribute)ElementPath.GetAttribute(SUPPLY_SELECTED_ITEM_VOLTAGE_PATH, kernel);
                if (attrVoltage != null)
                {
                    attrVoltage.ChangeFrom(this, (cmbVoltage.SelectedItem.ToString()));
                }
            }

            if (cmbPower.SelectedItem.ToString() != DEFAULT_ALL)
            {
                IAttribute attrPower = (IAttribute)ElementPath.GetAttribute(POWER_SELECTED_ITEM_PATH, kernel);
                if (attrPower != null)
                {
                    attrPower.ChangeFrom(this, (cmbPower.SelectedItem.ToString()));
                }
            }
        }

        /// <summary>
        /// Outside MODIFY mode the full version list is reloaded first, which can move the
        /// selection to the default firmware. The dependent combos are then refilled for whichever
        /// version is now selected. Example: in CREATE mode on a non-default version, choosing
        /// power DEFAULT_ALL ends on the default version's references.
        /// </summary>
        private void ReInitializeComboBoxs()
        {
            if (comboBoxVersion.SelectedItem != null)
            {
                if (currentTopologyMode != TopologyControl.TopologyEditionMode.MODIFY)
                {
                    //This is done to enable the full list in the Reference Combo Box
                    PoplulateFirmwareVersions();
                }
                this.PopulateReferenceDependancies(comboBoxVersion.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Returns voltage and power lists that each hold DEFAULT_ALL plus the reference's value. A
        /// third list of firmware versions is added only when the version combo shows DEFAULT_ALL
        /// or a version the reference does not support. Example: a reference with Voltage V and
        /// Power P under a supported version gives two lists, "All.." with V and "All.." with P.
        /// </summary>
        private List<List<string>> SetFilterForSelectedReference(ReferenceInfo refInfo)
        {
            List<List<string>> lstFilteredList = new List<List<string>> ();
            List<string> voltageList = new List<string>();
            List<string> powerList = new List<string>();
            List<string> frimWareVerList = new List<string>();

            if (!voltageList.Contains(DEFAULT_ALL))
            {
                voltageList.Add(DEFAULT_ALL);
            }
            voltageList.Add(refInfo.Voltage);
            lstFilteredList.Add(voltageList);

            if (!powerList.Contains(DEFAULT_ALL))
            {
                powerList.Add(DEFAULT_ALL);
            }
            powerList.Add(refInfo.Power);
            lstFilteredList.Add(powerList);

            if (comboBoxVersion.SelectedItem.ToString() == DEFAULT_ALL)
            {
                foreach (string strFw in this.referenceFilterUtility.GetFirmWareListForReference(refInfo))
                {
                    frimWareVerList.Add(strFw);
                }
                lstFilteredList.Add(frimWareVerList);
            }
            else if (comboBoxVersion.SelectedItem != null)
            {
                string strFirmware = comboBoxVersion.SelectedItem.ToString();

                List<string> referenceList = this.referenceFilterUtility.GetFirmWareListForReference(refInfo);
                if (!referenceList.Contains(strFirmware))
                {
                    lstFilteredList.Add(referenceList);
                }
            }
            return lstFilteredList;
        }


        /// <summary>
        /// Model values and the device name are written before the base handler runs.
        /// </summary>
        protected override void ClickingButtonOK()
        {
            this.SetUserSelectedValueToModel();
            UpdateDeviceName();
            base.ClickingButtonOK();
        }

        /// <summary>
        /// Writes the text box content to the device-name attribute through its string conversion,
        /// even when the text is unchanged.
        /// </summary>
        private void UpdateDeviceName()
        {
            IAttribute envAttr = (IAttribute)this.envPm.GetElement(deviceNamePATH);
            if (envAttr != null)
            {
                envAttr.ChangeFromString(this, this.textBoxDeviceName.Text);
            }
        }

        /// <summary>
        /// Handling the KeyPress event of the device name text box
        /// </summary>
        private void textBoxDeviceName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // In MODIFY mode any key press, even one that leaves the text unchanged, marks the
            // topology ready.
            if(this.currentTopologyMode == TopologyControl.TopologyEditionMode.MODIFY)
            {
                topologyBtnState.ChangeFrom(this, true);
            }
        }

        /// <summary>
        /// Handling the MouseDown event of the device name text box
        /// </summary>
        private void textBoxDeviceName_MouseDown(object sender, MouseEventArgs e)
        {
            // Marks the topology ready only when the text differs from the name captured at load.
            if (this.currentTopologyMode == TopologyControl.TopologyEditionMode.MODIFY)
            {
                if (!textDeviceName.Equals(textBoxDeviceName.Text))
                {
                    topologyBtnState.ChangeFrom(this, true);
                }
            }
        }

        private void psButtonHelp_Click(object sender, EventArgs e)
        {
            // The help identifier is the Tag string set in InitializeComponent.
            string helpID = Tag.ToString();
            ShowHelp(helpID);
        }
        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATV61TopologyPanel));
            this.groupBoxDrive = new System.Windows.Forms.GroupBox();
            this.textBoxDeviceName = new System.Windows.Forms.TextBox();
            this.labelDeviceName = new System.Windows.Forms.Label();
            this.picBoxFirmwareVersion = new System.Windows.Forms.PictureBox();
            this.picBoxPowerNotifier = new System.Windows.Forms.PictureBox();
            this.picBoxVoltageNotifier = new System.Windows.Forms.PictureBox();
            this.picBoxReferenceNotifier = new System.Windows.Forms.PictureBox();
            this.cmbPower = new System.Windows.Forms.ComboBox();
            this.cmbVoltage = new System.Windows.Forms.ComboBox();
            this.TopologyPicture = new System.Windows.Forms.PictureBox();
            this.labelVersion = new System.Windows.Forms.Label();
            this.comboBoxEncoderSlot = new System.Windows.Forms.ComboBox();
            this.comboBoxSlot2 = new System.Windows.Forms.ComboBox();
            this.comboBoxSlot1 = new System.Windows.Forms.ComboBox();
            this.comboBoxVersion = new System.Windows.Forms.ComboBox();
            this.labelEncoderSlot = new System.Windows.Forms.Label();
            this.labelSlot2 = new System.Windows.Forms.Label();
            this.labelSlot1 = new System.Windows.Forms.Label();
            this.labelNominalPower = new System.Windows.Forms.Label();
            this.labelVoltage = new System.Windows.Forms.Label();
            this.comboBoxReference = new System.Windows.Forms.ComboBox();
            this.labelReference = new System.Windows.Forms.Label();
            this.labelInformation = new System.Windows.Forms.Label();
            this.panelTopologyActions.SuspendLayout();
            this.groupBoxDrive.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxFirmwareVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxPowerNotifier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxVoltageNotifier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxReferenceNotifier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopologyPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTopologyActions
            // 
            resources.ApplyResources(this.panelTopologyActions, "panelTopologyActions");
            // 
            // psButtonHelp
            // 
            this.psButtonHelp.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.REQUEST;
            this.psButtonHelp.EVTClick.SynchronousServiceId = "";
            resources.ApplyResources(this.psButtonHelp, "psButtonHelp");
            this.psButtonHelp.PSBitmap.AttributeName = "";
            this.psButtonHelp.PSBitmap.AttributeType = "";
            this.psButtonHelp.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonHelp.PSEnabled.AttributeName = "";
            this.psButtonHelp.PSEnabled.AttributeType = "";
            this.psButtonHelp.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonHelp.PSLabel.AttributeName = "";
            this.psButtonHelp.PSLabel.AttributeType = "";
            this.psButtonHelp.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonHelp.PSToolTip.AttributeName = "";
            this.psButtonHelp.PSToolTip.AttributeType = "";
            this.psButtonHelp.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonHelp.PSVisible.AttributeName = "";
            this.psButtonHelp.PSVisible.AttributeType = "";
            this.psButtonHelp.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonHelp.Click += new System.EventHandler(this.psButtonHelp_Click);
            // 
            // psButtonCancel
            // 
            this.psButtonCancel.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.REQUEST;
            this.psButtonCancel.EVTClick.SynchronousServiceId = "";
            resources.ApplyResources(this.psButtonCancel, "psButtonCancel");
            this.psButtonCancel.PSBitmap.AttributeName = "";
            this.psButtonCancel.PSBitmap.AttributeType = "";
            this.psButtonCancel.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonCancel.PSEnabled.AttributeName = "";
            this.psButtonCancel.PSEnabled.AttributeType = "";
            this.psButtonCancel.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonCancel.PSLabel.AttributeName = "";
            this.psButtonCancel.PSLabel.AttributeType = "";
            this.psButtonCancel.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonCancel.PSToolTip.AttributeName = "";
            this.psButtonCancel.PSToolTip.AttributeType = "";
            this.psButtonCancel.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonCancel.PSVisible.AttributeName = "";
            this.psButtonCancel.PSVisible.AttributeType = "";
            this.psButtonCancel.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            // 
            // psButtonOK
            // 
            this.psButtonOK.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.REQUEST;
            this.psButtonOK.EVTClick.SynchronousServiceId = "";
            resources.ApplyResources(this.psButtonOK, "psButtonOK");
            this.psButtonOK.PSBitmap.AttributeName = "";
            this.psButtonOK.PSBitmap.AttributeType = "";
            this.psButtonOK.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonOK.PSEnabled.AttributeName = "";
            this.psButtonOK.PSEnabled.AttributeType = "";
            this.psButtonOK.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonOK.PSLabel.AttributeName = "";
            this.psButtonOK.PSLabel.AttributeType = "";
            this.psButtonOK.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonOK.PSToolTip.AttributeName = "";
            this.psButtonOK.PSToolTip.AttributeType = "";
            this.psButtonOK.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonOK.PSVisible.AttributeName = "";
            this.psButtonOK.PSVisible.AttributeType = "";
            this.psButtonOK.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            // 
            // groupBoxDrive
            // 
            this.groupBoxDrive.Controls.Add(this.textBoxDeviceName);
            this.groupBoxDrive.Controls.Add(this.labelDeviceName);
            this.groupBoxDrive.Controls.Add(this.picBoxFirmwareVersion);
            this.groupBoxDrive.Controls.Add(this.picBoxPowerNotifier);
            this.groupBoxDrive.Controls.Add(this.picBoxVoltageNotifier);
            this.groupBoxDrive.Controls.Add(this.picBoxReferenceNotifier);
            this.groupBoxDrive.Controls.Add(this.cmbPower);
            this.groupBoxDrive.Controls.Add(this.cmbVoltage);
            this.groupBoxDrive.Controls.Add(this.TopologyPicture);
            this.groupBoxDrive.Controls.Add(this.labelVersion);
            this.groupBoxDrive.Controls.Add(this.comboBoxEncoderSlot);
            this.groupBoxDrive.Controls.Add(this.comboBoxSlot2);
            this.groupBoxDrive.Controls.Add(this.comboBoxSlot1);
            this.groupBoxDrive.Controls.Add(this.comboBoxVersion);
            this.groupBoxDrive.Controls.Add(this.labelEncoderSlot);
            this.groupBoxDrive.Controls.Add(this.labelSlot2);
            this.groupBoxDrive.Controls.Add(this.labelSlot1);
            this.groupBoxDrive.Controls.Add(this.labelNominalPower);
            this.groupBoxDrive.Controls.Add(this.labelVoltage);
            this.groupBoxDrive.Controls.Add(this.comboBoxReference);
            this.groupBoxDrive.Controls.Add(this.labelReference);
            resources.ApplyResources(this.groupBoxDrive, "groupBoxDrive");
            this.groupBoxDrive.Name = "groupBoxDrive";
            this.groupBoxDrive.TabStop = false;
            // 
            // textBoxDeviceName
            // 
            resources.ApplyResources(this.textBoxDeviceName, "textBoxDeviceName");
            this.textBoxDeviceName.Name = "textBoxDeviceName";
            this.textBoxDeviceName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBoxDeviceName_MouseDown);
            this.textBoxDeviceName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDeviceName_KeyPress);
            // 
            // labelDeviceName
            // 
            resources.ApplyResources(this.labelDeviceName, "labelDeviceName");
            this.labelDeviceName.BackColor = System.Drawing.Color.PaleTurquoise;
            this.labelDeviceName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelDeviceName.MinimumSize = new System.Drawing.Size(120, 21);
            this.labelDeviceName.Name = "labelDeviceName";
            // 
            // picBoxFirmwareVersion
            // 
            this.picBoxFirmwareVersion.Image = global::ATV61TopologyPanel.Properties.Resources.Dropdown_Arrow_red_3d;
            resources.ApplyResources(this.picBoxFirmwareVersion, "picBoxFirmwareVersion");
            this.picBoxFirmwareVersion.Name = "picBoxFirmwareVersion";
            this.picBoxFirmwareVersion.TabStop = false;
            // 
            // picBoxPowerNotifier
            // 
            this.picBoxPowerNotifier.Image = global::ATV61TopologyPanel.Properties.Resources.Dropdown_Arrow_red_3d;
            resources.ApplyResources(this.picBoxPowerNotifier, "picBoxPowerNotifier");
            this.picBoxPowerNotifier.Name = "picBoxPowerNotifier";
            this.picBoxPowerNotifier.TabStop = false;
            // 
            // picBoxVoltageNotifier
            // 
            this.picBoxVoltageNotifier.Image = global::ATV61TopologyPanel.Properties.Resources.Dropdown_Arrow_red_3d;
            resources.ApplyResources(this.picBoxVoltageNotifier, "picBoxVoltageNotifier");
            this.picBoxVoltageNotifier.Name = "picBoxVoltageNotifier";
            this.picBoxVoltageNotifier.TabStop = false;
            // 
            // picBoxReferenceNotifier
            // 
            this.picBoxReferenceNotifier.Image = global::ATV61TopologyPanel.Properties.Resources.Dropdown_Arrow_red_3d;
            resources.ApplyResources(this.picBoxReferenceNotifier, "picBoxReferenceNotifier");
            this.picBoxReferenceNotifier.Name = "picBoxReferenceNotifier";
            this.picBoxReferenceNotifier.TabStop = false;
            // 
            // cmbPower
            // 
            this.cmbPower.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPower.FormattingEnabled = true;
            resources.ApplyResources(this.cmbPower, "cmbPower");
            this.cmbPower.Name = "cmbPower";
            this.cmbPower.Tag = "";
            this.cmbPower.SelectionChangeCommitted += new System.EventHandler(this.Referece_Filter);
            // 
            // cmbVoltage
            // 
            this.cmbVoltage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVoltage.FormattingEnabled = true;
            resources.ApplyResources(this.cmbVoltage, "cmbVoltage");
            this.cmbVoltage.Name = "cmbVoltage";
            this.cmbVoltage.Tag = "";
            this.cmbVoltage.SelectionChangeCommitted += new System.EventHandler(this.Referece_Filter);
            // 
            // TopologyPicture
            // 
            resources.ApplyResources(this.TopologyPicture, "TopologyPicture");
            this.TopologyPicture.Name = "TopologyPicture";
            this.TopologyPicture.TabStop = false;
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.BackColor = System.Drawing.Color.PaleTurquoise;
            this.labelVersion.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelVersion.MinimumSize = new System.Drawing.Size(120, 20);
            this.labelVersion.Name = "labelVersion";
            // 
            // comboBoxEncoderSlot
            // 
            this.comboBoxEncoderSlot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEncoderSlot.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxEncoderSlot, "comboBoxEncoderSlot");
            this.comboBoxEncoderSlot.Name = "comboBoxEncoderSlot";
            this.comboBoxEncoderSlot.SelectionChangeCommitted += new System.EventHandler(this.Modify_Topology);
            // 
            // comboBoxSlot2
            // 
            this.comboBoxSlot2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSlot2.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSlot2, "comboBoxSlot2");
            this.comboBoxSlot2.Name = "comboBoxSlot2";
            this.comboBoxSlot2.SelectionChangeCommitted += new System.EventHandler(this.Modify_Topology);
            // 
            // comboBoxSlot1
            // 
            this.comboBoxSlot1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSlot1.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSlot1, "comboBoxSlot1");
            this.comboBoxSlot1.Name = "comboBoxSlot1";
            this.comboBoxSlot1.SelectionChangeCommitted += new System.EventHandler(this.Modify_Topology);
            // 
            // comboBoxVersion
            // 
            this.comboBoxVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVersion.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxVersion, "comboBoxVersion");
            this.comboBoxVersion.Name = "comboBoxVersion";
            this.comboBoxVersion.SelectionChangeCommitted += new System.EventHandler(this.Referece_Filter);
            // 
            // labelEncoderSlot
            // 
            resources.ApplyResources(this.labelEncoderSlot, "labelEncoderSlot");
            this.labelEncoderSlot.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(230)))), ((int)(((byte)(254)))));
            this.labelEncoderSlot.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelEncoderSlot.MinimumSize = new System.Drawing.Size(120, 20);
            this.labelEncoderSlot.Name = "labelEncoderSlot";
            // 
            // labelSlot2
            // 
            resources.ApplyResources(this.labelSlot2, "labelSlot2");
            this.labelSlot2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(178)))), ((int)(((byte)(233)))));
            this.labelSlot2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelSlot2.MinimumSize = new System.Drawing.Size(120, 20);
            this.labelSlot2.Name = "labelSlot2";
            // 
            // labelSlot1
            // 
            resources.ApplyResources(this.labelSlot1, "labelSlot1");
            this.labelSlot1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(152)))), ((int)(((byte)(208)))));
            this.labelSlot1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelSlot1.MinimumSize = new System.Drawing.Size(120, 20);
            this.labelSlot1.Name = "labelSlot1";
            // 
            // labelNominalPower
            // 
            resources.ApplyResources(this.labelNominalPower, "labelNominalPower");
            this.labelNominalPower.BackColor = System.Drawing.Color.PowderBlue;
            this.labelNominalPower.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelNominalPower.MinimumSize = new System.Drawing.Size(120, 20);
            this.labelNominalPower.Name = "labelNominalPower";
            // 
            // labelVoltage
            // 
            resources.ApplyResources(this.labelVoltage, "labelVoltage");
            this.labelVoltage.BackColor = System.Drawing.Color.LightBlue;
            this.labelVoltage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelVoltage.MinimumSize = new System.Drawing.Size(120, 20);
            this.labelVoltage.Name = "labelVoltage";
            // 
            // comboBoxReference
            // 
            this.comboBoxReference.DisplayMember = "Reference";
            this.comboBoxReference.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReference.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxReference, "comboBoxReference");
            this.comboBoxReference.MinimumSize = new System.Drawing.Size(120, 0);
            this.comboBoxReference.Name = "comboBoxReference";
            this.comboBoxReference.Tag = "";
            this.comboBoxReference.SelectionChangeCommitted += new System.EventHandler(this.Referece_Filter);
            // 
            // labelReference
            // 
            resources.ApplyResources(this.labelReference, "labelReference");
            this.labelReference.BackColor = System.Drawing.Color.LightSkyBlue;
            this.labelReference.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelReference.MinimumSize = new System.Drawing.Size(120, 20);
            this.labelReference.Name = "labelReference";
            // 
            // labelInformation
            // 
            resources.ApplyResources(this.labelInformation, "labelInformation");
            this.labelInformation.Name = "labelInformation";
            // 
            // ATV61TopologyPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBoxDrive);
            this.Controls.Add(this.labelInformation);
            this.Name = "ATV61TopologyPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.Tag = "HHID=DTMHelp::IDH_EDIT_TOPOLOGY;";
            this.Controls.SetChildIndex(this.labelInformation, 0);
            this.Controls.SetChildIndex(this.groupBoxDrive, 0);
            this.Controls.SetChildIndex(this.panelTopologyActions, 0);
            this.panelTopologyActions.ResumeLayout(false);
            this.groupBoxDrive.ResumeLayout(false);
            this.groupBoxDrive.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxFirmwareVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxPowerNotifier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxVoltageNotifier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxReferenceNotifier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopologyPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Designer-created controls. CheckForPartialFactorySetting and Referece_Filter tell the
        /// combos apart by the Name values set in InitializeComponent.
        /// </summary>
        private GroupBox groupBoxDrive;
        private Label labelVersion;
        private ComboBox comboBoxEncoderSlot;
        private ComboBox comboBoxSlot2;
        private ComboBox comboBoxSlot1;
        private ComboBox comboBoxVersion;
        private Label labelEncoderSlot;
        private Label labelSlot2;
        private Label labelSlot1;
        private Label labelNominalPower;
        private Label labelVoltage;
        private ComboBox comboBoxReference;
        private Label labelReference;
        private PictureBox TopologyPicture;
        private Label labelInformation;
        private ComboBox cmbPower;
        private ComboBox cmbVoltage;
        private PictureBox picBoxReferenceNotifier;
        private PictureBox picBoxVoltageNotifier;
        private PictureBox picBoxPowerNotifier;
        private PictureBox picBoxFirmwareVersion;
        private TextBox textBoxDeviceName;
        private Label labelDeviceName;
    }
}
