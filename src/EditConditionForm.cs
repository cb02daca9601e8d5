using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using LANNOLOR.Mike1D.ControlModule;


namespace LANNOLOR.Math.Expression.UI
{
  public partial class EditConditionForm : Form
  {
    private static ExpressionFactory factory = new ExpressionFactory();
    private static LANNOLOR.Mike1D.ControlModule.ControlUserFunctionFactory userfuncFactory = new ControlUserFunctionFactory();

    public System.Type ExpressionType { get; set; }

    private List<string> sensors = new List<string>();
    private System.Windows.Forms.ToolTip toolTip = new ToolTip();
    private DateTime dtCmbLastClick = DateTime.MinValue;

    private Dictionary<string, string> connectorDic = new Dictionary<string, string>
      {
        {"&&","AND(&&)"},
        {"||","OR(||)"}
      };

    public bool UseConnectors
    {
      get { return m_UseConnectors; }
      set { 
        m_UseConnectors = value;
        this.label4.Enabled = value;
        this.comboBoxConnector.Enabled = value;
      }
    }
    private bool hasRedText;
    public string Condition
    {
      get { return richTextBoxCondition.Text; }
      set { richTextBoxCondition.Text = value; }
    }

    private bool m_UseConnectors;

    public event EventHandler NewButtonClicked;
    public List<string> SensorList
    {
      set
      {
        // The handler is detached while the data source changes, because binding selects the first
        // item, and that would insert it into the condition text.
        this.comboBoxSensor.SelectedIndexChanged -= new System.EventHandler(this.comboBoxSensor_SelectedIndexChanged);
        this.comboBoxSensor.DataSource = value;
        this.comboBoxSensor.SelectedIndexChanged += new System.EventHandler(this.comboBoxSensor_SelectedIndexChanged);
        this.sensors = value;
      }
    }

    private List<IUserFunctionFactory> _userFunctionFactories = new List<IUserFunctionFactory>();
    private List<KeyValuePair<FunctionInfo, string>> _funcInfo2NamePairList = new List<KeyValuePair<FunctionInfo, string>>();
    private List<KeyValuePair<FunctionInfo, string>> _varInfo2NamePairList = new List<KeyValuePair<FunctionInfo, string>>();
    public EditConditionForm(List<string> lstSensor, string strCondition, System.Type expressionType, bool hasNewButtion = false)
    {
        InitializeComponent();

        SensorList = lstSensor;
        btnNewSensor.Visible = hasNewButtion;
        richTextBoxCondition.Text = strCondition;
        richTextBoxCondition.SelectionStart = 0;
        ExpressionType = expressionType;
        hasRedText = false;

        foreach (var funInfo in ControlUserFunctionFactory.BuildInFunctions)
        {
            _funcInfo2NamePairList.Add(new KeyValuePair<FunctionInfo, string>(funInfo, GetFunNameWithArgs(funInfo)));
            // Built-in entries with null Arguments are plain variables, not functions. They are
            // kept in a second list so ValidateExpression can declare them.
            if (funInfo.Arguments == null)
                _varInfo2NamePairList.Add(new KeyValuePair<FunctionInfo, string>(funInfo, GetFunNameWithArgs(funInfo)));
        }
        _userFunctionFactories.Add(new ControlUserFunctionFactory());

        foreach (var funInfo in ExpressionFactory.BuildInFunctions)
        {
            _funcInfo2NamePairList.Add(new KeyValuePair<FunctionInfo, string>(funInfo, GetFunNameWithArgs(funInfo)));
        }

        // The handler is detached for the same reason as the sensor list. The designer also
        // attaches it, so this removes that one and adds it back once.
        this.comboBoxFunction.SelectedIndexChanged -= new System.EventHandler(this.comboBoxFunction_SelectedIndexChanged);
        this.comboBoxFunction.DataSource = _funcInfo2NamePairList;
        this.comboBoxFunction.DisplayMember = "Value";
        this.comboBoxFunction.ValueMember = "Key";
        this.comboBoxFunction.DrawMode = DrawMode.OwnerDrawFixed;
        this.comboBoxFunction.DrawItem += comboBoxFunction_DrawItem;
        this.comboBoxFunction.DropDownClosed += comboBox_DropDownClosed;
        // A key press closes an open drop-down, so the selected item is not left with its tooltip
        // hanging.
        this.comboBoxFunction.KeyDown += (sender, e) =>
            {
                if (comboBoxFunction.DroppedDown)
                {
                    comboBoxFunction.DroppedDown = false;
                    comboBoxFunction.Refresh();
                }
            };
        this.comboBoxFunction.SelectedIndexChanged += new System.EventHandler(this.comboBoxFunction_SelectedIndexChanged);
       

        this.comboBoxConnector.SelectedIndexChanged -= new System.EventHandler(this.comboBox_SelectedIndexChanged);
        this.comboBoxConnector.DataSource = connectorDic.ToList();
        this.comboBoxConnector.DisplayMember = "Value";
        this.comboBoxConnector.ValueMember = "Key";
        this.comboBoxConnector.DrawMode = DrawMode.OwnerDrawFixed;
        this.comboBoxConnector.DrawItem += comboBoxConnector_DrawItem;
        this.comboBoxConnector.DropDownClosed += comboBox_DropDownClosed;
        this.comboBoxConnector.KeyDown += (sender, e) =>
        {
          if (comboBoxConnector.DroppedDown)
          {
            comboBoxConnector.DroppedDown = false;
            comboBoxConnector.Refresh();
          }
        };
        this.comboBoxConnector.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
    }

