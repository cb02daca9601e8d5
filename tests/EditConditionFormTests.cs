/*
 * Drives EditConditionForm through its controls, found by name. The tests check the lists the form
 * fills, the text it inserts, the errors it lists and colours, the factories and sensors it
 * accepts, and the result it closes with. Find locates a control anywhere in the form. Items,
 * Pick, Validate and ColorAt build on Find to read or act on a combo box, the validate button and
 * error list, or the condition box. Most tests open the form through Open and dispose of it with
 * using.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Math.Expression;
using LANNOLOR.Math.Expression.UI;
using Xunit;

namespace Tests
{
  public class EditConditionFormTests
  {
    /// <summary>
    /// Show is used rather than ShowDialog, so the test keeps control and acts on the open form.
    /// </summary>
    private static EditConditionForm Open(string condition, params string[] sensors)
    {
      var form = new EditConditionForm(sensors.ToList(), condition, typeof(bool), true);
      form.Show();
      return form;
    }

    private static T Find<T>(Form form, string name) where T : Control
    {
      // The recursive search reaches nested controls. Single fails the test when the name matches
      // no control, or more than one.
      return (T)form.Controls.Find(name, true).Single();
    }

    private static string[] Items(Form form, string name)
    {
      var comboBox = Find<ComboBox>(form, name);
      // GetItemText gives the text shown for each item, which is what the assertions compare, e.g.
      // "Hour (time)".
      return comboBox.Items.Cast<object>().Select(comboBox.GetItemText).ToArray();
    }

    private static void Pick(Form form, string name, string item)
    {
      var comboBox = Find<ComboBox>(form, name);
      // A text that isn't in the list gives -1, which clears the selection rather than failing
      // here.
      comboBox.SelectedIndex = comboBox.FindStringExact(item);
    }

    private static string[] Validate(Form form)
    {
      Find<Button>(form, "btnValidate").PerformClick();
      // Entries read like ExpressionError text, "Line L, char C: message". A whole-text error,
      // such as an empty condition, shows only its message.
      return Find<ListBox>(form, "listBoxErrors").Items.Cast<string>().ToArray();
    }

    private static Color ColorAt(Form form, int index)
    {
      var richTextBox = Find<RichTextBox>(form, "richTextBoxCondition");
      // Selecting one character also moves the caret. SelectionColor then gives that character's
      // colour.
      richTextBox.Select(index, 1);
      return richTextBox.SelectionColor;
    }

    [Fact]
    public void Opening_FillsTheListsAndCaptions()
    {
      // This constructor takes the caption and the sensor label first. With it, the new-sensor
      // button is expected to be hidden.
      using (var form = new EditConditionForm("Stop pump", "Sensors", new List<string> { "A", "B" }, "[A] > 1", typeof(bool)))
      {
        form.Show();
        Assert.Equal("Stop pump", form.Text);
        Assert.Equal("Sensors", Find<Label>(form, "labelSensor").Text);
        Assert.Equal("[A] > 1", form.Condition);
        Assert.False(Find<Button>(form, "btnNewSensor").Visible);
        Assert.Equal(new[] { "A", "B" }, Items(form, "comboBoxSensor"));
        // The control factory's entries come before the language's own. Variables and the
        // no-argument ElapsedHours show bare names; other functions show their argument list after
        // a space.
        Assert.Equal(new[] { "SimulationTime", "TimeStep", "ElapsedHours", "Hour (time)", "MeanOver ([sensor],hours)", "Abs (x)", "Sqrt (x)", "Min (a,b)", "Max (a,b)" }, Items(form, "comboBoxFunction"));
        Assert.Equal(new[] { ">", "<", ">=", "<=" }, Items(form, "comboBoxOperator"));
        Assert.Equal(new[] { "AND(&&)", "OR(||)" }, Items(form, "comboBoxConnector"));
        // Turning connectors off is expected to disable both the connector list and its label,
        // label4.
        form.UseConnectors = false;
        Assert.False(Find<ComboBox>(form, "comboBoxConnector").Enabled);
        Assert.False(Find<Label>(form, "label4").Enabled);
      }
    }

    [Fact]
    public void Picking_InsertsEachItemAtTheCaret()
    {
      using (var form = Open("", "A", "B"))
      {
        var richTextBox = Find<RichTextBox>(form, "richTextBoxCondition");
        Pick(form, "comboBoxSensor", "B");
        Pick(form, "comboBoxFunction", "Hour (time)");
        // Each pick inserts at the caret. After the function pick, the caret should sit right
        // after Hour's '(', so the next pick becomes its argument.
        Assert.Equal(" [B]  Hour (", form.Condition.Substring(0, richTextBox.SelectionStart));
        Pick(form, "comboBoxFunction", "SimulationTime");
        // Moves the caret past the closing ')', so the following picks are appended.
        richTextBox.SelectionStart = form.Condition.Length;
        Pick(form, "comboBoxOperator", ">");
        Pick(form, "comboBoxFunction", "ElapsedHours");
        Pick(form, "comboBoxConnector", "OR(||)");
        Pick(form, "comboBoxFunction", "MeanOver ([sensor],hours)");
        Assert.Equal(" [B]  Hour ( SimulationTime ) ", form.Condition.Substring(0, 30));
        Assert.Equal(" >  ElapsedHours ()  || MeanOver ([ ], )", form.Condition.Substring(30));
        // A call with arguments leaves the caret six characters from the end, just after
        // MeanOver's '('.
        Assert.Equal(form.Condition.Length - 6, richTextBox.SelectionStart);
      }
    }

    [Fact]
    public void Validating_ListsErrorsAndMarksThemRed()
    {
      // SimulationTime and TimeStep serve as variables, Hour and MeanOver as functions, and the
      // sensor as a bracketed variable, so this text is expected to pass.
      using (var form = Open("Hour (SimulationTime) >= 6 && MeanOver ([Tank level], 2) > TimeStep", "Tank level"))
      {
        Assert.Equal(new[] { "No error is found" }, Validate(form));
        form.Condition = "[Tank level] > 1 &&\nHour (TimeStep) > 1";
        Assert.Equal(new[] { "Line 2, char 0: No function Hour takes (Double)" }, Validate(form));
        Assert.Equal(Color.Black.ToArgb(), ColorAt(form, 17).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), ColorAt(form, 20).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), ColorAt(form, 34).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), ColorAt(form, 35).ToArgb());
        // Any edit to the text is expected to clear the red marking.
        Find<RichTextBox>(form, "richTextBoxCondition").AppendText(" ");
        Assert.Equal(Color.Black.ToArgb(), ColorAt(form, 20).ToArgb());
        form.Condition = "";
        Assert.Equal(new[] { "The condition is empty" }, Validate(form));
      }
    }

    [Fact]
    public void UserFunctionFactory_IsListedAndAcceptedUntilUnregistered()
    {
      using (var form = Open("Twice ([A]) > 1", "A"))
      {
        var factory = new OneFunctionFactory("Twice", typeof(double));
        // Registering adds the factory for validation and its FunctionInfo entries for the
        // function list. The condition text stays as it was.
        form.ResisterUserFactory(factory, new[] { new FunctionInfo("Twice", "x", "Two times x.", typeof(double)) });
        Assert.Contains("Twice (x)", Items(form, "comboBoxFunction"));
        Assert.Equal("Twice ([A]) > 1", form.Condition);
        Assert.Equal(new[] { "No error is found" }, Validate(form));
        // Unregistering removes both, so the same text now fails at the call.
        form.UnResisterUserFactory(factory, new[] { new FunctionInfo("Twice", "x", "Two times x.", typeof(double)) });
        Assert.DoesNotContain("Twice (x)", Items(form, "comboBoxFunction"));
        Assert.Equal("Twice ([A]) > 1", form.Condition);
        Assert.Equal(new[] { "Line 1, char 0: No function Twice takes (Double)" }, Validate(form));
      }
    }

    [Fact]
    public void NewSensor_IsListedAndAccepted()
    {
      using (var form = Open("[C] > 1", "A"))
      {
        // The handler supplies the new list. Setting SensorList refills the sensor list and the
        // variables that validation knows.
        form.NewButtonClicked += (sender, e) => form.SensorList = new List<string> { "A", "C" };
        Find<Button>(form, "btnNewSensor").PerformClick();
        Assert.Equal(new[] { "A", "C" }, Items(form, "comboBoxSensor"));
        Assert.Equal("[C] > 1", form.Condition);
        Assert.Equal(new[] { "No error is found" }, Validate(form));
      }
    }

    [Theory]
    [InlineData("btnOK", DialogResult.OK)]
    [InlineData("btnCancel", DialogResult.Cancel)]
    public void Closing_GivesTheButtonsResultAndTheCondition(string button, DialogResult result)
    {
      using (var form = new EditConditionForm(new List<string> { "A" }, "", typeof(bool), true))
      {
        // ShowDialog blocks until the form closes, so the text is typed and the button pressed
        // from the Shown event.
        form.Shown += (sender, e) =>
        {
          Find<RichTextBox>(form, "richTextBoxCondition").AppendText("[A] > 1");
          Find<Button>(form, button).PerformClick();
        };
        Assert.Equal(result, form.ShowDialog());
        // The condition is kept whichever button closed the form.
        Assert.Equal("[A] > 1", form.Condition);
      }
    }
  }
}
