/*
 * Gives view models change notification for data binding: a base class raises PropertyChanged by
 * name, and the password window's view model raises it whenever its password is set.
 */
using System.ComponentModel;
using System.Reflection;

namespace 边缘网关lite版配置工具
{
    /// <summary>
    /// 基本属性更改时使用
    /// </summary>
    public class BasePropertyChange : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 向外通知某个变量更变
        /// </summary>
        /// <param name="name"></param>
        public void NotifyPropertyChanged(string name)
        {
            // With no subscriber this does nothing, so properties can be set before any binding is
            // attached.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        /// <summary>
        /// 刷新所有变量
        /// </summary>
        public void refresh()
        {
            // Raises PropertyChanged once for every public property found by reflection on the
            // runtime type, so bound controls re-read all their values.
            PropertyInfo[] props = GetType().GetProperties();
            foreach (var item in props)
            {
                NotifyPropertyChanged(item.Name);
            }
        }
    }
    /// <summary>
    /// 密码弹窗数据上下文
    /// </summary>
    class VMpasswordWindow : BasePropertyChange
    {
        private string _password;

        public string password
        {
            get { return _password; }
            set { _password = value; NotifyPropertyChanged("password"); }
        }
    }


}