    public EditConditionForm(string formCaption, string conditionCaption, List<string> lstSensor, string strCondition, System.Type expressionType) : this(lstSensor, strCondition, expressionType, false) 
    {
        this.Text = formCaption;
        this.labelSensor.Text = conditionCaption;
    }

    private void comboBoxFunction_DrawItem(object sender, DrawItemEventArgs e)
    {
      // Drawing is called with index -1 when nothing is selected.
      if (e.Index < 0) return; // if this line is missing, it gives error if an item from the list is selected in design mode

      var cbox_item = (KeyValuePair<FunctionInfo, string>)comboBoxFunction.Items[e.Index];

      string itemDescription = cbox_item.Key.Description;
      string itemText = cbox_item.Value;

      e.DrawBackground();

      using (SolidBrush br = new SolidBrush(e.ForeColor))
        e.Graphics.DrawString(itemText, e.Font, br, e.Bounds);

      // The description of the highlighted item is shown as a tooltip beside it while the list is
      // open.
      if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
        toolTip.Show(itemDescription, comboBoxFunction, e.Bounds.Right, e.Bounds.Bottom);

      e.DrawFocusRectangle();
    }

    private void comboBoxConnector_DrawItem(object sender, DrawItemEventArgs e)
    {
      if (e.Index < 0) return; // if this line is missing, it gives error if an item from the list is selected in design mode

      var cbox_item = (KeyValuePair<string, string>)comboBoxConnector.Items[e.Index];

      string itemText = cbox_item.Value;

      e.DrawBackground();

      using (SolidBrush br = new SolidBrush(e.ForeColor))
        e.Graphics.DrawString(itemText, e.Font, br, e.Bounds);

      if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
        toolTip.Show(itemText, comboBoxConnector, e.Bounds.Right, e.Bounds.Bottom);

      e.DrawFocusRectangle();
    }


    /// <summary>
    /// Hides the item tooltip shown while drawing, so it does not stay after the list closes.
    /// </summary>
    private void comboBox_DropDownClosed(object sender, EventArgs e)
    {
      toolTip.Hide((Control)sender);
    }
    private string GetFunNameWithArgs(FunctionInfo funInfo)
    {
      var strName=string.Empty;
      if (string.IsNullOrWhiteSpace(funInfo.Arguments))
        strName = funInfo.Name;
      else
      strName = funInfo.Name + " (" + funInfo.Arguments + ")";
      return strName;
    }

    public void ResisterUserFactory(IUserFunctionFactory userFactory, FunctionInfo[] funInfos)
    {
      // A factory registered twice is added once, but its functions are appended again on each
      // call.
      if (!_userFunctionFactories.Contains(userFactory))
        _userFunctionFactories.Add(userFactory);

      foreach (var funInfo in funInfos)
      {
        var strName = GetFunNameWithArgs(funInfo);
        _funcInfo2NamePairList.Add(new KeyValuePair<FunctionInfo, string>(funInfo, strName));
      }
      // The data source is set to null first so the combo rebinds to the same list instance and
      // shows the added items. DisplayMember and ValueMember are then set again.
      this.comboBoxFunction.SelectedIndexChanged -= new System.EventHandler(this.comboBoxFunction_SelectedIndexChanged);
      this.comboBoxFunction.DataSource = null;
      this.comboBoxFunction.DataSource = _funcInfo2NamePairList;
      comboBoxFunction.DisplayMember = "Value";
      comboBoxFunction.ValueMember = "Key";
      this.comboBoxFunction.SelectedIndexChanged += new System.EventHandler(this.comboBoxFunction_SelectedIndexChanged);
      this.comboBoxFunction.Refresh();
    }

