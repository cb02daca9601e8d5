namespace LANNOLOR.Math.Expression.UI
{
  partial class EditConditionForm
  {
    private System.ComponentModel.IContainer components = null;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditConditionForm));
      this.groupBoxCondition = new System.Windows.Forms.GroupBox();
      this.label1 = new System.Windows.Forms.Label();
      this.comboBoxFunction = new System.Windows.Forms.ComboBox();
      this.richTextBoxCondition = new System.Windows.Forms.RichTextBox();
      this.listBoxErrors = new System.Windows.Forms.ListBox();
      this.labelFunction = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.comboBoxConnector = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.comboBoxOperator = new System.Windows.Forms.ComboBox();
      this.btnNewSensor = new System.Windows.Forms.Button();
      this.comboBoxSensor = new System.Windows.Forms.ComboBox();
      this.labelSensor = new System.Windows.Forms.Label();
      this.btnValidate = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.groupBoxCondition.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxCondition
      // 
      resources.ApplyResources(this.groupBoxCondition, "groupBoxCondition");
      this.groupBoxCondition.Controls.Add(this.label1);
      this.groupBoxCondition.Controls.Add(this.comboBoxFunction);
      this.groupBoxCondition.Controls.Add(this.richTextBoxCondition);
      this.groupBoxCondition.Controls.Add(this.listBoxErrors);
      this.groupBoxCondition.Controls.Add(this.labelFunction);
      this.groupBoxCondition.Controls.Add(this.label4);
      this.groupBoxCondition.Controls.Add(this.comboBoxConnector);
      this.groupBoxCondition.Controls.Add(this.label3);
      this.groupBoxCondition.Controls.Add(this.comboBoxOperator);
      this.groupBoxCondition.Controls.Add(this.btnNewSensor);
      this.groupBoxCondition.Controls.Add(this.comboBoxSensor);
      this.groupBoxCondition.Controls.Add(this.labelSensor);
      this.groupBoxCondition.Name = "groupBoxCondition";
      this.groupBoxCondition.TabStop = false;
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // comboBoxFunction
      // 
      this.comboBoxFunction.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.comboBoxFunction.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.comboBoxFunction.FormattingEnabled = true;
      resources.ApplyResources(this.comboBoxFunction, "comboBoxFunction");
      this.comboBoxFunction.Name = "comboBoxFunction";
      this.comboBoxFunction.SelectedIndexChanged += new System.EventHandler(this.comboBoxFunction_SelectedIndexChanged);
      this.comboBoxFunction.MouseClick += new System.Windows.Forms.MouseEventHandler(this.comboBox_MouseClick);
      // 
      // richTextBoxCondition
      // 
      resources.ApplyResources(this.richTextBoxCondition, "richTextBoxCondition");
      this.richTextBoxCondition.Name = "richTextBoxCondition";
      this.richTextBoxCondition.TextChanged += new System.EventHandler(this.richTextBoxCondition_TextChanged);
      // 
      // listBoxErrors
      // 
      resources.ApplyResources(this.listBoxErrors, "listBoxErrors");
      this.listBoxErrors.FormattingEnabled = true;
      this.listBoxErrors.Name = "listBoxErrors";
      // 
      // labelFunction
      // 
      resources.ApplyResources(this.labelFunction, "labelFunction");
      this.labelFunction.Name = "labelFunction";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // comboBoxConnector
      // 
      this.comboBoxConnector.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.comboBoxConnector.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.comboBoxConnector.FormattingEnabled = true;
      resources.ApplyResources(this.comboBoxConnector, "comboBoxConnector");
      this.comboBoxConnector.Name = "comboBoxConnector";
      this.comboBoxConnector.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
      this.comboBoxConnector.MouseClick += new System.Windows.Forms.MouseEventHandler(this.comboBox_MouseClick);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // comboBoxOperator
      // 
      this.comboBoxOperator.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.comboBoxOperator.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.comboBoxOperator.FormattingEnabled = true;
      this.comboBoxOperator.Items.AddRange(new object[] {
            resources.GetString("comboBoxOperator.Items"),
            resources.GetString("comboBoxOperator.Items1"),
            resources.GetString("comboBoxOperator.Items2"),
            resources.GetString("comboBoxOperator.Items3")});
      resources.ApplyResources(this.comboBoxOperator, "comboBoxOperator");
      this.comboBoxOperator.Name = "comboBoxOperator";
      this.comboBoxOperator.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
      this.comboBoxOperator.MouseClick += new System.Windows.Forms.MouseEventHandler(this.comboBox_MouseClick);
      // 
      // btnNewSensor
      // 
      resources.ApplyResources(this.btnNewSensor, "btnNewSensor");
      this.btnNewSensor.Name = "btnNewSensor";
      this.btnNewSensor.UseVisualStyleBackColor = true;
      this.btnNewSensor.Click += new System.EventHandler(this.btnNewSensor_Click);
      // 
      // comboBoxSensor
      // 
      this.comboBoxSensor.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.comboBoxSensor.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      resources.ApplyResources(this.comboBoxSensor, "comboBoxSensor");
      this.comboBoxSensor.Name = "comboBoxSensor";
      this.comboBoxSensor.SelectedIndexChanged += new System.EventHandler(this.comboBoxSensor_SelectedIndexChanged);
      this.comboBoxSensor.MouseClick += new System.Windows.Forms.MouseEventHandler(this.comboBox_MouseClick);
      // 
      // labelSensor
      // 
      resources.ApplyResources(this.labelSensor, "labelSensor");
      this.labelSensor.Name = "labelSensor";
      // 
      // btnValidate
      // 
      resources.ApplyResources(this.btnValidate, "btnValidate");
      this.btnValidate.Name = "btnValidate";
      this.btnValidate.UseVisualStyleBackColor = true;
      this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // EditConditionForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnValidate);
      this.Controls.Add(this.groupBoxCondition);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "EditConditionForm";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EditConditionForm_FormClosed);
      this.groupBoxCondition.ResumeLayout(false);
      this.groupBoxCondition.PerformLayout();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.GroupBox groupBoxCondition;
    private System.Windows.Forms.ComboBox comboBoxSensor;
    private System.Windows.Forms.Label labelSensor;
    private System.Windows.Forms.Button btnNewSensor;
    private System.Windows.Forms.Label labelFunction;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ComboBox comboBoxConnector;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ComboBox comboBoxOperator;
    private System.Windows.Forms.Button btnValidate;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.ListBox listBoxErrors;
    private System.Windows.Forms.RichTextBox richTextBoxCondition;
    private System.Windows.Forms.ComboBox comboBoxFunction;
    private System.Windows.Forms.Label label1;
  }
}
