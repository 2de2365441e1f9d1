// Stand-in for the host frame application's widget library: the designer's PS* property models
// and the button and user control bases that carry them. They hold the designer's values only.
using System.Windows.Forms;
using GUILibraryInterfaces.Common.PropertyModel;

namespace GUILibraryInterfaces.Common.PropertyModel
{
    public enum OperationValue
    {
        NONE
    }

    public class PSProperty
    {
        public string AttributeName { get; set; }
        public string AttributeType { get; set; }
        public OperationValue Operation { get; set; }
    }
}

namespace GUILibraryInterfaces.Common
{
    public enum ActionType
    {
        REQUEST
    }

    public class PSEvent
    {
        public ActionType ActionType { get; set; }
        public string SynchronousServiceId { get; set; }
    }

    public class PSUserControl : UserControl
    {
        private readonly PSProperty psBackColor = new PSProperty();
        private readonly PSProperty psVisible = new PSProperty();
        private readonly PSProperty psWidgetIdentifer = new PSProperty();

        public PSProperty PSBackColor { get { return psBackColor; } }
        public PSProperty PSVisible { get { return psVisible; } }
        public PSProperty PSWidgetIdentifer { get { return psWidgetIdentifer; } }
    }
}

namespace GUILibraryInterfaces.BasicControls
{
    public class PSButton : Button
    {
        private readonly GUILibraryInterfaces.Common.PSEvent evtClick = new GUILibraryInterfaces.Common.PSEvent();
        private readonly PSProperty psBitmap = new PSProperty();
        private readonly PSProperty psEnabled = new PSProperty();
        private readonly PSProperty psLabel = new PSProperty();
        private readonly PSProperty psToolTip = new PSProperty();
        private readonly PSProperty psVisible = new PSProperty();

        public GUILibraryInterfaces.Common.PSEvent EVTClick { get { return evtClick; } }
        public PSProperty PSBitmap { get { return psBitmap; } }
        public PSProperty PSEnabled { get { return psEnabled; } }
        public PSProperty PSLabel { get { return psLabel; } }
        public PSProperty PSToolTip { get { return psToolTip; } }
        public PSProperty PSVisible { get { return psVisible; } }
    }
}
