using System.Windows;

namespace RootSolver
{
  /// <summary>
  /// Starts the program with MainWindow, as App.xaml names it.
  /// </summary>
  public partial class App : Application
  {
  }
}
