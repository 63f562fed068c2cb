using System;
using System.Windows;

namespace RootSolver
{
  /// <summary>
  /// Stand-in for ChemEMod, the maker's shared module, which is not in this repository. ShowVal
  /// writes the window's results. ValidPWD and UpGrade stand for the maker's licence service and
  /// always refuse, so the upgraded features stay locked.
  /// </summary>
  public class ChemEMod
  {
    /// <summary>
    /// The value rounded to digits significant digits, with at least two decimals and no zeros
    /// beyond them, so 20 gives "20.00" and 1.3228757 with 5 digits "1.3229". A value that needs
    /// more than digits figures before or after the point is written in E notation.
    /// </summary>
    public string ShowVal(double value, int digits)
    {
      if (Double.IsNaN(value) || Double.IsInfinity(value)) return value.ToString();
      if (value == 0.0) return "0.00";

      int mag = (int)Math.Floor(Math.Log10(Math.Abs(value)));
      if (mag >= digits || -mag > digits)
        return value.ToString("0." + new string('#', digits - 1) + "E+0");

      int decimals = digits - 1 - mag;
      return Math.Round(value, decimals).ToString("0.00" + new string('#', Math.Max(0, decimals - 2)));
    }

    /// <summary>
    /// The licence service is not here, so no program is ever found licensed.
    /// </summary>
    public bool ValidPWD(string program, string id)
    {
      return false;
    }

    /// <summary>
    /// The licence service is not here, so the upgrade is never granted.
    /// </summary>
    public bool UpGrade(string program, string id)
    {
      MessageBox.Show("The upgrade could not be granted.",
                     "Upgrade ERROR", MessageBoxButton.OK);
      return false;
    }
  }
}
