/*
 * Plain data holder that pairs a display name with a Type and an enabled flag; the constructor
 * assigns all three, and each stays settable afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ManagementServer.Common;

namespace ManagementServer.ViewModel.Device
{
    public class Device
    {
        public Device(String displayName, Type deviceType, Boolean enabled)
        {
            DisplayName = displayName;
            DeviceType = deviceType;
            IsEnabled   = enabled;
        }

        public String DisplayName { get; set; }
        public Type DeviceType { get; set; }
        public bool IsEnabled { get; set; }
    }
}
