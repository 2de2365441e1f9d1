/*
 * A modal OK/Cancel warning dialog built on PSDialogBoxGeneric, with an exclamation image and a
 * bold message label. The static ShowModal looks up the domain's function-manager brick and has it
 * display the dialog by name, passing userData along. SetUserData puts the message into the label.
 * Each button writes a ModalResult code into slot 0 of Result and then closes the dialog.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GUILibraryInterfaces.DialogBox;
using ArchitectureLayer.Architecture;
using System;

namespace ATV61TopologyPanel
{
    public class PartialFactorySettingSafetyWarning : PSDialogBoxGeneric
    {
        /// <summary>
        /// Formatted with kernel.DomainId to build the element path of the function-manager brick.
        /// </summary>
        private const string cFunctionManagerBrickPath = "{0}#FunctionModule#FunctionModule.DD.UserFunctions";
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.PictureBox pictureBoxExclam;
        private System.Windows.Forms.Label confirmationLabel;

        public PartialFactorySettingSafetyWarning()
        {
            InitializeComponent();

            ShowTitleBar = true;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PartialFactorySettingSafetyWarning));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.pictureBoxExclam = new System.Windows.Forms.PictureBox();
            this.confirmationLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExclam)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(192, 89);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOk.Location = new System.Drawing.Point(98, 89);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 18;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // pictureBoxExclam
            // 
            this.pictureBoxExclam.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxExclam.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxExclam.Image")));
            this.pictureBoxExclam.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxExclam.InitialImage = null;
            this.pictureBoxExclam.Location = new System.Drawing.Point(9, 9);
            this.pictureBoxExclam.Name = "pictureBoxExclam";
            this.pictureBoxExclam.Size = new System.Drawing.Size(50, 45);
            this.pictureBoxExclam.TabIndex = 16;
            this.pictureBoxExclam.TabStop = false;
            // 
            // confirmationLabel
            // 
            this.confirmationLabel.BackColor = System.Drawing.SystemColors.Control;
            this.confirmationLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.confirmationLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.confirmationLabel.Location = new System.Drawing.Point(69, 9);
            this.confirmationLabel.Name = "confirmationLabel";
            this.confirmationLabel.Size = new System.Drawing.Size(254, 63);
            this.confirmationLabel.TabIndex = 17;
            this.confirmationLabel.Text = "DT_???";
            // 
            // PartialFactorySettingSafetyWarning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.pictureBoxExclam);
            this.Controls.Add(this.confirmationLabel);
            this.Name = "PartialFactorySettingSafetyWarning";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(0));
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(0));
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(0));
            this.Size = new System.Drawing.Size(336, 125);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExclam)).EndInit();
            this.ResumeLayout(false);

        }

        public override void BuildLayout(string context) 
        {
            base.BuildLayout(context);
        }

        public enum ModalResult
        {
            mrCancel = 0,
            mrOk = 1,
            mrNone = 2,
            mrError = 3
        }

        /// <summary>
        /// Returns mrNone when the kernel is null, no brick is found at the path, or the returned
        /// array is null or empty. Any exception gives mrError. Otherwise element 0 is cast to
        /// ModalResult, so a stored 1 becomes mrOk.
        /// </summary>
        public static ModalResult ShowModal(IKernel kernel, params object[] userData)
        {
            ModalResult res = ModalResult.mrNone;

            try
            {
                if(kernel!=null)
                {
                    DD.FM.Architecture.FunctionsManagerBrick functionManagerBrick = kernel.ElementsProvider.GetElement<DD.FM.Architecture.FunctionsManagerBrick>(string.Format(cFunctionManagerBrickPath, kernel.DomainId));
                    if(functionManagerBrick!=null)
                    {
                        object[] result = functionManagerBrick.DisplayComplexDialogBox("PartialFactorySettingSafetyWarning", userData);
                        
                        if (result != null && result.Length > 0)
                        {
                            res = (ModalResult)result[0];
                        }
                    }
                }
            }
            catch (Exception )
            {
                res = ModalResult.mrError;
            }

            return res;
        }

        public override void SetUserData(params object[] userData)
        {
            base.SetUserData(userData);
            // The first user-data item must be an IList<string>. The label text changes only when
            // that list holds exactly one string.
            IList<string> arg = userData[0] as IList<string>;

            if (arg.Count == 1)
            {
                confirmationLabel.Text = arg[0];
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            ((object[])Result)[0] =(int) ModalResult.mrOk;
            CloseDialogBox();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ((object[])Result)[0] = (int)ModalResult.mrCancel;
            CloseDialogBox();
        }
    } //Class end
}
