/*
 * Solves polynomial equations up to the fourth degree, does two-point linear interpolation or
 * extrapolation, and multiplies, divides and raises complex numbers, showing every result in the
 * window's text boxes. Input boxes are routed by name: the first letter picks a panel and the
 * fourth character picks a slot in that panel's Rt array. An empty box is stored as NaN, which the
 * solvers treat as a missing value. SolQuartic writes a resolvent cubic into Rt3 and calls
 * SolCubic, and QrtRoots then writes factor quadratics into Rt2 and calls SolQuadrad; while cubSol
 * or qrtSol is set, the inner solver returns after filling QuadRts or CubRts, and each caller
 * saves and restores the coefficient rows it overwrote. Complex results pass through Cpx, and the
 * polynomial evaluators borrow Rt7 for CpxExp.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace RootSolver
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>

  public partial class MainWindow : Window
  {
    /// <summary>
    /// Both constants go to ChemEMod.ValidPWD at start-up and to ChemEMod.UpGrade from the upgrade
    /// button; a true result from either unlocks the form through Upgrd_Form.
    /// </summary>
    const string ProgramName = "RootSolver";
    const string ProgramID = "M5C4";

    /// <summary>
    /// True only while InitializeComponent runs, so RadioButton_Checked ignores the Checked events
    /// raised while the XAML loads; the constructor clears it afterwards, which a readonly field
    /// allows.
    /// </summary>
    readonly bool init = true;
    /// <summary>
    /// Relative threshold shared by the root checks: snapping cubic roots to one decimal, treating
    /// two cube roots or two factor constants as equal, and accepting a quartic candidate when its
    /// residual divided by the root is smaller.
    /// </summary>
    const double tolerance = 5e-4;

    double[] Rt1 = { Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN };
    /// <summary>
    /// Quadratic row: [0] constant, [1] linear and [2] squared coefficient, then [3],[4] the real
    /// and imaginary parts of a point to evaluate; SolCubic and QrtRoots also write their own
    /// quadratics into [0]..[2].
    /// </summary>
    double[] Rt2 = { Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN };
    /// <summary>
    /// Cubic row for x³ + [2]x² + [1]x + [0], whose leading coefficient is fixed at 1, then [3],[4]
    /// an evaluation point; SolQuartic puts its cubics here and restores the user's values after.
    /// </summary>
    double[] Rt3 = { Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN };
    /// <summary>
    /// Quartic row for x⁴ + [3]x³ + [2]x² + [1]x + [0], leading coefficient 1, then [4],[5] the
    /// real and imaginary parts of an evaluation point.
    /// </summary>
    double[] Rt4 = { Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN };
    /// <summary>
    /// Multiplication operands (a + bi) and (c + di) in slots [0],[1] and [2],[3]; Rt6 on the next
    /// line has the same layout for division, with the dividend first.
    /// </summary>
    double[] Rt5 = { Double.NaN, Double.NaN, Double.NaN, Double.NaN };
    double[] Rt6 = { Double.NaN, Double.NaN, Double.NaN, Double.NaN };
    /// <summary>
    /// Rt7 is the complex-power row (base real part, imaginary part, exponent), which CpxExp reads.
    /// The polynomial evaluations borrow it for their point and put the row back.
    /// </summary>
    double[] Rt7 = { Double.NaN, Double.NaN, Double.NaN };
    /// <summary>
    /// Result register for complex arithmetic, [0] real and [1] imaginary; CpxMult, CpxExp and the
    /// func* evaluators all leave their answer here, so each reader must take it before the next
    /// call overwrites it.
    /// </summary>
    double[] Cpx = { Double.NaN, Double.NaN };

    /// <summary>
    /// SolQuadrad's output. Two distinct real roots sit in [0] and [1] with [2] = 0, and a double
    /// root found for SolCubic or SolQuartic fills both with [2] = 0; a complex pair has the real
    /// part in [0] and +√(−D)/(2a) and its negative in [1] and [2], so callers test [2] == 0. For
    /// x² + 2x + 5 it holds −1, 2, −2.
    /// </summary>
    double[] QuadRts = { Double.NaN, Double.NaN, Double.NaN };
    /// <summary>
    /// SolCubic's output. With three real roots, [0]..[2] hold them and [3] is 0; with one real
    /// root, [0] holds it, [1] the real part of the complex pair, [2] its imaginary part and [3]
    /// the negative of [2]. For x³ − 1 it holds 1, −0.5, 0.866, −0.866 to display precision.
    /// </summary>
    double[] CubRts = { Double.NaN, Double.NaN, Double.NaN, Double.NaN };
    /// <summary>
    /// Four (real, imaginary) pairs for the quartic's roots; a NaN imaginary slot marks the pair as
    /// a real root, which is how QrtRoots stores real roots and how SolQuartic's display loop reads
    /// them.
    /// </summary>
    double[] QrtRts = { Double.NaN, Double.NaN, Double.NaN, Double.NaN,
                        Double.NaN, Double.NaN, Double.NaN, Double.NaN };

    /// <summary>
    /// Stays true until Upgrd_Form runs; while true, SolCubic's Cardano and cosine branches show
    /// only the first root and an upgrade note in place of the others.
    /// </summary>
    bool NoUpgrd = true;
    /// <summary>
    /// Set by RadioButton_Checked; true swaps which point boxes feed Rt1 and which Y box receives
    /// the result.
    /// </summary>
    bool extrap = false;
    /// <summary>
    /// Each flag is true while its solver runs. TextBox_TextChanged returns at once while any is
    /// set, so results written by code do not clear panels, and SolQuadrad and SolCubic read cubSol
    /// and qrtSol to skip their own display when a higher-degree solver calls them.
    /// </summary>
    bool intSol = false;
    bool kqrSol = false;
    bool cubSol = false;
    bool qrtSol = false;

    /// <summary>
    /// ValidPWD is consulted only after InitializeComponent, since Upgrd_Form sets properties on
    /// controls that exist only once the XAML has loaded.
    /// </summary>
    public MainWindow()
    {
      ChemEMod CEMod = new ChemEMod();

      InitializeComponent();

      init = false;
      if (CEMod.ValidPWD(ProgramName, ProgramID))
      {
        Upgrd_Form();
      }
    }

    /// <summary>
    /// The same unlock as at start-up, on demand; nothing changes when UpGrade returns false.
    /// </summary>
    private void BtnUpgrd_Click(object sender, RoutedEventArgs e)
    {
      ChemEMod CEMod = new ChemEMod();

      if (CEMod.UpGrade(ProgramName, ProgramID))
      {
        Upgrd_Form();
      }
    }

    /// <summary>
    /// Enables the extrapolation option, the quartic button and the extra input boxes, turning
    /// their backgrounds white, and clears NoUpgrd so SolCubic shows every root; nothing in this
    /// class reverses it.
    /// </summary>
    private void Upgrd_Form()
    {
      optExtrap.IsEnabled = true;

      btnQuartic.IsEnabled = true;

      Cub3.IsEnabled = true;
      Cub3.Background = Brushes.White;
      Cub4.IsEnabled = true;
      Cub4.Background = Brushes.White;

      Qrt0.IsEnabled = true;
      Qrt1.IsEnabled = true;
      Qrt2.IsEnabled = true;
      Qrt3.IsEnabled = true;
      Qrt4.IsEnabled = true;
      Qrt4.Background = Brushes.White;
      Qrt5.IsEnabled = true;
      Qrt5.Background = Brushes.White;

      Pcm0.IsEnabled = true;
      Pcm0.Background = Brushes.White;
      Pcm1.IsEnabled = true;
      Pcm1.Background = Brushes.White;
      Pcm2.IsEnabled = true;
      Pcm2.Background = Brushes.White;

      NoUpgrd = false;
    }

    //*********************      T E X T B O X     **********************

    private void TextBox_GotFocus(object sender, RoutedEventArgs e)
    {
      // Selecting the whole text on focus lets typing replace the old value instead of appending
      // to it.
      var txtCntrl = e.Source as TextBox;
      txtCntrl.SelectAll();
    }
    /// <summary>
    /// Clears results that no longer match the inputs whenever a box's text changes. For the
    /// polynomial panels a coefficient change clears the whole panel, while a change to the
    /// evaluation point clears only the function value.
    /// </summary>
    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (intSol || kqrSol || cubSol || qrtSol) return;

      var txtCntrl = e.Source as TextBox;
      string nam = txtCntrl.Name;
      // The first letter picks the panel and the fourth character the slot: "Cub4" gives C and 4.
      // Output boxes carry S, F or Y there (solution, function value and result boxes) and are
      // ignored.
      string address = nam.Substring(0, 1);
      string order = nam.Substring(3, 1);
      if (order == "S" || order == "F" || order == "Y") return;

      // The S, F and Y filter above keeps output names from reaching this conversion, which throws
      // on a non-digit.
      int ord = Convert.ToInt16(order);

      switch (address)
      {
        // In interpolation mode IEY5 is the result and in extrapolation IEY4 is, so whichever is
        // the output is emptied.
        case "I":
          if (extrap) IEY4.Text = "";
          else IEY5.Text = "";
          break;
        case "K":
          // Slots 0–2 are coefficients, so the roots shown are stale; slots 3 and 4 are the
          // evaluation point, which leaves the roots valid.
          if (ord < 3) ClrQuadratic();
          else
          {
            KqrFctY.Text = "";
            KqrFctYi.Text = "";
          }
          break;
        case "C":
          if (ord < 3) ClrCubic();
          else
          {
            CubFctY.Text = "";
            CubFctYi.Text = "";
          }
          break;
        case "Q":
          // Quartic coefficients run to slot 3, so the evaluation point starts at slot 4.
          if(ord < 4) ClrQuartic();
          else
          {
            QrtFctY.Text = "";
            QrtFctYi.Text = "";
          }
          break;
        case "M":
          MtcY.Text = "";
          MtcYi.Text = "";
          break;
        case "D":
          DtcY.Text = "";
          DtcYi.Text = "";
          break;
        case "P":
          PcmY.Text = "";
          PcmYi.Text = "";
          break;
      }
    }
    /// <summary>
    /// Stores a box's number into its panel row when the box loses focus; an empty box stores NaN,
    /// which the solvers report as a missing value. Unlike TextBox_KeyDown it solves nothing.
    /// </summary>
    private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      var txtCntrl = e.Source as TextBox;
      string nam = txtCntrl.Name;
      string txt = txtCntrl.Text;

      string address = nam.Substring(0, 1);
      // The digit in the name is the slot, so "Qrt5" writes Rt4[5].
      int order = Convert.ToInt32(nam.Substring(3, 1));
      double val = Double.NaN;

      try
      {
        if ((txt != null) && (txt != "")) val = Convert.ToDouble(txt);

        switch (address)
        {
          // IEX1 and IEY2 always give the first point. In interpolation IEX0 is the x to evaluate
          // and IEX3, IEY4 the second point; in extrapolation IEX0 and IEY5 become the second
          // point and IEX3 the x to evaluate.
          case "I":
            if (nam == "IEX1") Rt1[1] = val;
            if (nam == "IEY2") Rt1[2] = val;
            if (extrap)
            {
              if (nam == "IEX0") Rt1[3] = val;
              if (nam == "IEY5") Rt1[4] = val;
              if (nam == "IEX3") Rt1[0] = val;
            }
            else
            {
              if (nam == "IEX3") Rt1[3] = val;
              if (nam == "IEY4") Rt1[4] = val;
              if (nam == "IEX0") Rt1[0] = val;
            }
            break;
          case "K":
            Rt2[order] = val;
            break;
          case "C":
            Rt3[order] = val;
            break;
          case "Q":
            Rt4[order] = val;
            break;
          case "M":
            Rt5[order] = val;
            break;
          case "D":
            Rt6[order] = val;
            break;
          case "P":
            Rt7[order] = val;
            break;
        }
      }
      catch (Exception)
      {
        MessageBox.Show("Non-number entered, only numbers allowed",
                       "Number Input ERROR", MessageBoxButton.OK);
        var txtBox = FindName(nam) as TextBox;
        txtBox.Text = "";
        // The emptied box is stored again, so its slot reads NaN and not the number before.
        TextBox_LostKeyboardFocus(sender, e);
      }
    }
    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
      if ((e.Key == Key.Enter) || (e.Key == Key.Return))
      {
        var txtCntrl = e.Source as TextBox;
        string nam = txtCntrl.Name;
        string txt = txtCntrl.Text;

        try
        {
          string address = nam.Substring(0, 1);
          int order = Convert.ToInt16(nam.Substring(3, 1));
          double val = Convert.ToDouble(txt);

          switch (address)
          {
            case "I":
              // Extrapolation remaps by slot number: 0 and 5 become the second point and 3 the x
              // to evaluate; in interpolation mode the digit is the slot itself, so IEY4 fills
              // Rt1[4].
              if (extrap)
              {
                if (order == 0) Rt1[3] = val;
                if (order == 1 || order == 2) Rt1[order] = val;
                if (order == 3) Rt1[0] = val;
                if (order == 5) Rt1[4] = val;
              }
              else Rt1[order] = val;
              SolIntpol();
              break;
            case "K":
              Rt2[order] = val;
              SolQuadrad();
              break;
            case "C":
              Rt3[order] = val;
              SolCubic();
              break;
            case "Q":
              Rt4[order] = val;
              SolQuartic();
              break;
            case "M":
              Rt5[order] = val;
              break;
            case "D":
              Rt6[order] = val;
              break;
            case "P":
              Rt7[order] = val;
              break;
          }
        }
        catch
        {
          // Only the box is emptied; the slot keeps its previous value until
          // TextBox_LostKeyboardFocus stores the empty text as NaN.
          MessageBox.Show("INVALID Input, only numbers allowed",
                         "Number Input ERROR", MessageBoxButton.OK);
          var txtBox = FindName(nam) as TextBox;
          txtBox.Text = "";
        }
      }
    }
    //**************************************************************

    private void Clear_Click(object sender, RoutedEventArgs e)
    {
      // Empties every input and result box and resets every row to NaN. Setting the input boxes'
      // text raises TextBox_TextChanged, which also clears the solution panels; the Clr* calls
      // below clear them directly as well.
      IEX0.Text = "";
      IEX1.Text = "";
      IEX3.Text = "";

      IEY2.Text = "";
      IEY4.Text = "";
      IEY5.Text = "";


      // The loop bounds match the row lengths: Rt1–Rt3 have five slots, Rt4 six, Rt5 and Rt6 four.
      for (int ii = 0; ii <= 4; ii++)
      {
        Rt1[ii] = Double.NaN;
        Rt2[ii] = Double.NaN;
        Rt3[ii] = Double.NaN;
      }
      for (int ii = 0; ii <= 5; ii++) Rt4[ii] = Double.NaN;
      for (int ii = 0; ii <= 3; ii++)
      {
        Rt5[ii] = Double.NaN;
        Rt6[ii] = Double.NaN;
      }
      Rt7[0] = Double.NaN;
      Rt7[1] = Double.NaN;
      Rt7[2] = Double.NaN;
      Cpx[0] = Double.NaN;
      Cpx[1] = Double.NaN;

      // Mtc0..Mtc3 and Dtc0..Dtc3 are found by built names, the same pattern QrtShow uses for the
      // quartic rows.
      for (int ii = 0; ii <= 3; ii++)
      {
        string no = ii.ToString();
        var Fname = $"Mtc{no}";
        var txtMtc = FindName(Fname) as TextBox;
        txtMtc.Text = "";

        Fname = $"Dtc{no}";
        var txtDtc = FindName(Fname) as TextBox;
        txtDtc.Text = "";
      }
      Pcm0.Text = "";
      Pcm1.Text = "";
      Pcm2.Text = "";

      MtcY.Text = "";
      MtcYi.Text = "";
      DtcY.Text = "";
      DtcYi.Text = "";
      PcmY.Text = "";
      PcmYi.Text = "";

      Kqr0.Text = "";
      Kqr1.Text = "";
      Kqr2.Text = "";
      Kqr3.Text = "";
      Kqr4.Text = "";

      ClrQuadratic();

      QuadRts[0] = Double.NaN;
      QuadRts[1] = Double.NaN;
      QuadRts[2] = Double.NaN;

      Cub0.Text = "";
      Cub1.Text = "";
      Cub2.Text = "";

      Cub3.Text = "";
      Cub4.Text = "";

      ClrCubic();

      CubRts[0] = Double.NaN;
      CubRts[1] = Double.NaN;
      CubRts[2] = Double.NaN;
      CubRts[3] = Double.NaN;

      Qrt0.Text = "";
      Qrt1.Text = "";
      Qrt2.Text = "";
      Qrt3.Text = "";
      Qrt4.Text = "";
      Qrt5.Text = "";

      ClrQuartic();

      for (int ii = 0; ii <= 7; ii++) QrtRts[ii] = Double.NaN;

      kqrSol = false;
      cubSol = false;
      qrtSol = false;
    }
    //*********             I N T E R P O L A T I O N

    private void RadioButton_Checked(object sender, RoutedEventArgs e)
    {
      if (init) return;

      // Tag "1" selects interpolation and any other tag extrapolation. The result box turns
      // LightGoldenrodYellow and unfocusable so it takes no input, and the X/Y labels swap
      // subscripts to match the remapped boxes.
      if ((sender as RadioButton).Tag.ToString() == "1")
      {
        extrap = false;

        lblIntX.Content = "X";
        lblIntY.Content = "Y";

        IEY5.Background = Brushes.LightGoldenrodYellow;
        IEY5.Focusable = false;

        lblIntX2.Content = "X\u2082";
        lblIntY2.Content = "Y\u2082";

        IEY4.Background = Brushes.White;
        IEY4.Focusable = true;
      }
      else
      {
        extrap = true;

        lblIntX.Content = "X\u2082";
        lblIntY.Content = "Y\u2082";

        IEY5.Background = Brushes.White;
        IEY5.Focusable = true;

        lblIntX2.Content = "X";
        lblIntY2.Content = "Y";

        IEY4.Background = Brushes.LightGoldenrodYellow;
        IEY4.Focusable = false;
      }
    }

    private void btnIntSol_Click(object sender, RoutedEventArgs e)
    {
      SolIntpol();
    }

    /// <summary>
    /// Straight-line interpolation through (Rt1[1], Rt1[2]) and (Rt1[3], Rt1[4]) at x = Rt1[0]; one
    /// formula serves for extrapolation because only the box mapping changes.
    /// </summary>
    private void SolIntpol()
    {
      double val;
      ChemEMod CEMod;

      // Any NaN slot, meaning an empty or never-entered box, stops the solve and sends focus to
      // the first x box.
      for (int xx = 0; xx <= 4; xx++)
      {
        if (Double.IsNaN(Rt1[xx]))
        {
          MessageBox.Show("All values for Interpolation/Extrapolation needed",
                         "Missing Value ERROR", MessageBoxButton.OK);
          IEX1.Focus();
          return;
        }
      }

      // Equal x values would make the slope's denominator zero.
      if (Rt1[1] == Rt1[3])
      {
        MessageBox.Show("Both x-values are identical, must have different values",
                       "Range x-value ERROR", MessageBoxButton.OK);
        IEX3.Focus();
        return;
      }

      // While intSol is set, TextBox_TextChanged ignores the result write, which would otherwise
      // empty the very result box being filled.
      intSol = true;

      // y = y1 + (y2 − y1)/(x2 − x1)·(x − x1). With (1, 2), (3, 6) and x = 2 the slope is 2 and
      // the result 2·1 + 2 = 4; x = 5 gives 10.
      val = ((Rt1[4] - Rt1[2]) / (Rt1[3] - Rt1[1])) * (Rt1[0] - Rt1[1]) + Rt1[2];
      CEMod = new ChemEMod();

      if (extrap)
        IEY4.Text = CEMod.ShowVal(val, 6);
      else
        IEY5.Text = CEMod.ShowVal(val, 6);

      intSol = false;
    }

    //******      Q U A D R A T I C       ********

    private void Btn_SolQuad_Click(object sender, RoutedEventArgs e)
    {
      SolQuadrad();
    }
    /// <summary>
    /// Empties the quadratic results and hides the imaginary parts; every display branch of
    /// SolQuadrad starts from here.
    /// </summary>
    private void ClrQuadratic()
    {
      KqrFctY.Text = "";
      KqrFctYi.Text = "";
      KqrSol1X.Text = "";
      KqrSol1Xi.Text = "";
      KqrSol1Add.Visibility = Visibility.Hidden;
      KqrSol1Xi.Visibility = Visibility.Hidden;
      KqrSol1i.Visibility = Visibility.Hidden;
      KqrSol2X.Text = "";
      KqrSol2Xi.Text = "";
      KqrSol2Add.Visibility = Visibility.Hidden;
      KqrSol2Xi.Visibility = Visibility.Hidden;
      KqrSol2i.Visibility = Visibility.Hidden;
      KqrSolTxt.Text = "";
    }

    /// <summary>
    /// Solves a·x² + b·x + c = 0 with a = Rt2[2], b = Rt2[1], c = Rt2[0], writing QuadRts and,
    /// unless SolCubic or SolQuartic is the caller, the panel. With a = 0 it falls back to the
    /// linear root −c/b, and with a and b both zero it refuses.
    /// </summary>
    private void SolQuadrad()
    {
      ChemEMod CEMod;
      double part1, part2;
      Run Run_Weight;

      for (int ii = 0; ii <= 2; ii++)
      {
        if (Double.IsNaN(Rt2[ii]))
        {
          MessageBox.Show("All values for Quadratic Equation needed",
                         "Missing Value ERROR", MessageBoxButton.OK);
          Kqr2.Focus();
          return;
        }
      }
      kqrSol = true;

      CEMod = new ChemEMod();

      if (Rt2[2] == 0.0) //***   NOT Quadratic
      {
        if (Rt2[1] == 0.0)
        {
          MessageBox.Show("This is NOT a Quadratic Equation!",
                         "Garbage Equation ERROR",
                         MessageBoxButton.OK);
          Kqr2.Focus();
          kqrSol = false;
          return;
        }
        else               //***   ONLY Linear
        {
          // Linear root: 2x + 4 = 0 gives −2. Only QuadRts[0] is written in this branch.
          QuadRts[0] = -1.0 * Rt2[0] / Rt2[1];

          ClrQuadratic();
          KqrSol1X.Text = CEMod.ShowVal(QuadRts[0], 6);
          KqrSolX2.Visibility = Visibility.Hidden;
          KqrSol2X.Visibility = Visibility.Hidden;

          KqrSolTxt.Text = "There is a Linear Equation" + Environment.NewLine +
                           "Having just one Solution";
          kqrSol = false;
          return;
        }
      }

      // part1 is −b/(2a), the shared real part or midpoint, and part2 the discriminant b² − 4ac.
      // For x² − 3x + 2, part1 = 1.5 and part2 = 1.
      part1 = -0.5 * Rt2[1] / Rt2[2];
      part2 = Rt2[1] * Rt2[1] - 4.0 * Rt2[2] * Rt2[0];

      // Only an exactly zero discriminant counts as a double root; a tiny nonzero one from
      // rounding takes one of the other branches.
      if (part2 == 0.0)
      {
        QuadRts[0] = part1;

        // Nested callers need both root slots and a zero imaginary marker, so the double root is
        // copied into [1] and [2] is set to 0 before returning.
        if (cubSol || qrtSol)
        {
          QuadRts[1] = part1;
          QuadRts[2] = 0.0;
          kqrSol = false;
          return;
        }

        ClrQuadratic();
        KqrSol1X.Text = CEMod.ShowVal(QuadRts[0], 6);
        KqrSolX2.Visibility = Visibility.Hidden;
        KqrSol2X.Visibility = Visibility.Hidden;

        KqrSolTxt.Inlines.Add("There is ONE Solution");
        KqrSolTxt.Inlines.Add(Environment.NewLine);
        KqrSolTxt.Inlines.Add("It is ");

        Run_Weight = new Run("Real");
        Run_Weight.FontWeight = FontWeights.Bold;
        KqrSolTxt.Inlines.Add(Run_Weight);
      }
      else if (part2 < 0.0)
      {
        // √(−D)/(2a) is stored once with each sign: x² + 2x + 5 has D = −16, giving −1 ± 2i.
        QuadRts[0] = part1;
        QuadRts[1] = Math.Sqrt(-1.0 * part2) / Rt2[2] / 2.0;
        QuadRts[2] = Math.Sqrt(-1.0 * part2) / Rt2[2] / -2.0;

        if (cubSol || qrtSol)
        {
          kqrSol = false;
          return;
        }

        ClrQuadratic();
        KqrSol1X.Text = CEMod.ShowVal(QuadRts[0], 6);
        KqrSol1Add.Visibility = Visibility.Visible;
        KqrSol1Xi.Visibility = Visibility.Visible;
        KqrSol1Xi.Text = CEMod.ShowVal(QuadRts[1], 6);
        KqrSol1i.Visibility = Visibility.Visible;
        KqrSolX2.Visibility = Visibility.Visible;
        KqrSol2X.Visibility = Visibility.Visible;
        KqrSol2X.Text = CEMod.ShowVal(QuadRts[0], 6);
        KqrSol2Add.Visibility = Visibility.Visible;
        KqrSol2Xi.Visibility = Visibility.Visible;
        KqrSol2Xi.Text = CEMod.ShowVal(QuadRts[1], 6);
        KqrSol2i.Visibility = Visibility.Visible;
        KqrSolTxt.Inlines.Add("There are TWO Solutions");
        KqrSolTxt.Inlines.Add(Environment.NewLine);
        KqrSolTxt.Inlines.Add("Both are ");

        Run_Weight = new Run("Complex");
        Run_Weight.FontWeight = FontWeights.Bold;
        KqrSolTxt.Inlines.Add(Run_Weight);
      }
      else
      {
        // part1 ± √D/(2a): for x² − 3x + 2 that is 1.5 ± 0.5, so 2 and 1. [2] = 0 marks them real
        // for SolCubic and QrtRoots.
        QuadRts[0] = part1 + Math.Sqrt(part2) / Rt2[2] / 2.0;
        QuadRts[1] = part1 - Math.Sqrt(part2) / Rt2[2] / 2.0;
        QuadRts[2] = 0.0;

        if (cubSol || qrtSol)
        {
          kqrSol = false;
          return;
        }

        ClrQuadratic();
        KqrSol1X.Text = CEMod.ShowVal(QuadRts[0], 6);
        KqrSolX2.Visibility = Visibility.Visible;
        KqrSol2X.Visibility = Visibility.Visible;
        KqrSol2X.Text = CEMod.ShowVal(QuadRts[1], 6);
        KqrSolTxt.Inlines.Add("There are TWO Solutions");
        KqrSolTxt.Inlines.Add(Environment.NewLine);
        KqrSolTxt.Inlines.Add("Both are ");

        Run_Weight = new Run("Real");
        Run_Weight.FontWeight = FontWeights.Bold;
        KqrSolTxt.Inlines.Add(Run_Weight);
      }
      kqrSol = false;

      // The function value is computed only when both parts of the evaluation point are numbers;
      // it reads the point from the Kqr3 and Kqr4 text rather than from Rt2[3] and Rt2[4].
      if (Double.IsNaN(Rt2[3]) || Double.IsNaN(Rt2[4])) return;

      funcQuadratic(Convert.ToDouble(Kqr3.Text), Convert.ToDouble(Kqr4.Text));
      KqrFctY.Text = CEMod.ShowVal(Cpx[0], 6);
      KqrFctYi.Text = CEMod.ShowVal(Cpx[1], 6);
    }
    /// <summary>
    /// Evaluates a·X² + b·X + c at realX + imagX·i and leaves the result in Cpx. CpxExp reads its
    /// base and exponent from Rt7, so they are set first, and the power row is put back after.
    /// </summary>
    private void funcQuadratic(double realX, double imagX)
    {
      double[] PcmSave = { Rt7[0], Rt7[1], Rt7[2] };
      // For x² + 1, with Rt2 = {1, 0, 1}, at i: CpxExp gives i² = −1, and adding 0·i and 1 gives 0
      // + 0i.
      double Real = 0.0, Imag = 0.0;

      //****   Power 2  
      Rt7[0] = realX;
      Rt7[1] = imagX;
      Rt7[2] = 2.0;
      CpxExp();
      Real = Real + Rt2[2] * Cpx[0];
      Imag = Imag + Rt2[2] * Cpx[1];
      //****   Power 1
      Real = Real + Rt2[1] * realX;
      Imag = Imag + Rt2[1] * imagX;
      //****   Power 0
      Real = Real + Rt2[0];
      //*************************************

      Cpx[0] = Real;
      Cpx[1] = Imag;
      Rt7[2] = PcmSave[2];
      Rt7[1] = PcmSave[1];
      Rt7[0] = PcmSave[0];
    }

    //****************    C U B I C

    private void Btn_SolCub_Click(object sender, RoutedEventArgs e)
    {
      SolCubic();
    }
    /// <summary>
    /// CubSol3X is made visible again because the zero-constant branch of SolCubic hides it.
    /// </summary>
    private void ClrCubic()
    {
      CubFctY.Text = "";
      CubFctYi.Text = "";
      CubSol1X.Text = "";

      CubSol2X.Text = "";
      CubSol2Xi.Text = "";
      Cub2iAdd.Visibility = Visibility.Hidden;
      CubSol2Xi.Visibility = Visibility.Hidden;
      Cub2i.Visibility = Visibility.Hidden;

      CubSol3X.Visibility = Visibility.Visible;
      CubSol3X.Text = "";
      CubSol3Xi.Text = "";
      Cub3iAdd.Visibility = Visibility.Hidden;
      CubSol3Xi.Visibility = Visibility.Hidden;
      Cub3i.Visibility = Visibility.Hidden;

      CubSolTxt.Text = "";
    }

    /// <summary>
    /// Solves x³ + a2·x² + a1·x + a0 = 0 with a2 = Rt3[2], a1 = Rt3[1], a0 = Rt3[0]. A zero a0
    /// factors out the root 0 and hands the rest to SolQuadrad; otherwise the sign of Q³ + R² picks
    /// Cardano's formula for one real root or the cosine form for three. Each completed solve fills
    /// CubRts; the panel is written only when SolQuartic is not the caller.
    /// </summary>
    private void SolCubic()
    {
      // Cube roots are taken as |v|^(1/3) with the sign put back, since Math.Pow returns NaN for a
      // negative base with a fractional exponent.
      const double pow = 1.0 / 3.0;

      double[] QuadSave = { 0.0, 0.0, 0.0 };
      ChemEMod CEMod;
      double Qterm, Rterm, RRQQcube;
      Run Run_Weight;

      for (int ii = 0; ii <= 2; ii++)
      {
        if (Double.IsNaN(Rt3[ii]))
        {
          MessageBox.Show("All values for Cubic Equation needed",
                         "Missing Value ERROR", MessageBoxButton.OK);
          Cub2.Focus();
          return;
        }
      }
      cubSol = true;

      // SolQuadrad reads Rt2, so the user's quadratic coefficients are saved here and put back
      // after the zero-constant branch uses that row.
      QuadSave[0] = Rt2[0];
      QuadSave[1] = Rt2[1];
      QuadSave[2] = Rt2[2];
      CEMod = new ChemEMod();

      // x³ + a2·x² + a1·x = x(x² + a2·x + a1), so the quadratic gets a = 1, b = a2, c = a1. For x³
      // − 3x² + 2x this yields 0, 2 and 1.
      if (Rt3[0] == 0.0)   //  Quadratic
      {
        Rt2[2] = 1.0;
        Rt2[1] = Rt3[2];
        Rt2[0] = Rt3[1];
        SolQuadrad();
        Rt2[2] = QuadSave[2];
        Rt2[1] = QuadSave[1];
        Rt2[0] = QuadSave[0];

        // CubRts takes the zero root, then QuadRts as it stands, which is CubRts' own layout from
        // [1] on. SolQuartic needs only CubRts, so the panel is left alone while qrtSol is set.
        CubRts[0] = 0.0;
        CubRts[1] = QuadRts[0];
        CubRts[2] = QuadRts[1];
        CubRts[3] = QuadRts[2];
        if (qrtSol)
        {
          cubSol = false;
          return;
        }
        ClrCubic();
        CubSol1X.Text = "0.00";

        if (QuadRts[2] == 0.0)
        {
          CubSol2X.Text = CEMod.ShowVal(QuadRts[0], 6);
          CubSol3X.Visibility = Visibility.Hidden;

          // cubSol is set during the call, so a double root was copied into QuadRts[1] as well,
          // and this equality picks it out.
          if (QuadRts[0] == QuadRts[1])
          {
            CubSolTxt.Inlines.Add("There are TWO Solutions");
            CubSolTxt.Inlines.Add(Environment.NewLine);
            CubSolTxt.Inlines.Add("ONE is ");
            Run_Weight = new Run("ZERO");
            Run_Weight.FontWeight = FontWeights.Bold;
            CubSolTxt.Inlines.Add(Run_Weight);
            CubSolTxt.Inlines.Add(Environment.NewLine);
            CubSolTxt.Inlines.Add("The other is ");
            Run_Weight = new Run("Real");
            Run_Weight.FontWeight = FontWeights.Bold;
            CubSolTxt.Inlines.Add(Run_Weight);
          }
          else
          {
            CubSol3X.Text = CEMod.ShowVal(QuadRts[1], 6);

            CubSolTxt.Inlines.Add("There are THREE Solutions");
            CubSolTxt.Inlines.Add(Environment.NewLine);
            CubSolTxt.Inlines.Add("ONE is ");
            Run_Weight = new Run("ZERO");
            Run_Weight.FontWeight = FontWeights.Bold;
            CubSolTxt.Inlines.Add(Run_Weight);
            CubSolTxt.Inlines.Add(Environment.NewLine);
            CubSolTxt.Inlines.Add("The other TWO are ");
            Run_Weight = new Run("Real");
            Run_Weight.FontWeight = FontWeights.Bold;
            CubSolTxt.Inlines.Add(Run_Weight);
          }
        }
        else
        {
          // Both complex rows show QuadRts[0] as real part and QuadRts[1] as imaginary part, with
          // their + and i labels made visible.
          CubSol2X.Text = CEMod.ShowVal(QuadRts[0], 6);
          Cub2iAdd.Visibility = Visibility.Visible;
          CubSol2Xi.Visibility = Visibility.Visible;
          Cub2i.Visibility = Visibility.Visible;
          CubSol2Xi.Text = CEMod.ShowVal(QuadRts[1], 6);
          CubSol3X.Text = CEMod.ShowVal(QuadRts[0], 6);
          Cub3iAdd.Visibility = Visibility.Visible;
          CubSol3Xi.Visibility = Visibility.Visible;
          Cub3i.Visibility = Visibility.Visible;
          CubSol3Xi.Text = CEMod.ShowVal(QuadRts[1], 6);

          CubSolTxt.Inlines.Add("There are THREE Solutions");
          CubSolTxt.Inlines.Add(Environment.NewLine);
          CubSolTxt.Inlines.Add("ONE is ");
          Run_Weight = new Run("ZERO");
          Run_Weight.FontWeight = FontWeights.Bold;
          CubSolTxt.Inlines.Add(Run_Weight);
          CubSolTxt.Inlines.Add(Environment.NewLine);
          CubSolTxt.Inlines.Add("The other TWO are ");
          Run_Weight = new Run("Complex");
          Run_Weight.FontWeight = FontWeights.Bold;
          CubSolTxt.Inlines.Add(Run_Weight);
        }
        cubSol = false;

        return;   //   SolCubic
      }

      // Q = a1/3 − a2²/9 and Rterm = a2³/27 − (a2·a1 − 3a0)/6, the usual R with its sign flipped;
      // the code below subtracts Rterm where the usual form adds R. For x³ − 1, Q = 0 and Rterm =
      // −0.5.
      Qterm = Rt3[1] / 3.0 - Rt3[2] * Rt3[2] / 9.0;
      Rterm = (Rt3[2] * Rt3[2] * Rt3[2] / 27.0) -
                (Rt3[2] * Rt3[1] - 3.0 * Rt3[0]) / 6.0;
      // RRQQcube is the discriminant Q³ + R², unchanged by R's sign: positive means one real root
      // and a complex pair, zero or negative three real roots. For x³ − 1 it is 0.25.
      RRQQcube = Qterm * Qterm * Qterm + Rterm * Rterm;

      if (RRQQcube > 0.0) //  ONLY One Real Solution
      {
        double CubA, CubB;
        double AorB;
        double CbrtA, CbrtB;

        // CubA and CubB are S³ and T³ of Cardano's formula, R ± √D in the usual sign. For x³ − 1:
        // CubA = 0.5 + 0.5 = 1 and CubB = −(0.5 − 0.5) = 0, so S = 1 and T = 0.
        CubA = Math.Sqrt(RRQQcube) - Rterm;
        CubB = -(Math.Sqrt(RRQQcube) + Rterm);

        CbrtA = Math.Pow(Math.Abs(CubA), pow);
        if (CubA < 0.0) CbrtA = CbrtA * -1.0;
        CbrtB = Math.Pow(Math.Abs(CubB), pow);
        if (CubB < 0.0) CbrtB = CbrtB * -1.0;

        // Real root S + T − a2/3, here 1.
        CubRts[0] = CbrtA + CbrtB - Rt3[2] / 3.0; // thisSoln 

        // The pair is −(S + T)/2 − a2/3 ± i·(√3/2)(S − T); parts below 1e-9 are set to zero so
        // rounding noise does not show as a value. For x³ − 1 that is −0.5 ± 0.866i.
        AorB = (CbrtA + CbrtB)/-2.0 - Rt3[2] / 3.0;
        if (Math.Abs(AorB) < 1e-9) AorB = 0.0;
        CubRts[1] = AorB;                      //  Real

        AorB = Math.Abs(Math.Sqrt(0.75) * (CbrtA - CbrtB));
        if (Math.Abs(AorB) < 1e-9) AorB = 0.0;
        CubRts[2] = AorB;						      //  Imaginary
        CubRts[3] = -1.0 * CubRts[2];		      //  Imaginary < 0
                                              //*************************************
        if (qrtSol)
        {
          cubSol = false;
          return;
        }

        // When S and T agree within tolerance the imaginary part is negligible, so the text
        // reports three real roots with two equal, and CubRts[2] is zeroed for the display. This
        // runs after the qrtSol return, so SolQuartic sees the values as computed above.
        if (Math.Abs((CbrtA - CbrtB) / CbrtA) < tolerance)
        {
          ClrCubic();
          CubRts[2] = 0.0;
          CubSolTxt.Inlines.Add("There are THREE Solutions");
          CubSolTxt.Inlines.Add(Environment.NewLine);
          CubSolTxt.Inlines.Add("All are ");
          Run_Weight = new Run("Real");
          Run_Weight.FontWeight = FontWeights.Bold;
          CubSolTxt.Inlines.Add(Run_Weight);
          CubSolTxt.Inlines.Add(Environment.NewLine);
          CubSolTxt.Inlines.Add("TWO are ");
          Run_Weight = new Run("Equal");
          Run_Weight.FontWeight = FontWeights.Bold;
          CubSolTxt.Inlines.Add(Run_Weight);
        }
        else
        {
          ClrCubic();

          CubSolTxt.Inlines.Add("There are THREE Solutions");
          CubSolTxt.Inlines.Add(Environment.NewLine);
          CubSolTxt.Inlines.Add("ONE is ");
          Run_Weight = new Run("Real");
          Run_Weight.FontWeight = FontWeights.Bold;
          CubSolTxt.Inlines.Add(Run_Weight);

          // Without the upgrade only the real root is shown, with a note in place of the pair.
          if (NoUpgrd)
          {
            CubSolTxt.Inlines.Add(Environment.NewLine);
            Run_Weight = new Run("Upgrade");
            Run_Weight.FontWeight = FontWeights.Bold;
            CubSolTxt.Inlines.Add(Run_Weight);
            CubSolTxt.Inlines.Add(" needed");
            CubSolTxt.Inlines.Add(Environment.NewLine);
            CubSolTxt.Inlines.Add("for other TWO");
          }
          else
          {
            Cub2iAdd.Visibility = Visibility.Visible;
            Cub2i.Visibility = Visibility.Visible;
            CubSol2Xi.Visibility = Visibility.Visible;
            CubSol2Xi.Text = CEMod.ShowVal(CubRts[2], 5);
            Cub3iAdd.Visibility = Visibility.Visible;
            Cub3i.Visibility = Visibility.Visible;
            CubSol3Xi.Visibility = Visibility.Visible;
            CubSol3Xi.Text = CEMod.ShowVal(CubRts[2], 5);

            CubSolTxt.Inlines.Add(Environment.NewLine);
            CubSolTxt.Inlines.Add("TWO are ");
            Run_Weight = new Run("Complex");
            Run_Weight.FontWeight = FontWeights.Bold;
            CubSolTxt.Inlines.Add(Run_Weight);
          }
        }
        CubSol1X.Text = CEMod.ShowVal(CubRts[0], 6);

        // Both complex rows share the real part CubRts[1].
        if (!NoUpgrd)
        {
          CubSol2X.Text = CEMod.ShowVal(CubRts[1], 5);
          CubSol3X.Text = CEMod.ShowVal(CubRts[1], 5);
        }
      }
      else
      {
        double RootVal;
        double SqrtNegQ;
        double CosSoln;
        double A2Third;
        int Sgn;

        double Theta3, CosTerm;

        RootVal = 0.0;
        SqrtNegQ = 0.0;
        CosSoln = 0.0;

        // With D ≤ 0, Q = 0 forces Rterm = 0, which is a triple root at −a2/3. Leaving SqrtNegQ and
        // CosSoln at zero skips the 0/0. A double root gives CosSoln = ±1, which rounding can push
        // just past Math.Acos's range, so it is held to [−1, 1].
        if (Qterm != 0.0)
        {
          SqrtNegQ = Math.Sqrt(-1.0 * Qterm);
          CosSoln = Math.Clamp(Rterm / Math.Pow(SqrtNegQ, 3.0), -1.0, 1.0);
        }

        // Sgn enters each root twice, in CosTerm and again as −Sgn, and A2Third carries it too, so
        // Sgn² = 1 leaves every root at −2√(−Q)·cos(θ/3 + 2πk/3) − a2/3 with θ =
        // acos(Rterm/√(−Q)³).
        Sgn = 1;
        if ((Rt3[2] == 0.0) || ((Rt3[2] < 0.0) && (Rterm != 0.0)))
          Sgn = -1;

        A2Third = Rt3[2] / 3.0 * Sgn;

        Theta3 = Math.Acos(CosSoln) / 3.0;

        for (int ii = 0; ii <= 2; ii++)
	      {
          // For x³ − 7x + 6: Q = −7/3, Rterm = 3, cos θ ≈ 0.842 and θ/3 ≈ 0.190; k = 0, 1, 2 give
          // −3, 2 and 1.
          CosTerm = Math.Cos((ii * 2.0 * Math.PI / 3.0) + Theta3) * 2.0 * SqrtNegQ * Sgn;
          RootVal = (CosTerm + A2Third) * -Sgn;

          // A value within tolerance of its one-decimal rounding is snapped, so 1.99997 is stored
          // as 2.0; others are kept as computed.
          if (Math.Abs(RootVal - Math.Round(RootVal, 1)) <= tolerance)
            CubRts[ii] = Math.Round(RootVal, 1);
          else
            CubRts[ii] = RootVal;
	      }
        // [3] = 0 tells SolQuartic that all three roots are real.
        CubRts[3] = 0.0;   //  Imaginary Component

        if (qrtSol)
        {
          cubSol = false;
          return;
        }
        ClrCubic();
        // CubSol1X..CubSol3X are found by name; without the upgrade the loop stops after the
        // first.
        for (int ii = 0; ii <= 2; ii++)
	      {
          string no = (ii + 1).ToString();
          var Fname = $"CubSol{no}X";
          var txtSol = FindName(Fname) as TextBox;
          txtSol.Text = CEMod.ShowVal(CubRts[ii], 6);
          if (NoUpgrd) break;
	      }

        CubSolTxt.Inlines.Add("There are THREE Solutions");
        CubSolTxt.Inlines.Add(Environment.NewLine);
        CubSolTxt.Inlines.Add("All THREE are ");
        Run_Weight = new Run("Real");
        Run_Weight.FontWeight = FontWeights.Bold;
        CubSolTxt.Inlines.Add(Run_Weight);

        if (NoUpgrd)
        {
          CubSolTxt.Inlines.Add(Environment.NewLine);
          Run_Weight = new Run("Upgrade");
          Run_Weight.FontWeight = FontWeights.Bold;
          CubSolTxt.Inlines.Add(Run_Weight);
          CubSolTxt.Inlines.Add(" needed for TWO");
        }
      }
      Rt2[2] = QuadSave[2];
      Rt2[1] = QuadSave[1];
      Rt2[0] = QuadSave[0];
      cubSol = false;

      // The function value needs both parts of the evaluation point; the zero-constant branch
      // returned earlier and computes none.
      if (Double.IsNaN(Rt3[3]) || Double.IsNaN(Rt3[4])) return;

      funcCubic(Convert.ToDouble(Cub3.Text), Convert.ToDouble(Cub4.Text));
      CubFctY.Text = CEMod.ShowVal(Cpx[0], 6);
      CubFctYi.Text = CEMod.ShowVal(Cpx[1], 6);
    }
    /// <summary>
    /// Evaluates x³ + a2·x² + a1·x + a0 at realX + imagX·i into Cpx, with the x³ coefficient fixed
    /// at 1. The x³ and x² terms each come from a CpxExp call over Rt7, which is saved and restored
    /// around them. For x³ − 1 at x = i: i³ = −i, so the value is −1 − i.
    /// </summary>
    private void funcCubic(double realX, double imagX)
    {
      double[] PcmSave = { Rt7[0], Rt7[1], Rt7[2] };
      double Real = 0.0, Imag = 0.0;

      //****   Power 3
      Rt7[0] = realX;
      Rt7[1] = imagX;
      Rt7[2] = 3.0;
      CpxExp();
      Real = Real + Cpx[0];
      Imag = Imag + Cpx[1];
      //****   Power 2  
      Rt7[2] = 2.0;
      CpxExp();
      Real = Real + Rt3[2] * Cpx[0];
      Imag = Imag + Rt3[2] * Cpx[1];
      //****   Power 1
      Real = Real + Rt3[1] * realX;
      Imag = Imag + Rt3[1] * imagX;
      //****   Power 0
      Real = Real + Rt3[0];
      //*************************************

      Cpx[0] = Real;
      Cpx[1] = Imag;
      Rt7[2] = PcmSave[2];
      Rt7[1] = PcmSave[1];
      Rt7[0] = PcmSave[0];
    }

    //****************    Q U A R T I C

    private void Btn_SolQrt_Click(object sender, RoutedEventArgs e)
    {
      SolQuartic();
    }
    /// <summary>
    /// Empties all four root rows and hides their imaginary parts; QrtShow shows them again row by
    /// row.
    /// </summary>
    private void ClrQuartic()
    {
      QrtFctY.Text = "";
      QrtFctYi.Text = "";

      QrtSol1X.Text = "";
      QrtSol1Xi.Text = "";
      QrtSol1Add.Visibility = Visibility.Hidden;
      QrtSol1Xi.Visibility = Visibility.Hidden;
      QrtSol1i.Visibility = Visibility.Hidden;

      QrtSol2X.Text = "";
      QrtSol2Xi.Text = "";
      QrtSol2Add.Visibility = Visibility.Hidden;
      QrtSol2Xi.Visibility = Visibility.Hidden;
      QrtSol2i.Visibility = Visibility.Hidden;

      QrtSol3X.Text = "";
      QrtSol3Xi.Text = "";
      QrtSol3Add.Visibility = Visibility.Hidden;
      QrtSol3Xi.Visibility = Visibility.Hidden;
      QrtSol3i.Visibility = Visibility.Hidden;

      QrtSol4X.Text = "";
      QrtSol4Xi.Text = "";
      QrtSol4Add.Visibility = Visibility.Hidden;
      QrtSol4Xi.Visibility = Visibility.Hidden;
      QrtSol4i.Visibility = Visibility.Hidden;

      QrtSolTxt.Text = "";
    }

    /// <summary>
    /// Solves x⁴ + a3·x³ + a2·x² + a1·x + a0 = 0 by Ferrari's method. A zero a0 factors out the
    /// root 0 and solves the remaining cubic; otherwise each usable root of the resolvent cubic
    /// splits the quartic into two quadratics in QrtRoots, whose roots are checked against the
    /// quartic, collected in QrtRts and shown by QrtShow.
    /// </summary>
    private void SolQuartic()
    {
      // QrtRoots and the resolvent overwrite Rt2 and Rt3, so the user's coefficient slots are
      // saved and put back before the results are described; slots [3] and up are not touched.
      double[] QuadSave = { Rt2[0], Rt2[1], Rt2[2] };
      double[] CubSave = { Rt3[0], Rt3[1], Rt3[2] };
      Run Run_Weight;

      int numSoln;
      String CmpRslt1, CmpRslt2;

      for (int ii = 0; ii <= 3; ii++)
      {
        if (Double.IsNaN(Rt4[ii]))
        {
          MessageBox.Show("All values for Quartic Equation needed",
                         "Missing Value ERROR", MessageBoxButton.OK);
          Qrt3.Focus();
          return;
        }
      }

      // SolQuadrad and SolCubic return right after filling QuadRts and CubRts while qrtSol is set,
      // so their own panels keep their results.
      qrtSol = true;
      // Each solve starts from empty slots, so a root found before cannot stand in for a missing one.
      for (int ii = 0; ii <= 7; ii++) QrtRts[ii] = Double.NaN;
      QrtSolTxt.Text = "";
      ChemEMod CEMod = new ChemEMod();

      // x⁴ + a3x³ + a2x² + a1x = x(x³ + a3x² + a2x + a1); with qrtSol set, SolCubic only fills
      // CubRts.
      if (Rt4[0] == 0.0)
      {
        ClrQuartic();
        QrtSol1X.Text = "0.00";
        Rt3[2] = Rt4[3];                //  Get Cubic Func
        Rt3[1] = Rt4[2];
        Rt3[0] = Rt4[1];
        SolCubic();
        QrtSol2X.Text = CEMod.ShowVal(CubRts[0], 6);

        // CubRts[3] == 0 means the cubic's roots are all real; otherwise CubRts[1] ± CubRts[2]·i
        // is its complex pair.
        if (CubRts[3] == 0.0)
        {
          QrtSol3X.Text = CEMod.ShowVal(CubRts[1], 6);
          QrtSol4X.Text = CEMod.ShowVal(CubRts[2], 6);

          QrtSolTxt.Inlines.Add("There are FOUR Solutions");
          QrtSolTxt.Inlines.Add(Environment.NewLine);
          QrtSolTxt.Inlines.Add("ONE is ");
          Run_Weight = new Run("ZERO");
          Run_Weight.FontWeight = FontWeights.Bold;
          QrtSolTxt.Inlines.Add(Run_Weight);
          QrtSolTxt.Inlines.Add(Environment.NewLine);
          QrtSolTxt.Inlines.Add("The other THREE are ");
          Run_Weight = new Run("Real");
          Run_Weight.FontWeight = FontWeights.Bold;
          QrtSolTxt.Inlines.Add(Run_Weight);
        }
        else
        {
          QrtSol3X.Text = CEMod.ShowVal(CubRts[1], 6);
          QrtSol3Add.Visibility = Visibility.Visible;
          QrtSol3Xi.Visibility = Visibility.Visible;
          QrtSol3i.Visibility = Visibility.Visible;
          QrtSol3Xi.Text = CEMod.ShowVal(CubRts[2], 6);
          QrtSol4X.Text = CEMod.ShowVal(CubRts[1], 6);
          QrtSol4Add.Visibility = Visibility.Visible;
          QrtSol4Xi.Visibility = Visibility.Visible;
          QrtSol4i.Visibility = Visibility.Visible;
          QrtSol4Xi.Text = CEMod.ShowVal(CubRts[2], 6);

          QrtSolTxt.Inlines.Add("There are FOUR Solutions");
          QrtSolTxt.Inlines.Add(Environment.NewLine);
          QrtSolTxt.Inlines.Add("ONE is ");
          Run_Weight = new Run("ZERO");
          Run_Weight.FontWeight = FontWeights.Bold;
          QrtSolTxt.Inlines.Add(Run_Weight);
          QrtSolTxt.Inlines.Add(Environment.NewLine);
          QrtSolTxt.Inlines.Add("ONE is ");
          Run_Weight = new Run("Real");
          Run_Weight.FontWeight = FontWeights.Bold;
          QrtSolTxt.Inlines.Add(Run_Weight);
          QrtSolTxt.Inlines.Add(Environment.NewLine);
          QrtSolTxt.Inlines.Add("The other TWO are ");
          Run_Weight = new Run("Complex");
          Run_Weight.FontWeight = FontWeights.Bold;
          QrtSolTxt.Inlines.Add(Run_Weight);
        }
        //************************************************

        Rt3[2] = CubSave[2];
        Rt3[1] = CubSave[1];
        Rt3[0] = CubSave[0];
        qrtSol = false;
        return;
      }

      // Resolvent cubic y³ − a2·y² + (a1·a3 − 4a0)·y + (4a2·a0 − a3²·a0 − a1²) = 0. For x⁴ − 5x² +
      // 4 it is y³ + 5y² − 16y − 80 = (y + 5)(y − 4)(y + 4), with roots −5, 4 and −4.
      Rt3[2] = -1.0 * Rt4[2];					//  For Cubic Equation
      Rt3[1] = Rt4[3] * Rt4[1] - 4.0 * Rt4[0];	//  Solving the
      Rt3[0] = (4.0 * Rt4[2] * Rt4[0] - Rt4[3] * Rt4[3] * Rt4[0] -
                 Rt4[1] * Rt4[1]);            //  Quartic Function  
      SolCubic();			//  Going to Cubic Function

      numSoln = 0;
      if (CubRts[3] == 0.0)					//  All Real
      {
        // For x⁴ − 5x² + 4 the lower bound is −5 and y² must reach 16, so all three resolvent
        // roots qualify; the loop stops once four roots are stored.
        for (int ii = 0; ii < 3; ii++)
        {
          //  This is a way to eliminate unnecessary searching.
          //  The next two lines are from different boundaries.
          //
          if (CubRts[ii] >= Rt4[2] - Rt4[3] * Rt4[3] / 4.0 &&
               CubRts[ii] * CubRts[ii] >= 4.0 * Rt4[0])
          {
            // The test above keeps a²/4 + y − b ≥ 0 and y²/4 ≥ d, up to rounding, which QrtRoots
            // absorbs. 2·numSoln − 1 is the slot before the next free pair:
            // with two roots stored it passes 3, and the next root lands in QrtRts[4] and [5].
            numSoln += QrtRoots(CubRts[ii], 2 * numSoln - 1);
            if (numSoln == 4) break;
          }
        }
      }
      else
      {
        // With a complex pair in the resolvent only CubRts[0] is real; starting at −1 puts its
        // roots from QrtRts[0] on. The count it returns is not kept.
        QrtRoots(CubRts[0], -1);
      }
      //						//  Put the Solutions on Form
      numSoln = 0;
      // Counts real and complex roots by pair; a NaN imaginary slot marks a real root.
      int numImag = 0;
      for (int ii = 0; ii <= 3; ii++)
      {
        if (Double.IsNaN(QrtRts[2 * ii + 1]))
        {
          QrtShow(ii + 1, false, QrtRts[2 * ii], 0.0);
          numSoln++;
        }
        else
        {
          //  Yes, "abs" is really needed.  Don't know why.
          //
          QrtShow(ii + 1, true, QrtRts[2 * ii], Math.Abs(QrtRts[2 * ii + 1]));
          numImag++;
        }
      }
      Rt2[2] = QuadSave[2];
      Rt2[1] = QuadSave[1];
      Rt2[0] = QuadSave[0];
      Rt3[2] = CubSave[2];
      Rt3[1] = CubSave[1];
      Rt3[0] = CubSave[0];
      qrtSol = false;

      //  The format for the display is identical to that of the
      //  cubic and quadratic.  However, I have decided to add
      //  a little more flexibility.  In the event some "ifty"
      //  Root Solver wants to know about complex mathematics,
      //  I have coded the next lines.
      //
      QrtSolTxt.Text = "";
      CmpRslt1 = "";
      // Only the counts 0, 2 and 4 are named; any other count leaves the word empty.
      switch (numSoln)
      {
        case 0: CmpRslt1 = "ZERO"; break;
        case 2: CmpRslt1 = "TWO"; break;
        case 4: CmpRslt1 = "All FOUR"; break;
      }
      CmpRslt2 = "";
      switch (numImag)
      {
        case 0: CmpRslt2 = "ZERO"; break;
        case 2: CmpRslt2 = "TWO"; break;
        case 4: CmpRslt2 = "All FOUR"; break;
      }
      QrtSolTxt.Inlines.Add("There are FOUR Solutions");
      QrtSolTxt.Inlines.Add(Environment.NewLine);
      QrtSolTxt.Inlines.Add(CmpRslt1 + " are ");
      Run_Weight = new Run("Real");
      Run_Weight.FontWeight = FontWeights.Bold;
      QrtSolTxt.Inlines.Add(Run_Weight);
      QrtSolTxt.Inlines.Add(Environment.NewLine);
      QrtSolTxt.Inlines.Add(CmpRslt2 + " are ");
      Run_Weight = new Run("Complex");
      Run_Weight.FontWeight = FontWeights.Bold;
      QrtSolTxt.Inlines.Add(Run_Weight);
      //**************************************************

      if (Double.IsNaN(Rt4[4]) || Double.IsNaN(Rt4[5])) return;

      // The point is read from the Qrt4 and Qrt5 text, and the function value is shown with 3
      // digits where the other panels use 6.
      funcQuartic(Convert.ToDouble(Qrt4.Text), Convert.ToDouble(Qrt5.Text));
      QrtFctY.Text = CEMod.ShowVal(Cpx[0], 3);
      QrtFctYi.Text = CEMod.ShowVal(Cpx[1], 3);
    }
    /// <summary>
    /// Evaluates x⁴ + a3·x³ + a2·x² + a1·x + a0 at realX + imagX·i into Cpx, calling CpxExp for
    /// powers 4, 3 and 2 with Rt7 saved around them. QrtRoots uses it to test candidate roots; for
    /// x⁴ − 5x² + 4 at x = 1 it gives 1 − 5 + 4 = 0.
    /// </summary>
    private void funcQuartic(double realX, double imagX)
    {
      double[] PcmSave = { Rt7[0], Rt7[1], Rt7[2] };
      double Real = 0.0, Imag = 0.0;

      //****   Power 4
      Rt7[0] = realX;
      Rt7[1] = imagX;
      Rt7[2] = 4.0;
      CpxExp();
      Real = Real + Cpx[0];
      Imag = Imag + Cpx[1];
      //****   Power 3 
      Rt7[2] = 3.0;
      CpxExp();
      Real = Real + Rt4[3] * Cpx[0];
      Imag = Imag + Rt4[3] * Cpx[1];
      //****   Power 2  
      Rt7[2] = 2.0;
      CpxExp();
      Real = Real + Rt4[2] * Cpx[0];
      Imag = Imag + Rt4[2] * Cpx[1];
      //****   Power 1
      Real = Real + Rt4[1] * realX;
      Imag = Imag + Rt4[1] * imagX;
      //****   Power 0
      Real = Real + Rt4[0];
      //*************************************

      Cpx[0] = Real;
      Cpx[1] = Imag;
      Rt7[2] = PcmSave[2];
      Rt7[1] = PcmSave[1];
      Rt7[0] = PcmSave[0];
    }

    /// <summary>
    /// Finds the quartic roots that one resolvent root yields and stores them from QrtRts[QrtOrd +
    /// 1] onward, each as a (real, imaginary) pair, returning how many it stored. Rt2 is
    /// overwritten with each factor quadratic, and SolQuadrad, seeing qrtSol set, only fills
    /// QuadRts.
    /// </summary>
    private int QrtRoots(double basis, int QrtOrd)
    {
      int NoOfRslts = 0;
      double[] Sterm = { Double.NaN, Double.NaN };
      double[] Tterm = { Double.NaN, Double.NaN };

      // Each resolvent root y splits the quartic into two quadratics X² + sX + t, with s = a/2 ±
      // √(a²/4 + y − b) and t = y/2 ± √(y²/4 − d). All four sign pairings are tried, and only
      // roots that satisfy the quartic are kept. An a²/4 + y − b that rounds just below 0 is taken
      // as 0.
      Sterm[0] = Rt4[3] / 2.0 + Math.Sqrt(Math.Max(0.0, Rt4[3] * Rt4[3] / 4.0 + basis -
                                           Rt4[2]));
      Sterm[1] = Rt4[3] / 2.0 - Math.Sqrt(Math.Max(0.0, Rt4[3] * Rt4[3] / 4.0 + basis -
                                           Rt4[2]));
      // The absolute value under t's root turns a y²/4 − a0 slightly below zero into a small
      // positive root instead of NaN. For y = 4 in x⁴ − 5x² + 4, s = ±3 and both t are 2.
      Tterm[0] = basis / 2.0 + Math.Sqrt(Math.Abs(basis * basis / 4.0 - Rt4[0]));
      Tterm[1] = basis / 2.0 - Math.Sqrt(Math.Abs(basis * basis / 4.0 - Rt4[0]));

      for (int SSgn = 0; SSgn <= 1; SSgn++)
      {
        // The factor quadratics are monic, so SolQuadrad's a is 1 and a complex pair comes back
        // with a positive [1] and negative [2].
        Rt2[2] = 1.0;								//  X Coefficient                
        Rt2[1] = Sterm[SSgn];								//  Linear Coefficient
        for (int TSgn = 0; TSgn <= 1; TSgn++)
        {
          // Equal t, within tolerance, give the same factor quadratic, so it is solved once.
          if (TSgn == 1 && Math.Abs((Tterm[1] - Tterm[0]) / Tterm[0]) < tolerance) break;
          Rt2[0] = Tterm[TSgn];					//  Constant
          SolQuadrad();						        //  Get Quadratic Roots 

          // Real roots: for y = 4, x² + 3x + 2 and x² − 3x + 2 give −1, −2 and 2, 1, each with a
          // residual of 0.
          if (QuadRts[2] == 0.0)					//  0.0 Imaginary Part     
          {
            funcQuartic(QuadRts[0], 0.0);			//  Determine if solution
            // A real candidate is kept when |p(x)/x| < tolerance; the slot after it gets NaN to
            // mark the root real.
            if (Math.Abs(Cpx[0] / QuadRts[0]) < tolerance)
            {
              QrtOrd++;							//******************  Going to
              QrtRts[QrtOrd] = QuadRts[0];				//******************  use QrtRts[] on
              QrtOrd++;							//******************  Quartic Function
              QrtRts[QrtOrd] = Double.NaN;
              NoOfRslts++;
            }
            funcQuartic(QuadRts[1], 0.0);			//  Determine if solution
            if (Math.Abs(Cpx[0] / QuadRts[1]) < tolerance)
            {
              QrtOrd++;							//******************  Going to
              QrtRts[QrtOrd] = QuadRts[1];				//******************  use QrtRts[] on
              QrtOrd++;							//******************  Quartic Function
              QrtRts[QrtOrd] = Double.NaN;
              NoOfRslts++;
            }
          }
          else							                //  Imaginary Pair
          {
            double RtSize = Math.Sqrt(QuadRts[0] * QuadRts[0] + QuadRts[1] * QuadRts[1]);
            funcQuartic(QuadRts[0], QuadRts[1]);
            // For a complex candidate, the real part of the residual is held to 0.001 relative to
            // the root's modulus, which a purely imaginary root also has, and the imaginary part to
            // tolerance relative to the root's imaginary part.
            if ((Math.Abs(Cpx[0] / RtSize) < 0.001) &&
                (Math.Abs(Cpx[1] / QuadRts[1]) < tolerance))
            {
              QrtOrd++;							//******************  Going to
              QrtRts[QrtOrd] = QuadRts[0];				//******************  use QrtRts[] on
              QrtOrd++;
              QrtRts[QrtOrd] = QuadRts[1];				//******************  Quartic Function
              NoOfRslts++;
            }
            // The conjugate, with QuadRts[2] as its imaginary part, is tested and kept on its own.
            funcQuartic(QuadRts[0], QuadRts[2]);	//  Determine if solution
            if ((Math.Abs(Cpx[0] / RtSize) < 0.001) &&
                (Math.Abs(Cpx[1] / QuadRts[2]) < tolerance))
            {
              QrtOrd++;							//******************  Going to
              QrtRts[QrtOrd] = QuadRts[0];				//******************  use QrtRts[] on
              QrtOrd++;
              QrtRts[QrtOrd] = QuadRts[2];				//******************  Quartic Function
              NoOfRslts++;
            }
          }  //**********  END  else  Imaginary Pair  *************

          // A quartic has at most four roots, so the search stops once this call has found four.
          if (NoOfRslts == 4) return 4;
        }
      }
      return NoOfRslts;
    }

    /// <summary>
    /// Writes one root into row Order, 1 to 4, by building the names QrtSol{n}X, QrtSol{n}Add,
    /// QrtSol{n}Xi and QrtSol{n}i; a complex root shows the + and i parts and a real one hides
    /// them.
    /// </summary>
    private void QrtShow(int Order, bool complex, double realX, double imagX)
    {
      ChemEMod CEMod = new ChemEMod();

      string no = Order.ToString();
      var Fname = $"QrtSol{no}X";
      var txtSol = FindName(Fname) as TextBox;
      txtSol.Text = CEMod.ShowVal(realX, 6);

      if (complex)
      {
        Fname = $"QrtSol{no}Add";
        var labAdd = FindName(Fname) as Label;
        labAdd.Visibility = Visibility.Visible;

        Fname = $"QrtSol{no}Xi";
        txtSol = FindName(Fname) as TextBox;
        txtSol.Visibility = Visibility.Visible;
        txtSol.Text = CEMod.ShowVal(imagX, 6);

        Fname = $"QrtSol{no}i";
        var labI = FindName(Fname) as Label;
        labI.Visibility = Visibility.Visible;
      }
      else
      {
        Fname = $"QrtSol{no}Add";
        var labAdd = FindName(Fname) as Label;
        labAdd.Visibility = Visibility.Hidden;

        Fname = $"QrtSol{no}Xi";
        txtSol = FindName(Fname) as TextBox;
        txtSol.Visibility = Visibility.Hidden;

        Fname = $"QrtSol{no}i";
        var labI = FindName(Fname) as Label;
        labI.Visibility = Visibility.Hidden;
      }
    }

    /// <summary>
    /// (a + bi)(c + di) = (ac − bd) + (ad + bc)i, left in Cpx; (1 + i)(1 + i) gives 0 + 2i.
    /// </summary>
    private void CpxMult(double Real1, double Imag1, double Real2, double Imag2)
    {
      Cpx[0] = Real1 * Real2 - Imag1 * Imag2;
      Cpx[1] = Real1 * Imag2 + Real2 * Imag1;
    }

    /// <summary>
    /// Raises Rt7[0] + Rt7[1]·i to the integer power in Rt7[2] by repeated CpxMult, the running
    /// product starting at the base. Cpx holds the result only for powers of 2 or more; for 0 or 1
    /// the loop does not run and Cpx keeps its previous value, and btn_CmpMath_Click handles those
    /// powers itself. (0 + i)³ gives 0 − i.
    /// </summary>
    private void CpxExp()
    {
      double ProdR = Rt7[0], ProdI = Rt7[1];
      // Convert.ToInt16 rounds a fractional exponent to the nearest integer, ties to even, so 2.5
      // becomes 2 and 3.5 becomes 4.
      int Pwr = Convert.ToInt16(Rt7[2]);

      for (int ii = 1; ii < Pwr; ii++)
      {
        CpxMult(Rt7[0], Rt7[1], ProdR, ProdI);
        ProdR = Cpx[0];
        ProdI = Cpx[1];
      }
    }

    /// <summary>
    /// Runs each of the three complex operations whose inputs are all numbers and skips the rest
    /// without a message. They write separate result boxes but share Cpx, so each result is shown
    /// before the next call.
    /// </summary>
    private void btn_CmpMath_Click(object sender, RoutedEventArgs e)
    {
      int POW;
      ChemEMod CEMod = new ChemEMod();

      if ((!Double.IsNaN(Rt5[0])) && (!Double.IsNaN(Rt5[1])) &&
          (!Double.IsNaN(Rt5[2])) && (!Double.IsNaN(Rt5[3])))
      {
        CpxMult(Rt5[0], Rt5[1], Rt5[2], Rt5[3]);
        MtcY.Text = CEMod.ShowVal(Cpx[0], 6);
        MtcYi.Text = CEMod.ShowVal(Cpx[1], 6);
      }

      if ((!Double.IsNaN(Rt6[0])) && (!Double.IsNaN(Rt6[1])) &&
          (!Double.IsNaN(Rt6[2])) && (!Double.IsNaN(Rt6[3])))
      {
        // (a + bi)/(c + di) = ((ac + bd) + (bc − ad)i)/(c² + d²), so (1 + 2i)/(3 + 4i) = 0.44 +
        // 0.08i. A 0 + 0i divisor makes Denom zero, and double division then yields NaN or
        // infinity.
        double Denom = Rt6[2] * Rt6[2] + Rt6[3] * Rt6[3];
        // Numerator parts are ac + bd and bc − ad with a, b = Rt6[0], Rt6[1] and c, d = Rt6[2],
        // Rt6[3].
        DtcY.Text = CEMod.ShowVal((Rt6[0] * Rt6[2] + Rt6[1] * Rt6[3]) / Denom, 6);
        DtcYi.Text = CEMod.ShowVal((Rt6[2] * Rt6[1] - Rt6[0] * Rt6[3]) / Denom, 6);
      }

      // Here Rt7 holds the user's power row; the polynomial evaluators only borrow it and put it
      // back.
      if ((!Double.IsNaN(Rt7[0]))&&(!Double.IsNaN(Rt7[1])) && (!Double.IsNaN(Rt7[2])))
      {
        POW = Convert.ToInt16(Rt7[2]);
        if (POW < 0)
        {
          MessageBox.Show("Exponent must be Positive Integer",
                         "Exponent Numerical ERROR", MessageBoxButton.OK);
          Pcm2.Focus( );
          return;
        }
        // x⁰ = 1 for any base, 0 + 0i included.
        if (POW == 0)
        {
          PcmY.Text = "1.00";
          PcmYi.Text = "0.00";
        }
        // For an exponent of 1 the input text is copied as typed, not formatted through ShowVal.
        if (POW == 1)
        {
          PcmY.Text = Pcm0.Text;
          PcmYi.Text = Pcm1.Text;
        }
        if (POW > 1)
        {
          CpxExp();
          PcmY.Text = CEMod.ShowVal(Cpx[0], 5);
          PcmYi.Text = CEMod.ShowVal(Cpx[1], 5);
        }
      }
    }
  }
}