    public void UnResisterUserFactory(IUserFunctionFactory userFactory, FunctionInfo[] funInfos)
    {
      if (_userFunctionFactories.Contains(userFactory))
        _userFunctionFactories.Remove(userFactory);
      foreach (var funInfo in funInfos)
      {
        // Entries are matched by the ToString text of the FunctionInfo, not by reference, so the
        // caller may pass new instances.
        var keyValuePair = _funcInfo2NamePairList.Find(item => item.Key.ToString() == funInfo.ToString());
        if (keyValuePair.Value != null)
          _funcInfo2NamePairList.Remove(keyValuePair);
      }
       // The list is rebound the same way as in ResisterUserFactory so the removed items
       // disappear.
      this.comboBoxFunction.SelectedIndexChanged -= new System.EventHandler(this.comboBoxFunction_SelectedIndexChanged);
       this.comboBoxFunction.DataSource = null;
      this.comboBoxFunction.DataSource =_funcInfo2NamePairList;
      comboBoxFunction.DisplayMember = "Value";
      comboBoxFunction.ValueMember = "Key";
      this.comboBoxFunction.SelectedIndexChanged += new System.EventHandler(this.comboBoxFunction_SelectedIndexChanged);
      this.comboBoxFunction.Refresh();
    }

    private void btnNewSensor_Click(object sender, EventArgs e)
    {
      // The dialog owner is expected to subscribe when the new-sensor button is shown.
      NewButtonClicked(sender, e);
    }

    private void comboBoxSensor_SelectedIndexChanged(object sender, EventArgs e)
    {
      string strText = $" [{comboBoxSensor.SelectedItem}] ";
      richTextBoxCondition.SelectedText = strText;
      richTextBoxCondition.Focus();
    }

    private void comboBoxFunction_SelectedIndexChanged(object sender, EventArgs e)
    {
      string strText = string.Empty;

      var currFun = comboBoxFunction.SelectedValue as FunctionInfo;
      if (currFun == null) return;
      toolTip.SetToolTip(comboBoxFunction, currFun.Description);

      // A null Arguments value means a variable and is inserted without parentheses. An empty
      // string means a function with no arguments.
      if (currFun.Arguments == null)
      {
        strText = $" {currFun.Name} ";
        richTextBoxCondition.SelectedText = strText;
      }
      else if (string.IsNullOrEmpty(currFun.Arguments))
      {
        strText = $" {currFun.Name} () ";
        richTextBoxCondition.SelectedText = strText;
      }
      else if(!currFun.Arguments.Contains(","))
      {
        strText = $" {currFun.Name} () ";
        var selectIndex = this.richTextBoxCondition.SelectionStart;
        richTextBoxCondition.SelectedText = strText;
        // The caret is placed just inside the inserted parentheses.
        richTextBoxCondition.SelectionStart = selectIndex + strText.IndexOf('(') + 1;
      }
      else
      {
        var keywords = currFun.Arguments;
        // Every argument name is replaced by a space, so only the separators stay as a template.
        // Example: "a,b" becomes " , ". Longer names go first, so a name inside another is not split.
        var argumentNames = keywords.Split(new char[] {',', '[', ']'});
        foreach (var argumentName in argumentNames.OrderByDescending(part => part.Length))
        {
          if (string.IsNullOrEmpty(argumentName))
            continue;
          keywords = keywords.Replace(argumentName, " ");
        }
        strText = $"{currFun.Name} ({keywords})";
        var selectIndex = this.richTextBoxCondition.SelectionStart;
        richTextBoxCondition.SelectedText = strText;
        richTextBoxCondition.SelectionStart = selectIndex + strText.IndexOf('(') + 1;
    }
      richTextBoxCondition.Focus();
    }

    private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      var cb = sender as ComboBox;
      // Index -1 occurs while a data source is rebound, and nothing is inserted then.
      if (cb.SelectedIndex == -1) return;
      string strText = $" {cb.SelectedValue ?? cb.SelectedItem} ";
      if (cb == comboBoxConnector)
        toolTip.SetToolTip(comboBoxConnector, connectorDic[cb.SelectedValue.ToString()]);
      richTextBoxCondition.SelectedText = strText;
      richTextBoxCondition.Focus();
    }



