// Stand-in for the host frame application's topology panel base and its linker: the kernel, the
// edition mode, the Help/Cancel/OK buttons and the links between panel controls and model paths.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using GUIDeviceLibrary.TopologyPanel.TopologyControls;
using GUILibraryInterfaces.BasicControls;
using GUILibraryInterfaces.Common;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;

namespace GUIDeviceLibrary.TopologyPanel.TopologyControls
{
    public static class TopologyControl
    {
        public enum TopologyEditionMode
        {
            CREATE,
            MODIFY
        }
    }
}

namespace GUIDeviceLibrary.TopologyPanel
{
    public class TopologyPanel : PSUserControl
    {
        private const string OK_STATE_PATH = "MDL#Environment|CFG#ApplicativeStates|PRM#Topology_OK_Button_State|ATB#value";
        public IKernel kernel;
        protected TopologyControl.TopologyEditionMode currentTopologyMode;
        protected Panel panelTopologyActions = new Panel();
        protected PSButton psButtonHelp = new PSButton();
        protected PSButton psButtonCancel = new PSButton();
        protected PSButton psButtonOK = new PSButton();
        private ModelAttribute okState;

        public TopologyPanel()
        {
            panelTopologyActions.Name = "panelTopologyActions";
            psButtonHelp.Name = "psButtonHelp";
            psButtonCancel.Name = "psButtonCancel";
            psButtonOK.Name = "psButtonOK";
            panelTopologyActions.Controls.Add(psButtonHelp);
            panelTopologyActions.Controls.Add(psButtonCancel);
            panelTopologyActions.Controls.Add(psButtonOK);
            Controls.Add(panelTopologyActions);
            psButtonOK.Click += (sender, e) => ClickingButtonOK();
            psButtonCancel.Click += (sender, e) => CloseHostWindow(DialogResult.Cancel);
        }

        public TopologyControl.TopologyEditionMode EditionMode
        {
            get { return currentTopologyMode; }
            set { currentTopologyMode = value; }
        }

        public global::Linker.DataLinker Linker { get; private set; }

        /// <summary>
        /// Creates the linker and makes the OK button follow the environment's OK state.
        /// </summary>
        public virtual void BuildLayout(string context)
        {
            Linker = new global::Linker.DataLinker(kernel, NotificationLinkedDataHasChanged);
            foreach (ParametersManagerBrick brick in kernel.ElementsProvider.GetElements<ParametersManagerBrick>())
            {
                okState = brick.Find(OK_STATE_PATH) ?? okState;
            }
            if (okState != null)
            {
                okState.Listen(psButtonOK, value => psButtonOK.Enabled = Convert.ToBoolean(value));
                psButtonOK.Enabled = Convert.ToBoolean(okState.AsObject());
            }
        }

        public virtual void DestroyLayout()
        {
            if (okState != null)
            {
                okState.StopListening(psButtonOK);
            }
        }

        public virtual void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
        }

        protected virtual void ClickingButtonOK()
        {
            CloseHostWindow(DialogResult.OK);
        }

        protected void ShowHelp(string helpId)
        {
            Console.WriteLine("Help: " + helpId);
        }

        private void CloseHostWindow(DialogResult result)
        {
            Form window = FindForm();
            if (window != null)
            {
                window.DialogResult = result;
                window.Close();
            }
        }
    }
}

namespace Linker
{
    /// <summary>
    /// Links an id to a model path: the panel is told the attribute's value at once and on every
    /// change that the link itself did not make.
    /// </summary>
    public class DataLinker
    {
        private readonly IKernel kernel;
        private readonly Action<object, object> notify;
        private readonly Dictionary<object, ModelAttribute> links = new Dictionary<object, ModelAttribute>();

        public DataLinker(IKernel kernel, Action<object, object> notify)
        {
            this.kernel = kernel;
            this.notify = notify;
        }

        public void RegisterLink(object id, string path)
        {
            ModelAttribute attribute = (ModelAttribute)ElementPath.GetExistingAttribute(path, kernel);
            links[id] = attribute;
            attribute.Listen(id, value => notify(id, value));
            notify(id, attribute.AsObject());
        }

        public void ChangeModelData<T>(object id, T value)
        {
            ModelAttribute attribute;
            if (links.TryGetValue(id, out attribute))
            {
                attribute.ChangeFrom(id, value);
            }
        }

        public void UnRegisterLink(object id)
        {
            ModelAttribute attribute;
            if (links.TryGetValue(id, out attribute))
            {
                attribute.StopListening(id);
                links.Remove(id);
            }
        }
    }
}
