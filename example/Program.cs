using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Math.Expression.UI;

namespace Example
{
  /// <summary>
  /// Opens the condition editor with the sensors named on the command line and prints the
  /// condition when the user presses OK.
  /// </summary>
  static class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      var sensors = args.ToList();
      var form = new EditConditionForm(sensors, "", typeof(bool), true);
      form.NewButtonClicked += (sender, e) =>
      {
        sensors = new List<string>(sensors) { "Sensor " + (sensors.Count + 1) };
        form.SensorList = sensors;
      };
      if (form.ShowDialog() == DialogResult.OK)
        Console.WriteLine(form.Condition);
    }
  }
}