    private void btnValidate_Click(object sender, EventArgs e)
    {
      // All text is reset to black before validating, so only marks from this run stay red.
      richTextBoxCondition.SelectAll();
      richTextBoxCondition.SelectionColor = Color.Black;

      var messages = ValidateExpression(richTextBoxCondition.Text, ExpressionType);
      listBoxErrors.Items.Clear();
      if (messages != null)
      {
        string[] sTexts = richTextBoxCondition.Text.Split(new char[] {'\n'});
        foreach (var message in messages)
        {
          // Messages with no position (-1, -1) are listed as plain text and nothing is colored.
          if ((message.StartLine == -1) && (message.StartChar == -1))
            listBoxErrors.Items.Add(message.Message);
          else
          {
            listBoxErrors.Items.Add(message.ToString());
            var start = GetIndexFromPosition(sTexts, message.StartLine, message.StartChar);
            var end = GetIndexFromPosition(sTexts, message.EndLine, message.EndChar);
            if (start != -1 && end != -1)
            {
              // The end position is inclusive, hence the +1 on the length.
              richTextBoxCondition.Select(start, end - start + 1);
              richTextBoxCondition.SelectionColor = Color.Red;
              hasRedText = true;
            }
          }
        }
      }
      else
      {
        listBoxErrors.Items.Add("No error is found");
      }
    }

    /// <summary>
    /// All sensors are declared as double variables, together with the built-in variables and the
    /// registered user function factories, before compiling against returnType. The caller treats
    /// null as no errors.
    /// </summary>
    public IList<ExpressionError> ValidateExpression(string expressionString, System.Type returnType)
    {
      var factory = new ExpressionFactory();
      var expression = new MathExpression(expressionString);

      if (_userFunctionFactories != null)
      {
        foreach (var userFactory in _userFunctionFactories)
          expression.AddUserFunctionFactory(userFactory);
      }

      if (sensors != null)
      {
        foreach (var sensor in sensors)
        {
          var variable = factory.CreateVariable<double>(sensor);
          expression.AddVariable(variable);
        }
      }

      if (_varInfo2NamePairList != null)
      {
        foreach (var keyValuePair in _varInfo2NamePairList)
        {
          var retType = keyValuePair.Key.ReturnType;
          // A missing return type is treated as double. Only DateTime gets its own variable type.
          if (retType == null || retType == typeof(Double))
          {
            var variable = factory.CreateVariable<double>(keyValuePair.Value);
            expression.AddVariable(variable);
            continue;
        }
          if (retType == typeof(DateTime))
           expression.AddVariable(factory.CreateVariable<DateTime>(keyValuePair.Value));
          else
         {
           var variable = factory.CreateVariable<double>(keyValuePair.Value);
           expression.AddVariable(variable);
          }
        }
      }
      return expression.Compile(returnType);
    }

    private int GetIndexFromPosition(string[] sTexts, int lineNum, int charNum)
    {
      // Returns -1 when the line or char lies beyond the text, so the caller skips coloring that
      // message. A line number of 0 or less is not checked here.
      if (lineNum > sTexts.Length || charNum > sTexts[lineNum - 1].Length)
        return -1;
      int index = 0;
      for (int i = 0; i < lineNum - 1; i++)
      {
        index += sTexts[i].Length;
      }
      // Each line was split on '\n' and lost its newline, so one character per earlier line is
      // added back. Example: line 3, char 2 with earlier lengths 4 and 6 gives 4 + 6 + 2 + 2 = 14.
      // Positions are 1-based for lines and used unchanged as offsets for chars.
      index += charNum + lineNum - 1;
      return index;
    }

    private static void AddVariables(MathExpression expression, IEnumerable<string> sensors)
    {
      foreach (var sensor in sensors)
      {
        var variable = factory.CreateVariable<double>(sensor);
        expression.AddVariable(variable);
      }
    }

    private void comboBox_MouseClick(object sender, MouseEventArgs e)
    {
      // A second click within 200 ms inserts the selected item again, because reselecting the same
      // item does not raise SelectedIndexChanged.
      if ((DateTime.Now - dtCmbLastClick) < new TimeSpan(0, 0, 0, 0, 200))
      {
        if (sender == comboBoxSensor)
          comboBoxSensor_SelectedIndexChanged(sender, e);
        else if (sender == comboBoxFunction)
          comboBoxFunction_SelectedIndexChanged(sender, e);
        else
          comboBox_SelectedIndexChanged(sender, e);
        return;
      }

      // The time is only stored on a single click, so a third quick click starts a new pair and
      // does not insert again.
      dtCmbLastClick = DateTime.Now;
    }

    private void EditConditionForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      listBoxErrors.Items.Clear();
    }

    /// <summary>
    /// hasRedText keeps this handler from recoloring on every keystroke. The reset only runs after
    /// validation has colored something, and the caret position is restored afterwards.
    /// </summary>
    private void richTextBoxCondition_TextChanged(object sender, EventArgs e)
    {
      if (!hasRedText)
        return;
      var start = richTextBoxCondition.SelectionStart;
      richTextBoxCondition.SelectAll();
      richTextBoxCondition.SelectionColor = Color.Black;
      richTextBoxCondition.DeselectAll();
      richTextBoxCondition.SelectionStart = start;
      hasRedText = false;
    }
  }
}
