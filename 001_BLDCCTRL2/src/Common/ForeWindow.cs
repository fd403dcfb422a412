/*
 * Holds a window handle fixed at construction and exposes it only through the explicit
 * IWin32Window.Handle, so WinForms APIs that take an owner can use a non-WinForms window.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace BLDC_CTRL2.Common
{
    /// <summary>
    /// 用于设置一个Wpf为一个Win32的owner窗口
    /// </summary>
    public class ForeWindow : IWin32Window
    {
        private readonly IntPtr _handle;

        public ForeWindow(IntPtr handle)
        {
            this._handle = handle;
        }
        IntPtr IWin32Window.Handle { get { return _handle; } }
    }
}
