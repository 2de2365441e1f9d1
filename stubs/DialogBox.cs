// Stand-in for the host frame application's dialog box base and its function manager, which shows
// a dialog class by name in a modal window and returns the dialog's Result.
using System;
using System.Reflection;
using System.Windows.Forms;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.DialogBox;

namespace GUILibraryInterfaces.DialogBox
{
    public class PSDialogBoxGeneric : PSUserControl
    {
        public bool ShowTitleBar { get; set; }

        public object Result { get; set; }

        public virtual void BuildLayout(string context)
        {
        }

        public virtual void SetUserData(params object[] userData)
        {
        }

        public void CloseDialogBox()
        {
            Form window = FindForm();
            if (window != null)
            {
                window.Close();
            }
        }
    }
}

namespace DD.FM.Architecture
{
    public class FunctionsManagerBrick
    {
        /// <summary>
        /// Shows the PSDialogBoxGeneric class of that name modally; the window closes only through
        /// the dialog's own CloseDialogBox.
        /// </summary>
        public object[] DisplayComplexDialogBox(string name, object[] userData)
        {
            PSDialogBoxGeneric dialog = (PSDialogBoxGeneric)Activator.CreateInstance(FindDialogType(name));
            dialog.BuildLayout(null);
            dialog.SetUserData(userData);
            dialog.Result = new object[1];
            using (Form window = new Form())
            {
                window.Text = name;
                window.FormBorderStyle = dialog.ShowTitleBar ? FormBorderStyle.FixedDialog : FormBorderStyle.None;
                window.ControlBox = false;
                window.StartPosition = FormStartPosition.CenterScreen;
                window.ClientSize = dialog.Size;
                window.Controls.Add(dialog);
                window.ShowDialog();
            }
            return (object[])dialog.Result;
        }

        private static Type FindDialogType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && type.Name == name && typeof(PSDialogBoxGeneric).IsAssignableFrom(type))
                    {
                        return type;
                    }
                }
            }
            throw new TypeLoadException("No dialog box " + name);
        }
    }
}
