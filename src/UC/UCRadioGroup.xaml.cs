/*
 * Builds radio buttons from a semicolon-separated string and keeps the checked button and the
 * integer MySelectIndex in step both ways. Setting MyItems rebuilds the buttons in the panel sp
 * and applies the current index again. Setting MySelectIndex checks the button at that position
 * and unchecks the others. A clicked button walks up to its group and writes its position back to
 * MySelectIndex. An index of -1 means nothing is selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace 边缘网关lite版配置工具.UC
{
    /// <summary>
    /// UCRadioGroup.xaml 的交互逻辑
    /// </summary>
    public partial class UCRadioGroup : UserControl
    {
        public static readonly DependencyProperty MySelectIndexProperty =
        DependencyProperty.Register("MySelectIndex", typeof(int), typeof(UCRadioGroup), new PropertyMetadata(0, new PropertyChangedCallback(MySelectIndexChangedCallback)));

        public UCRadioGroup()
        {
            InitializeComponent();
        }
        public int MySelectIndex
        {
            get
            {
                return (int)GetValue(MySelectIndexProperty);
            }
            set
            {
                SetValue(MySelectIndexProperty, value);
            }
        }
        

        /// <summary>
        /// Runs for every change to MySelectIndex, including the ones Rb_Checked makes. An index
        /// outside 0 to Count-1, such as -1, leaves every button unchecked.
        /// </summary>
        private static void MySelectIndexChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
             var ctrl=(d as UCRadioGroup);
             for (int i = 0; i < ctrl.sp.Children.Count; i++)
             {
                 var rb = ctrl.sp.Children[i] as RadioButton;
                 if (i == ctrl.MySelectIndex)
                 {
                     // A null IsChecked is not equal to false, so a button in the indeterminate
                     // state is not checked here.
                     if (rb.IsChecked == false)
                         rb.IsChecked = true;
                 }
                 else
                 {
                     rb.IsChecked = false;
                 }
             }
        }

        public static readonly DependencyProperty MyItemsProperty =
       DependencyProperty.Register("MyItems", typeof(string), typeof(UCRadioGroup), new PropertyMetadata("", new PropertyChangedCallback(MyItemsChangedCallback)));
        public string MyItems
        {
            get
            {
                return (string)GetValue(MyItemsProperty);
            }
            set
            {
               
                SetValue(MyItemsProperty, value);
            }
        }

        private static void MyItemsChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (d as UCRadioGroup);
            if (d != null)
            {
                ctrl.sp.Children.Clear();
                var s = e.NewValue.ToString();
                if (string.IsNullOrEmpty(s))
                {
                    // An empty list clears the selection. The old buttons were already removed
                    // above.
                    ctrl.MySelectIndex = -1;
                    return;
                }
                // Example: "A;B;C" gives three buttons in that order. Split keeps empty parts, so
                // "A;;B" or a trailing ";" adds a button with empty content.
                string[] ss = s.Split(';');
                foreach (var s1 in ss)
                {
                    RadioButton rb = new RadioButton();
                    rb.Style = (Style)Application.Current.Resources["RadioButtonStyle1"];
                    rb.Content = s1;
                    // The handler is static and shared by every button, so it finds the owning
                    // group through the button's parent panel and not through a stored instance.
                    rb.Checked += Rb_Checked;
                    ctrl.sp.Children.Add(rb);
                }
                // Applies an index that was set before the items. Setting IsChecked here raises
                // Checked, which runs Rb_Checked for that button.
                if (ctrl.MySelectIndex >= 0 && ctrl.sp.Children.Count > ctrl.MySelectIndex)
                (ctrl.sp.Children[ctrl.MySelectIndex] as RadioButton).IsChecked = true;
            }
           
        }

        private static void Rb_Checked(object sender, RoutedEventArgs e)
        {
            var s = sender as RadioButton;
            var sp= 边缘网关lite版配置工具.FUNC.controlFinder.findParent<StackPanel>(s);
            // The group is taken as the Parent of the panel, which means sp must stay the group's
            // direct content.
            var ctrl = sp.Parent as UCRadioGroup;
            bool IsExist = false;

            // Unchecks every other button and records the clicked one's position. Writing
            // MySelectIndex then runs MySelectIndexChangedCallback, which applies the same state
            // again.
            for (int i = 0; i < sp.Children.Count;i++)
            {
                var rb=sp.Children[i] as RadioButton;
                
                if (rb==s)
                {
                    IsExist = true;
                    ctrl.MySelectIndex = i;
                }
                else
                {
                    rb.IsChecked = false;
                }
            }
            // If the sender is not among the panel's children, the selection is cleared to -1.
            if(IsExist==false)
            {
                ctrl.MySelectIndex = -1;
            }
        }
    }
}
