using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace 边缘网关lite版配置工具.FUNC
{
    /// <summary>
    /// 可视树查找：父控件、指定名字的子控件
    /// </summary>
    public static class controlFinder
    {
        /// <summary>
        /// The nearest visual ancestor of type T, or null.
        /// </summary>
        public static T findParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        /// <summary>
        /// Every visual descendant of type T named name; every one of type T where name is "".
        /// </summary>
        public static List<T> findChildList<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            List<T> list = new List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T t && (name == "" || t.Name == name))
                {
                    list.Add(t);
                }
                list.AddRange(findChildList<T>(child, name));
            }
            return list;
        }

        /// <summary>
        /// The first visual descendant of type T named name, or null.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            List<T> list = findChildList<T>(parent, name);
            return list.Count > 0 ? list[0] : null;
        }
    }
}
