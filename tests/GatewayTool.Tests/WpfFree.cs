/*
 * WPF cannot load on these machines, so the tests compile the tool's WPF-free sources with this
 * file in its place: the one MessageBox.Show(string) that FTPServer.cs calls, written to the
 * console here.
 */
using System;

namespace System.Windows
{
    public static class MessageBox
    {
        public static void Show(string text)
        {
            Console.WriteLine(text);
        }
    }
}
