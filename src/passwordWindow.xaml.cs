/*
 * Shows a password prompt with a title and note set by the caller, collects a password, and
 * reports through confirm whether the user accepted it. confirm becomes true only when the confirm
 * button is pressed with a non-empty password. The close button sets it false and closes the
 * window. Dragging with the left button held moves the window.
 */
using 边缘网关lite版配置工具.FUNC;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 边缘网关lite版配置工具
{
    /// <summary>
    /// passwordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class passwordWindow : Window
    {
        private VMpasswordWindow vm = new VMpasswordWindow();
        public string title
        {
            get { return _title; }
            // The title and info setters write straight to their text blocks, so the constructor
            // must have run InitializeComponent before either is set.
            set { _title = value; tbk_title.Text = value; }
        }
        public bool confirm
        {
            get { return _confirm; }
        }

        public string info
        {
            get { return _info; }
            set { _info = value; tbk_note.Text = value; }
        }

        private string _title;
        private bool _confirm = false;

        private string _info;
        public passwordWindow()
        {
            InitializeComponent();
            DataContext = vm;
        }

        private void window_Close(object sender, RoutedEventArgs e)
        {
            _confirm = false;
            this.Close();
        }

        private void window_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void btn_confirm_Click(object sender, RoutedEventArgs e)
        {
            // An empty password shows the notice and keeps the window open; typing again hides the
            // notice through tbx_password_TextChanged.
            if (tbx_password.Text == "")
            {
                tbk_notice.Visibility = Visibility.Visible;
                return;
            }
            _confirm = true;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the password box, so the user can type at once.
            pass.Focus();
        }

        /// <summary>
        /// What is typed into the password box goes to the view model, and so into tbx_password,
        /// which confirm reads.
        /// </summary>
        private void pass_PasswordChanged(object sender, RoutedEventArgs e)
        {
            vm.password = pass.Password;
        }

        private void tbx_password_TextChanged(object sender, TextChangedEventArgs e)
        {
            tbk_notice.Visibility = Visibility.Hidden;
        }
    }
}
