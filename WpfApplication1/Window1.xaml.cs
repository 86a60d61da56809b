/*
 * Hosts a WPF window whose menu drives a control named Poly, a startup entry point, and a dialog
 * that reads a positive count. The two random-point menu items open InputWindow modally, read its
 * Value after it closes and pass it to Poly only when positive, then show Poly.TimeElapsed in
 * milliseconds. Other items close the window, empty the points, run the hull search or copy menu
 * check states into Poly.
 */
using System;
using System.Windows;

namespace WpfApplication1
{
    public partial class Window1 : Window
    {
        public System.Collections.Generic.List<Point> points = new System.Collections.Generic.List<Point>();
        public Window1()
        {
            InitializeComponent();
            PolyClass.MiniCircle.ParallelDestroy();
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            this.Poly.FindConvexHull();
            this.label1.Content = Poly.TimeElapsed + " ms";
        }

        private void MenuItem_Click_AddRandom(object sender, RoutedEventArgs e)
        {
            InputWindow IW = new InputWindow();
            IW.Owner = this;
            IW.ShowDialog();
            // Value is not positive when the dialog was closed without an accepted entry, so this
            // guard skips the call.
            if (IW.Value > 0)
                Poly.AddRandomPoints(IW.Value);
            this.label1.Content = Poly.TimeElapsed + " ms";
        }

        private void MenuItem_Click_NewRandom(object sender, RoutedEventArgs e)
        {
            InputWindow IW = new InputWindow();
            IW.Owner = this;
            IW.ShowDialog();
            if (IW.Value > 0)
                Poly.NewRandomPoints(IW.Value);
            this.label1.Content = Poly.TimeElapsed + " ms";
        }

        private void MenuItem_Click_Empty(object sender, RoutedEventArgs e)
        {
            // Assigns a new empty list rather than clearing the existing one.
            Poly.Points = new System.Collections.Generic.List<Point>();
        }

        private void Poly_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            // Copies the item's current check state into Poly, as the handler below does for mouse
            // adding.
            Poly.DoAutoFind = Menu_AutoFind.IsChecked;
        }

        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {
            Poly.CanMouseAdd = Menu_MouseAdd.IsChecked;
        }
    }

    public partial class App : Application
    {
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            this.StartupUri = new System.Uri("Window1.xaml", System.UriKind.Relative);
        }

        /// <summary>
        /// WPF needs a single-threaded apartment UI thread; Run blocks until shutdown and opens
        /// Window1 through the StartupUri set in InitializeComponent.
        /// </summary>
        [STAThread()]
        [System.Diagnostics.DebuggerNonUserCode()]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
    /// <summary>
    /// InputWindow
    /// </summary>
    public partial class InputWindow : System.Windows.Window
    {
        public int Value {
            get { return value; }
        }
        /// <summary>
        /// -1 marks no accepted value; TryParse overwrites it on every attempt, and the text
        /// handler resets it to -1, so only a successful button click leaves a positive count.
        /// </summary>
        private int value = -1;
        public InputWindow()
        {
            InitializeComponent();
            textBox1.Text = "100";
            textBox1.Focus();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (int.TryParse(textBox1.Text, out value))
                if (value > 0)
                    Close();
            label1.Content = "Incorrect input!";
        }

        private void textBox1_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Estimates list memory: Point holds two doubles, 16 bytes, so 100 points gives 1600 /
            // 1024 = 1 kb by integer division.
            if (int.TryParse(textBox1.Text, out value))
                if (value > 0)
                    label2.Content = "Memory: + " + (System.Runtime.InteropServices.Marshal.SizeOf(default(Point)) * value / 1024).ToString() + " kb";
            value = -1;
        }

        private void textBox1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter runs the same check as the button.
            if (e.Key == System.Windows.Input.Key.Return)
                button1_Click(null, new RoutedEventArgs());
        }
    }
}
